/*
 * Charges the bomb button over real time. Update fills the button image by elapsed time over
 * totalTimeCharge and makes it clickable once the fill is full. A click fires the player's chosen
 * bomb through a PlayMaker FSM, restarts the charge and lengthens the next one by the bomb's
 * timeChargeInc. Awake reads the bomb data from DataManager, and OnEnable then uses its image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBombCharger : MonoBehaviour
{
    Button button;
    Image buttonImage;

    Bomb bomb;

    float timer = 0f;
    [HideInInspector]
    public float totalTimeCharge = 0f;
    [HideInInspector]
    public float bonusTimeCharge = 0f;

    public PlayMakerFSM bombController;

    public int currentBombCount = 0;
    public int maxBombCount = 3;

    private static ButtonBombCharger _instance;
    public static ButtonBombCharger instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(ButtonBombCharger)) as ButtonBombCharger;
            }

            return _instance;
        }
    }

    public void Awake()
    {
        bomb = DataManager.instance.bomb[DataManager.instance.playerInfo.userBomb];
        maxBombCount = bomb.timeCount;
        totalTimeCharge = bomb.timeCharge + bonusTimeCharge;
    }

    public void OnEnable()
    {
        button = gameObject.GetComponent<Button>();
        if (button != null)
        {
            buttonImage = button.image;
        }
        buttonImage.sprite = bomb.bombImage;
        buttonImage.SetMaterialDirty();
    }

    void Update()
    {
        // Time counts in unscaled seconds, but only while timeScale is not zero, so pausing stops
        // the charge. For example, a totalTimeCharge of 10 with 5 seconds elapsed gives a fill of
        // 0.5.
        if (!Time.timeScale.Equals(0f))
        {
            timer += Time.unscaledDeltaTime;
        }

        if (buttonImage.fillAmount >= 1f)
        {
            button.interactable = true;
        }
        else
        {
            button.interactable = false;
            buttonImage.fillAmount = timer / totalTimeCharge;
        }
    }

    void OnDisable()
    {
        TimerReset();
    }

    public void OnClick()
    {
        currentBombCount++;

        bombController.Fsm.GetFsmFloat("bombTime").Value = bomb.bombTime;
        Transform target = bombController.transform.FindChild(DataManager.instance.playerInfo.userBomb);
        if (target != null)
        {
            bombController.Fsm.GetFsmGameObject("bombEffect").Value = target.gameObject;
        }
        bombController.SendEvent(DataManager.instance.playerInfo.userBomb);

        TimerReset();

        // For example, with timeCharge 10, timeChargeInc 2 and no bonus, successive charges take
        // 10, 12 and 14 seconds.
        totalTimeCharge += bomb.timeChargeInc;
    }

    public void TimerReset()
    {
        timer = 0f;
        button.interactable = false;
        buttonImage.fillAmount = 0f;
    }
}
