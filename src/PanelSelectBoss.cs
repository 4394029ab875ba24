/*
 * Boss selection screen: it shows the current boss's shadow, name, description and a background
 * image, and lets the player cycle through unlocked bosses. The player can use buttons or a
 * horizontal drag. NextBoss and PreviousBoss move selectedBossIndex through bossIDs, write the new
 * boss and its start stage into DataManager, and play an animation. WaitAnimator then calls
 * Refresh, which rebuilds the lists and redraws from DataManager.instance.currentBossID. The
 * isSwiped flag limits dragging to one switch until that animation finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class PanelSelectBoss : MonoBehaviour, IDragHandler
{
    public RawImage illustShadow;
    Animator illustShadowAnimator;
    public SpriteRenderer illustBackground;
    public TextConverter textConverter;
    public Text nameBossText;
    public Text descBossText;
    public Button buttonPrevBoss;
    public Button buttonNextBoss;

    /// <summary>
    /// This is a position in bossIDs; Refresh rebuilds bossIDs but does not recompute this index.
    /// </summary>
    int selectedBossIndex = 0;
    List<string> stageIDs = new List<string>();
    List<string> bossIDs = new List<string>();
    bool isSwiped = false;

    void Awake()
    {
        illustShadowAnimator = illustShadow.gameObject.GetComponent<Animator>();

        foreach (string temp in DataManager.instance.bossInfo.Keys)
        {
            if (DataManager.instance.bossInfo[temp].isUnlock == true)
            {
                bossIDs.Add(temp);
            }

            if (temp.Equals(DataManager.instance.currentBossID))
            {
                // If the current boss is not unlocked, IndexOf gives -1. NextBoss then moves to 0
                // and PreviousBoss moves to the last entry.
                selectedBossIndex = bossIDs.IndexOf(temp);
            }
        }
    }

    public void OnEnable()
    {
        // A swipe left pending, by a close within the animation or with no boss to switch to,
        // ends here.
        isSwiped = false;
        Refresh();
    }

    public void Refresh()
    {
        // Both buttons are re-enabled first, so they stay usable even when the method returns
        // early below.
        buttonPrevBoss.interactable = true;
        buttonNextBoss.interactable = true;

        if (illustShadow == null || illustBackground == null || nameBossText == null || descBossText == null)
            return;

        bossIDs.Clear();
        foreach (string temp in DataManager.instance.bossInfo.Keys)
        {
            if (DataManager.instance.bossInfo[temp].isUnlock == true)
            {
                bossIDs.Add(temp);
            }
        }

        // With fewer than two unlocked bosses there is nothing to cycle to, so both buttons are
        // disabled.
        if (bossIDs.Count < 2)
        {
            buttonPrevBoss.interactable = false;
            buttonNextBoss.interactable = false;
        }

        stageIDs.Clear();

        if (string.IsNullOrEmpty(DataManager.instance.currentBossID))
        {
            // A missing current boss falls back to "boss001" before any lookups are made.
            DataManager.instance.currentBossID = "boss001";
        }

        illustShadow.texture = Resources.Load<Texture>(DataManager.instance.DRESS_IMAGE_PATH + DataManager.instance.bossInfo[DataManager.instance.currentBossID].bossShadow);
        nameBossText.text = "Names=" + DataManager.instance.bossInfo[DataManager.instance.currentBossID].bossName;
        descBossText.text = "Descs=" + DataManager.instance.bossInfo[DataManager.instance.currentBossID].bossDesc;
        textConverter.OnEnable();

        // This collects cleared stages of the current boss and uses the clear image of the last
        // one after sorting. For cleared keys "s02" and "s01", the image comes from "s02". With
        // none cleared, the image comes from the stageBoss of the boss's stageStart stage.
        foreach (string temp in DataManager.instance.stageClearInfo.Keys)
        {
            if (DataManager.instance.stageInfo[temp].stageBossID.Equals(DataManager.instance.currentBossID))
            {
                stageIDs.Add(temp);
            }
        }
        stageIDs.Sort();

        string stageImage = null;

        if (stageIDs == null || stageIDs.Count < 1)
        {
            stageImage = DataManager.instance.stageInfo[DataManager.instance.bossInfo[DataManager.instance.currentBossID].stageStart].stageBoss;
        }
        else
        {
            stageImage = DataManager.instance.stageInfo[stageIDs[stageIDs.Count - 1]].clearImage;
        }

        illustBackground.sprite = Resources.Load<Sprite>(DataManager.instance.DRESS_IMAGE_PATH + stageImage);
    }

    public void NextBoss()
    {
        SoundManager.instance.Play("ui_select", false);

        // The sound plays even when no switch happens.
        if (bossIDs.Count < 2)
            return;


        if (selectedBossIndex >= bossIDs.Count - 1)
        {
            selectedBossIndex = 0;
        }
        else
        {
            selectedBossIndex++;
        }

        DataManager.instance.currentBossID = bossIDs[selectedBossIndex];
        // Changing boss also resets the current stage to that boss's stageStart.
        DataManager.instance.currentStageID = DataManager.instance.bossInfo[DataManager.instance.currentBossID].stageStart;
        StartCoroutine(WaitAnimator("BossNext"));
    }

    public void PreviousBoss()
    {
        SoundManager.instance.Play("ui_select", false);

        if (bossIDs.Count < 2)
            return;

        if (selectedBossIndex <= 0)
        {
            selectedBossIndex = bossIDs.Count - 1;
        }
        else
        {
            selectedBossIndex--;
        }

        DataManager.instance.currentBossID = bossIDs[selectedBossIndex];
        DataManager.instance.currentStageID = DataManager.instance.bossInfo[DataManager.instance.currentBossID].stageStart;
        StartCoroutine(WaitAnimator("BossPrev"));
    }

    IEnumerator WaitAnimator(string stateName)
    {
        // The buttons stay disabled for the 0.5 s animation. Refresh re-enables them and clears
        // the swipe lock afterwards.
        buttonPrevBoss.interactable = false;
        buttonNextBoss.interactable = false;

        illustShadowAnimator.Play(stateName);
        yield return new WaitForSeconds(0.5f);

        isSwiped = false;
        Refresh();
    }

    public void OnDisable()
    {
        stageIDs.Clear();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isSwiped)
            return;

        // The test uses each drag event's own delta, so a movement of more than 5 px in one event
        // triggers a switch. Dragging right goes to the previous boss and dragging left goes to
        // the next one.
        if (eventData.delta.x > 5)
        {
            isSwiped = true;
            PreviousBoss();
        }
        else if (eventData.delta.x < -5)
        {
            isSwiped = true;
            NextBoss();
        }
    }
}
