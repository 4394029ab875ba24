/*
 * Drives a button that plays a rewarded video ad. A click hands the button to a PlayMaker FSM to
 * open a popup. StartAds launches ShowAds, which shows the check mark, waits until ads are ready
 * and plays the ad. A completed ad adds one to DataManager.instance.live, while a skip or failure
 * re-enables the button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ButtonAds : MonoBehaviour
{
    Button button;
    Image imageCheck;

    public PlayMakerFSM readyScene;

    void Start()
    {
        button = transform.GetComponent<Button>();
        imageCheck = transform.GetChild(0).GetComponent<Image>();

        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            button.interactable = false;
        }
    }

    public void OnClick()
    {
        readyScene.Fsm.GetFsmGameObject("buttonPurchase").Value = gameObject;
        readyScene.Fsm.Event("open ad popup");
    }

    public void StartAds()
    {
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            button.interactable = false;
            return;
        }

        // The button stays disabled while the ad is pending, so it cannot start a second one.
        StartCoroutine("ShowAds");
        button.interactable = false;
    }

    public IEnumerator ShowAds()
    {
        imageCheck.enabled = true;

        yield return new WaitWhile(() => !Advertisement.IsReady());

        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            DataManager.instance.live++;
        }
        else if (result == ShowResult.Skipped)
        {
            button.interactable = true;
            imageCheck.enabled = false;
        }
        else if (result == ShowResult.Failed)
        {
            button.interactable = true;
            imageCheck.enabled = false;
        }
    }
    /// <summary>
    /// Disabling the object also stops a running coroutine, so the button and check mark are reset
    /// here.
    /// </summary>
    void OnDisable()
    {
        if (button != null)
        {
            button.interactable = true;
        }

        if (imageCheck != null)
        {
            imageCheck.enabled = false;
        }
    }
}
