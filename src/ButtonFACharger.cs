/*
 * Runs a cooldown button for the player's chosen final action. On enable it shows that action's
 * sprite and passes its prefabs to two PlayMaker FSMs. Each frame it fills the image from a timer,
 * and a click fires the action's FSM event and restarts the cooldown.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

public class ButtonFACharger : MonoBehaviour {
	private Button button;
	private Image buttonImage;
	private FinalAction finalAction;
	private float timer;

	// final attack control fsm 
	public PlayMakerFSM finalAttackController;
	private PlayMakerFSM bossFsm;

	#region Singleton
	private static ButtonFACharger _instance;
	public static ButtonFACharger instance
	{
		get
		{
			if(!_instance)
			{
				_instance = FindObjectOfType(typeof(ButtonFACharger)) as ButtonFACharger;
			}

			return _instance;
		}
	}
	#endregion

	public void OnEnable() {
		finalAction = DataManager.instance.finalAction[DataManager.instance.playerInfo.userFA];
		bossFsm = DataManager.instance.bossObject.GetComponent<PlayMakerFSM>();
		button = gameObject.GetComponent<Button>();
		buttonImage = gameObject.GetComponent<Image>();

		// display userFA image on the button
		buttonImage.sprite = finalAction.faImage;
		buttonImage.SetMaterialDirty();
		// assign the prefabs to the fsm variables
		finalAttackController.Fsm.GetFsmGameObject("effectPrefab").Value = finalAction.faPrefab;
		bossFsm.Fsm.GetFsmGameObject("damagedPrefab").Value = finalAction.faDamagedPrefab;
	}

	void Update () {
		if(button == null) return;

		// Counts unscaled time, but only while timeScale is above zero, so a pause freezes the
		// charge while slow motion doesn't slow it.
		if(Time.timeScale > 0) timer += Time.unscaledDeltaTime;

		// Fill is tested before it is updated, so with a coolTime of 10 the fill reaches 1 at 10
		// seconds and the button enables a frame later.
		if(buttonImage.fillAmount >= 1) {
			button.interactable = true;
		} else {
			button.interactable = false;
			buttonImage.fillAmount = timer / finalAction.coolTime;
		}
	}

	void OnDisable() {
		TimerReset();
	}

	public void OnClick() {
		finalAttackController.Fsm.GetFsmGameObject("effectPrefab").Value = finalAction.faPrefab;
		bossFsm.Fsm.GetFsmGameObject("damagedPrefab").Value = finalAction.faDamagedPrefab;
		finalAttackController.SendEvent(DataManager.instance.playerInfo.userFA);
		TimerReset();
	}

	/// <summary>
	/// Relies on button and buttonImage having been set in OnEnable.
	/// </summary>
	public void TimerReset() {
		timer = 0;
		button.interactable = false;
		buttonImage.fillAmount = 0;
	}

}
