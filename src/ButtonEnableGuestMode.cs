/*
 * Each time it is enabled, makes sure the object has a Button and lets it be pressed only outside
 * guest play, or always in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonEnableGuestMode : MonoBehaviour
{

	Button button;

	void OnEnable ()
	{

		if (button == null)
		{
			button = GetComponent<Button>();

			if (button == null)
			{
				button = gameObject.AddComponent<Button>();
			}
		}

		if (DataManager.instance.isGuestPlay == false)
		{
			button.interactable = true;
		}
		else
		{
			button.interactable = false;
		}

		if (Application.isEditor)
		{
			button.interactable = true;
		}
	}
}
