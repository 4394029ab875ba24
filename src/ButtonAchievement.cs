/*
 * Fills one entry of an achievement list with the achievement whose ID is in currentAchieveID,
 * looked up in AchievementManager's incomplete or completed list. Refresh picks a reward icon from
 * DataManager.buttons, shows the amount when the reward is bananas, and sets the title,
 * description and progress bar. It then reruns the TextConverter on the same object. Enabling the
 * entry refreshes it as incomplete; a completed entry needs an explicit Refresh in COMPLETE mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAchievement : MonoBehaviour
{
    public Text textTitle;
    public Text textDesc;
    public Image iconReward;
    public Slider sliderProgress;
    public Text textProgress;
    public Text textRewardCount;

    /// <summary>
    /// Set from outside before the entry is shown; an empty ID makes Refresh do nothing.
    /// </summary>
    [HideInInspector]
    public string currentAchieveID;

    [HideInInspector]
    public RectTransform viewPort;

    /// <summary>
    /// Holds the index of the matched achievement in whichever list the last Refresh searched, so
    /// it only applies to that list.
    /// </summary>
    int currentAchieveIndex = 0;

    public void OnEnable()
    {
        Refresh(ACHIEVEMENT_MODE.INCOMPLETE);
    }

    public void Refresh(ACHIEVEMENT_MODE achievementMode)
    {
        if (currentAchieveID.Length < 1)
        {
            return;
        }

        switch (achievementMode)
        {
            case ACHIEVEMENT_MODE.INCOMPLETE:
                // An ID that is not in the list, such as a completed one when its entry is enabled,
                // leaves the entry as it was.
                currentAchieveIndex = -1;
                for (int i = 0; i < AchievementManager.instance.achievement.Count; i++)
                {
                    if (AchievementManager.instance.achievement[i].achieveID.Equals(currentAchieveID))
                    {
                        currentAchieveIndex = i;
                        break;
                    }
                }
                if (currentAchieveIndex < 0)
                {
                    return;
                }

                // The sprite named after achieveRewardID wins and ends the scan. For banana
                // rewards the "cash001" sprite is taken when it is reached, but a later sprite
                // matching the reward ID still replaces it. If neither is found, the previous
                // sprite stays.
                for (int i = 0; i < DataManager.instance.buttons.Length; i++)
                {
                    if (AchievementManager.instance.achievement[currentAchieveIndex].achieveRewardID != null && AchievementManager.instance.achievement[currentAchieveIndex].achieveRewardID.Equals(DataManager.instance.buttons[i].name))
                    {
                        iconReward.sprite = DataManager.instance.buttons[i];
                        break;
                    }
                    else if (AchievementManager.instance.achievement[currentAchieveIndex].achieveReward.Equals(ACHIEVE_REWARD.BANANA) && DataManager.instance.buttons[i].name.Equals("cash001"))
                    {
                        iconReward.sprite = DataManager.instance.buttons[i];
                    }
                }

                // Cleared first so that a non-banana reward shows no count left over from an
                // earlier refresh of this entry.
                textRewardCount.text = string.Empty;
                if (AchievementManager.instance.achievement[currentAchieveIndex].achieveReward.Equals(ACHIEVE_REWARD.BANANA))
                {
                    textRewardCount.text = AchievementManager.instance.achievement[currentAchieveIndex].achieveRewardCount.ToString();
                }

                textTitle.text = "Names=" + AchievementManager.instance.achievement[currentAchieveIndex].achieveName;
                textDesc.text = "Descs=" + AchievementManager.instance.achievement[currentAchieveIndex].achieveDesc;

                // For example, currentValue 3 and maxValue 10 put the bar at 0.3 and the text at
                // "3 / 10". The text clamps currentValue to 0..maxValue, so a value of 12 reads
                // "10 / 10".
                sliderProgress.value = (float)AchievementManager.instance.achievement[currentAchieveIndex].currentValue / (float)AchievementManager.instance.achievement[currentAchieveIndex].maxValue;
                textProgress.text = string.Format("{0} / {1}", Mathf.Clamp(AchievementManager.instance.achievement[currentAchieveIndex].currentValue, 0, AchievementManager.instance.achievement[currentAchieveIndex].maxValue), AchievementManager.instance.achievement[currentAchieveIndex].maxValue);
                break;

            case ACHIEVEMENT_MODE.COMPLETE:
                // Searches the completed list instead. Completed achievements carry a currentValue
                // at or above maxValue, so their bar reads full.
                for (int i = 0; i < AchievementManager.instance.achievement_complete.Count; i++)
                {
                    if (AchievementManager.instance.achievement_complete[i].achieveID.Equals(currentAchieveID))
                    {
                        currentAchieveIndex = i;
                        break;
                    }
                }

                for (int i = 0; i < DataManager.instance.buttons.Length; i++)
                {
                    if (AchievementManager.instance.achievement_complete[currentAchieveIndex].achieveRewardID != null && AchievementManager.instance.achievement_complete[currentAchieveIndex].achieveRewardID.Equals(DataManager.instance.buttons[i].name))
                    {
                        iconReward.sprite = DataManager.instance.buttons[i];
                        break;
                    }
                    else if (AchievementManager.instance.achievement_complete[currentAchieveIndex].achieveReward.Equals(ACHIEVE_REWARD.BANANA) && DataManager.instance.buttons[i].name.Equals("cash001"))
                    {
                        iconReward.sprite = DataManager.instance.buttons[i];
                    }
                }

                textRewardCount.text = string.Empty;
                if (AchievementManager.instance.achievement_complete[currentAchieveIndex].achieveReward.Equals(ACHIEVE_REWARD.BANANA))
                {
                    textRewardCount.text = AchievementManager.instance.achievement_complete[currentAchieveIndex].achieveRewardCount.ToString();
                }

                textTitle.text = "Names=" + AchievementManager.instance.achievement_complete[currentAchieveIndex].achieveName;
                textDesc.text = "Descs=" + AchievementManager.instance.achievement_complete[currentAchieveIndex].achieveDesc;

                sliderProgress.value = (float)AchievementManager.instance.achievement_complete[currentAchieveIndex].currentValue / (float)AchievementManager.instance.achievement_complete[currentAchieveIndex].maxValue;
                textProgress.text = string.Format("{0} / {1}", Mathf.Clamp(AchievementManager.instance.achievement_complete[currentAchieveIndex].currentValue, 0, AchievementManager.instance.achievement_complete[currentAchieveIndex].maxValue), AchievementManager.instance.achievement_complete[currentAchieveIndex].maxValue);
                break;
        }

        // Runs after every text is set, so the converter sees the new title and description.
        GetComponent<TextConverter>().OnEnable();
    }
}
