/*
 * Runs the options panel: sound toggles, frame-rate switch, Google Play Games sign-in/sign-out,
 * credits, and choices for HUD corner and button arrangement. Most handlers write straight into
 * DataManager.instance.playerInfo, and RefreshPanelPosition and RefreshButtonPosition redraw small
 * preview icons from those values. OnEnable loads the saved state into the controls and starts an
 * Escape watcher. Open and Close bracket the panel's lifetime: Open disables the back-key manager
 * and remembers its state, and Close saves player data, restores that state and sends "hide" to
 * the PlayMaker FSM.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PanelConfig : MonoBehaviour
{
    public Toggle toggleBGM;
    public Toggle toggleSE;
    public Text textFramerate;
    public Text textGPGSButton;
    public Text textDesc;
    public GameObject panelCredit;

    public RectTransform iconPanel;
    public RectTransform iconFA;
    public RectTransform iconBomb;

    public TextConverter configTextConverter;

    /// <summary>
    /// Assigned in OnEnable; Close uses it, so Close needs the panel to have been enabled first.
    /// </summary>
    PlayMakerFSM panelConfigFSM;
    /// <summary>
    /// Set by Open to whether the back-key manager was active at that moment; Close puts it back to
    /// that state.
    /// </summary>
    bool backKeyManagerIsAvailable;

    public void OnEnable()
    {
        panelConfigFSM = GetComponent<PlayMakerFSM>();

        toggleBGM.isOn = DataManager.instance.playerInfo.enableBGM;
        toggleSE.isOn = DataManager.instance.playerInfo.enableSE;

        RefreshPanelPosition();
        RefreshButtonPosition();

        // The labels are given key-style strings, and ConvertText runs after both are set.
        if (DataManager.instance.isGuestPlay)
        {
            textGPGSButton.text = "Terms=googleStart";
            textDesc.text = "Terms=googleComment";
        }
        else
        {
            textGPGSButton.text = "Terms=googleLogout";
            textDesc.text = "Terms=guestComment";
        }
        configTextConverter.ConvertText();

        // A fresh watcher starts on each enable. Unity stops a MonoBehaviour's coroutines when its
        // object is deactivated, so a watcher from an earlier opening does not stay running.
        StartCoroutine(WaitForEscape());
    }

    public void RefreshPanelPosition()
    {
        // Values 0 to 3 place the preview icon at the bottom-left, bottom-right, top-left and
        // top-right of its parent, 10 px in. Any other value leaves the icon where it was.
        switch (DataManager.instance.playerInfo.panelPosition)
        {
            case 0:
                iconPanel.anchorMin = Vector2.zero;
                iconPanel.anchorMax = Vector2.zero;
                iconPanel.pivot = Vector2.zero;
                iconPanel.anchoredPosition = new Vector2(10, 10);
                break;
            case 1:
                iconPanel.anchorMin = new Vector2(1, 0);
                iconPanel.anchorMax = new Vector2(1, 0);
                iconPanel.pivot = new Vector2(1, 0);
                iconPanel.anchoredPosition = new Vector2(-10, 10);
                break;
            case 2:
                iconPanel.anchorMin = new Vector2(0, 1);
                iconPanel.anchorMax = new Vector2(0, 1);
                iconPanel.pivot = new Vector2(0, 1);
                iconPanel.anchoredPosition = new Vector2(10, -10);
                break;
            case 3:
                iconPanel.anchorMin = Vector2.one;
                iconPanel.anchorMax = Vector2.one;
                iconPanel.pivot = Vector2.one;
                iconPanel.anchoredPosition = new Vector2(-10, -10);
                break;
        }
    }

    public void RefreshButtonPosition()
    {
        // For 0, final attack goes top-centre and bomb bottom-centre; 1 swaps them. For 2, final
        // attack goes left-middle and bomb right-middle; 3 swaps those.
        switch (DataManager.instance.playerInfo.buttonPosition)
        {
            case 0:
                iconFA.anchorMin = new Vector2(0.5f, 1);
                iconFA.anchorMax = new Vector2(0.5f, 1);
                iconFA.pivot = new Vector2(0.5f, 1);
                iconFA.anchoredPosition = new Vector2(0, 0);

                iconBomb.anchorMin = new Vector2(0.5f, 0);
                iconBomb.anchorMax = new Vector2(0.5f, 0);
                iconBomb.pivot = new Vector2(0.5f, 0);
                iconBomb.anchoredPosition = new Vector2(0, 0);
                break;
            case 1:
                iconFA.anchorMin = new Vector2(0.5f, 0);
                iconFA.anchorMax = new Vector2(0.5f, 0);
                iconFA.pivot = new Vector2(0.5f, 0);
                iconFA.anchoredPosition = new Vector2(0, 0);

                iconBomb.anchorMin = new Vector2(0.5f, 1);
                iconBomb.anchorMax = new Vector2(0.5f, 1);
                iconBomb.pivot = new Vector2(0.5f, 1);
                iconBomb.anchoredPosition = new Vector2(0, 0);
                break;
            case 2:
                iconFA.anchorMin = new Vector2(0, 0.5f);
                iconFA.anchorMax = new Vector2(0, 0.5f);
                iconFA.pivot = new Vector2(0, 0.5f);
                iconFA.anchoredPosition = new Vector2(0, 0);

                iconBomb.anchorMin = new Vector2(1, 0.5f);
                iconBomb.anchorMax = new Vector2(1, 0.5f);
                iconBomb.pivot = new Vector2(1, 0.5f);
                iconBomb.anchoredPosition = new Vector2(0, 0);
                break;
            case 3:
                iconFA.anchorMin = new Vector2(1, 0.5f);
                iconFA.anchorMax = new Vector2(1, 0.5f);
                iconFA.pivot = new Vector2(1, 0.5f);
                iconFA.anchoredPosition = new Vector2(0, 0);

                iconBomb.anchorMin = new Vector2(0, 0.5f);
                iconBomb.anchorMax = new Vector2(0, 0.5f);
                iconBomb.pivot = new Vector2(0, 0.5f);
                iconBomb.anchoredPosition = new Vector2(0, 0);
                break;
        }
    }

    #region 옵션창 버튼 함수
    public void ToggleBGM()
    {
        DataManager.instance.playerInfo.enableBGM = toggleBGM.isOn;
        if (DataManager.instance.playerInfo.enableBGM == false)
        {
            SoundManager.instance.StopBGM();
        }
        else
        {
            SoundManager.instance.ResumeBGM();
        }
    }

    /// <summary>
    /// Turning sound effects back on only stores the flag; no SoundManager call is made for it
    /// here.
    /// </summary>
    public void ToggleSE()
    {
        DataManager.instance.playerInfo.enableSE = toggleSE.isOn;
        if (DataManager.instance.playerInfo.enableSE == false)
        {
            SoundManager.instance.StopSE();
        }
    }

    public void PreviousPanelPosition()
    {
        // The value wraps within 0 to 3: from 0 it goes to -1 and is reset to 3. The Next methods
        // wrap 3 → 4 → 0 the same way.
        DataManager.instance.playerInfo.panelPosition--;
        if (DataManager.instance.playerInfo.panelPosition < 0)
        {
            DataManager.instance.playerInfo.panelPosition = 3;
        }
        RefreshPanelPosition();
    }

    public void NextPanelPosition()
    {
        DataManager.instance.playerInfo.panelPosition++;
        if (DataManager.instance.playerInfo.panelPosition > 3)
        {
            DataManager.instance.playerInfo.panelPosition = 0;
        }
        RefreshPanelPosition();
    }

    public void PreviousButtonPosition()
    {
        DataManager.instance.playerInfo.buttonPosition--;
        if (DataManager.instance.playerInfo.buttonPosition < 0)
        {
            DataManager.instance.playerInfo.buttonPosition = 3;
        }
        RefreshButtonPosition();
    }

    public void NextButtonPosition()
    {
        DataManager.instance.playerInfo.buttonPosition++;
        if (DataManager.instance.playerInfo.buttonPosition > 3)
        {
            DataManager.instance.playerInfo.buttonPosition = 0;
        }
        RefreshButtonPosition();
    }

    public void ChangeFramerate()
    {
        // Only an exact 100 switches to 60. Any other value, including the platform default before
        // either has been set, switches to 100, and the result is copied into playerInfo.
        if (Application.targetFrameRate.Equals(100))
        {
            Application.targetFrameRate = 60;
            textFramerate.text = "Terms=optionFrameBtn02";
            configTextConverter.OnEnable();
        }
        else
        {
            Application.targetFrameRate = 100;
            textFramerate.text = "Terms=optionFrameBtn01";
            configTextConverter.OnEnable();
        }
        DataManager.instance.playerInfo.targetFramerate = Application.targetFrameRate;
    }

    public void SetGPGSAccount()
    {
        // The guest path builds new player data, starts sign-in, clears the guest flag and stores
        // SET_GUEST as 0 before reloading scene 0. The signed-in path deletes that key instead.
        if (DataManager.instance.isGuestPlay)
        {
            DataManager.instance.MakeNewPlayer();
            GPGSManager.instance.SignIn();
            DataManager.instance.isGuestPlay = false;
            PlayerPrefs.SetInt("SET_GUEST", 0);

            SceneManager.LoadScene(0, LoadSceneMode.Single);
        }
        else
        {
            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
            DataManager.instance.isGuestPlay = true;
            PlayerPrefs.DeleteKey("SET_GUEST");
            SceneManager.LoadScene(0, LoadSceneMode.Single);
        }
    }

    public void ShowCredit()
    {
        SoundManager.instance.Play("ui_yes", false);
        panelCredit.SetActive(true);
    }

    public void HideCredit()
    {
        panelCredit.SetActive(false);
    }

    public void Open()
    {
        SoundManager.instance.Play("ui_yes", false);

        this.gameObject.SetActive(true);

        // This is read before the manager is disabled, so Close can restore the earlier state.
        backKeyManagerIsAvailable = DataManager.instance.backKeyManager.gameObject.activeInHierarchy;
        DataManager.instance.backKeyManager.gameObject.SetActive(false);
    }

    public void Close()
    {
        SoundManager.instance.Play("ui_no", false);
        // Player data, including any settings changed on this panel, is saved before the back-key
        // manager is restored and the FSM is told to hide the panel.
        DataManager.instance.SetPlayerDataToJson();
        DataManager.instance.backKeyManager.gameObject.SetActive(backKeyManagerIsAvailable);
        panelConfigFSM.Fsm.Event("hide");
    }

    public IEnumerator WaitForEscape()
    {
        // WaitUntil checks once per frame, and GetKey is true while Escape is held.
        yield return new WaitUntil(() => Input.GetKey(KeyCode.Escape));
        Close();
    }
    #endregion

}
