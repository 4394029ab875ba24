/*
 * Shows the sprite of the player's equipped final action or bomb, chosen by popupType. Refresh
 * waits for DataManager's player info and for a selected ID longer than one character before it
 * looks the sprite up. RefreshButton can be called again after the equipment changes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ButtonEquip : MonoBehaviour
{
    public POPUP_TYPE popupType = POPUP_TYPE.FINAL_ACTION;
    Image image;

    void Start()
    {
        image = transform.GetComponent<Image>();
        RefreshButton();
    }

    public void RefreshButton()
    {
        StartCoroutine(Refresh());
    }

    IEnumerator Refresh()
    {
        yield return new WaitUntil(() => DataManager.instance.playerInfo != null);

        switch (popupType)
        {
            case POPUP_TYPE.FINAL_ACTION:
                yield return new WaitUntil(() => DataManager.instance.playerInfo.userFA.Length > 1);
                image.sprite = DataManager.instance.finalAction[DataManager.instance.playerInfo.userFA].faImage;
                break;

            case POPUP_TYPE.BOMB:
                yield return new WaitUntil(() => DataManager.instance.playerInfo.userBomb.Length > 1);
                image.sprite = DataManager.instance.bomb[DataManager.instance.playerInfo.userBomb].bombImage;
                break;
        }
    }
}
