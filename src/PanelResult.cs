/*
 * Fills the end-of-run result panel from DataManager and AchievementManager, then lets the panel's
 * TextConverter run over the new strings. Refresh reads resultCurrentCoin and resets it to 0
 * afterwards. A lazily resolved static instance finds the panel in the scene or creates one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PanelResult : MonoBehaviour
{
    public Text textResultTime;
    public Text textResultCloth;
    public Text textResultFA;
    public Text textResultBomb;
    public Text textResultGetBanana;
    public Text textResultAchievement;
    public Text textResultBananaResult;

    [HideInInspector]
    public int resultCurrentCoin;
    private static PanelResult _instance;

    public void Refresh()
    {
        AchievementManager.instance.CheckAchievements();
        // TimeSpan.Minutes drops whole hours. For example, 83.25 s shows as "01:23.250", and 3725
        // s shows as "02:05.000". A time of exactly 0 shows the stageFail key instead.
        System.TimeSpan time = System.TimeSpan.FromSeconds(DataManager.instance.totalClearTime);
        textResultTime.text = DataManager.instance.totalClearTime.Equals(0f) ? "Terms=stageFail" : string.Format("{0:D2}:{1:D2}.{2:D3}", time.Minutes, time.Seconds, time.Milliseconds);

        if (!DataManager.instance.currentStageID.Equals(System.String.Empty))
        {
            // The lookup chain goes from the current stage to its stageBoss and then to that
            // entry's dressName in dress. An empty stage ID shows the gameClear key.
            textResultCloth.text = string.Format("Names={0}", DataManager.instance.dress[DataManager.instance.stageInfo[DataManager.instance.currentStageID].stageBoss].dressName);
        }
        else
        {
            textResultCloth.text = "Terms=gameClear";
        }

        textResultFA.text = string.Format("Names={0}", DataManager.instance.finalAction[DataManager.instance.playerInfo.userFA].faName);
        textResultBomb.text = string.Format("Names={0}", DataManager.instance.bomb[DataManager.instance.playerInfo.userBomb].name);
        textResultGetBanana.text = resultCurrentCoin.ToString();
        // The 50 is a fixed literal in the text. With a count of 3 the line reads "3X50=" followed
        // by rewardGold.
        textResultAchievement.text = string.Format("{0}X{1}={2}", AchievementManager.instance.rewardGoldCount, 50, AchievementManager.instance.rewardGold);
        textResultBananaResult.text = string.Format("{0}", resultCurrentCoin + AchievementManager.instance.rewardGold);

        GetComponent<TextConverter>().OnEnable();
        // The coin count is cleared only after it has been shown and added to the total above.
        resultCurrentCoin = 0;
    }

    public void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
    }

    public void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }

    public static PanelResult instance
    {
        get
        {
            // A scene lookup is tried first, and a new GameObject with this component is created
            // only when none is found.
            if (_instance == null)
            {
                _instance = FindObjectOfType<PanelResult>();
                if (_instance == null)
                {
                    GameObject managerObject = new GameObject("PanelResult");
                    _instance = managerObject.AddComponent<PanelResult>();
                }
            }
            return _instance;
        }
    }
}
