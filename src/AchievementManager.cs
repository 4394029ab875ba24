/*
 * Loads achievement definitions from a CSV table into a list of incomplete achievements. Each
 * CheckAchievements call merges saved progress and completions from DataManager.saveJSON, tests
 * every incomplete achievement against the player's stage clear and fail records, and moves
 * finished ones to achievement_complete. CheckAchievement tests one achievement and grants its
 * reward: it sums banana gold, and it writes unlocked final actions, bombs, items and bosses into
 * DataManager's tables and into the "unlockedItem" save field. CheckAchievements then credits the
 * gold, writes the progress and completed fields, and has DataManager serialize and save. Awake
 * fills the list, so it must run before any check.
 */
using UnityEngine;
using System.Collections.Generic;

// 싱글톤으로 만들었음. // DataManager에 종속됨.
public class AchievementManager : MonoBehaviour
{
    private static AchievementManager _instance;
    /// <summary>
    /// Returns the scene's AchievementManager, creating one on a new GameObject under DataManager's
    /// transform when none is found. The result is cached in _instance, so the scene search runs
    /// only while the cache is unset.
    /// </summary>
    public static AchievementManager instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType<AchievementManager>();

                if (!_instance)
                {
                    GameObject instance = new GameObject("AchievementManager");
                    instance.transform.SetParent(DataManager.instance.transform);
                    _instance = instance.AddComponent<AchievementManager>();
                }
            }

            return _instance;
        }
    }


    // 업적 진행 상황, 진행을 완료한 업적
    public JSONObject achievementProgressJSON = new JSONObject(JSONObject.Type.OBJECT);
    /// <summary>
    /// Holds the achieveIDs read from and written back to the "achievementCompleted" save field.
    /// The progress object above maps each achieveID to an object holding its "currentValue".
    /// </summary>
    public JSONObject achievementCompletedJSON = new JSONObject(JSONObject.Type.OBJECT);

    // 완료하지 못한 업적들
    public List<Achievement> achievement = new List<Achievement>();
    // 완료된 업적들
    public List<Achievement> achievement_complete = new List<Achievement>();

    /// <summary>
    /// Counts the banana rewards granted in the current CheckAchievements pass, and rewardGold
    /// holds their summed amount. Both are reset to 0 at the start of each pass.
    /// </summary>
    public int rewardGoldCount = 0;             // 보상으로 받은 바나나(골드) 업적 여러개면 합칠때 필요
    public int rewardGold = 0;

    TextAsset tempTextAsset;
    /// <summary>
    /// Holds the parsed CSV rows. Row 0 has the column headers that GetAchievementFromCSV matches
    /// by name, and each later row describes one achievement.
    /// </summary>
    string[][] csvTable;            // csv 파일에 저장된걸 여기로 가져온다.

    public void Awake()
    {
        GetAchievementFromCSV();
    }

    // 클리어한 스테이지 & 실패한 스테이지 가져와서 리스트 만들고
    // 현재 해금된 아이템 데이터도 가져오고
    // 업적 조건에 맞춰서 조건 통과했으면 업적 완료
    public void CheckAchievements()
    {
        // The gold totals are per pass: CheckAchievement adds to them and the sum is credited to
        // userGold once below. Leftover values from an earlier pass would be paid out again.
        rewardGold = 0;
        rewardGoldCount = 0;

        // Both stage records are requested before any test, since CheckAchievement reads
        // DataManager.stageClearInfo and failedStage for every achievement.
        DataManager.instance.GetClearedStage();
        DataManager.instance.GetFailedStage();

        // 진행 중이던 업적 가져오기
        if (DataManager.instance.saveJSON.HasField("achievementProgress"))
        {
            // Saved progress replaces the in-memory object wholesale. Without the field, the
            // object from the previous pass, or the initial empty one, is kept.
            achievementProgressJSON = DataManager.instance.saveJSON.GetField("achievementProgress");
        }

        // 이미 완료한 업적 가져오기
        if (DataManager.instance.saveJSON.HasField("achievementCompleted"))
        {
            achievementCompletedJSON = DataManager.instance.saveJSON.GetField("achievementCompleted");
        }

        // 획득한 업적을 채우고, 새로 획득한 업적을 달성하므로 achievementProgress 부터 체크한다.
        for (int i = 0; i < achievementCompletedJSON.list.Count; i++)
        {
            // Each saved completion moves its matching definition to the front of
            // achievement_complete, filled to maxValue, and drops any stale progress entry. The
            // break right after RemoveAt(j) stops the inner loop from walking the shifted list. An
            // ID with no match is ignored, and an ID moved on an earlier pass finds nothing.
            for (int j = 0; j < achievement.Count; j++)
            {
                if (achievementCompletedJSON.list[i].str.Equals(achievement[j].achieveID))
                {
                    achievement[j].currentValue = achievement[j].maxValue;
                    achievement[j].isCompleted = true;

                    if (achievementProgressJSON.HasField(achievement[j].achieveID))
                    {
                        achievementProgressJSON.RemoveField(achievement[j].achieveID);
                    }

                    // Inserting at 0 keeps the newest completion first, and
                    // SaveCompletedAchievement writes the IDs in that order.
                    achievement_complete.Insert(0, achievement[j]);
                    achievement.RemoveAt(j);

                    break;
                }
            }
        }


        // Tests each remaining achievement. i indexes the live list, which shrinks as achievements
        // complete.
        for (int i = 0; i < achievement.Count; i++)
        {
            JSONObject progress = new JSONObject(JSONObject.Type.OBJECT);

            // A stored entry restores currentValue before the test. Otherwise a fresh entry is
            // seeded with the in-memory value, so every incomplete achievement gets a progress
            // record.
            if (achievementProgressJSON.HasField(achievement[i].achieveID))
            {
                progress = achievementProgressJSON.GetField(achievement[i].achieveID);
                achievement[i].currentValue = (int)progress.GetField("currentValue").i;
            }
            else
            {
                // 저장된 값이 없으면 현재값을 0으로 (getFail,isSuccess 에서 체크하는 변수) 가져온다.
                progress.AddField("currentValue", achievement[i].currentValue);
                achievementProgressJSON.SetField(achievement[i].achieveID, progress);
            }

            // CheckAchievement takes the list index, not an ID, and may overwrite currentValue and
            // set isCompleted.
            CheckAchievement(i);

            // 조건 충족 못했으면 다음 업적으로
            if (!achievement[i].isCompleted)
            {
                // 값이 바뀐 currentValue로 achievementProgress 변수 업데이트
                progress.SetField("currentValue", achievement[i].currentValue);
                // The refreshed value goes back under the same achieveID. For example, an
                // achievement with maxValue 10 whose single stage was cleared 3 times is saved as
                // currentValue 3.
                achievementProgressJSON.SetField(achievement[i].achieveID, progress);
                continue;
            }
            // 조건 충족했으면 list에서 제외시키고 다음 인덱스 부터 체크.
            else
            {
                // A finished achievement keeps no progress entry; from now on only the completed
                // array records it.
                if (achievementProgressJSON.HasField(achievement[i].achieveID))
                {
                    achievementProgressJSON.RemoveField(achievement[i].achieveID);
                }

                achievement_complete.Insert(0, achievement[i]);
                // RemoveAt(i) shifts the next achievement into slot i, so i steps back and that
                // achievement is evaluated on this pass too.
                achievement.RemoveAt(i);
                i--;
                continue;
            }
        }
        // 보상 바나나 지급
        DataManager.instance.playerInfo.userGold += rewardGold;

        // 완료하지 못한 업적(차례) 덮어쓰기
        DataManager.instance.saveJSON.SetField("achievementProgress", achievementProgressJSON);

        // Rebuilds "achievementCompleted" after the progress field is set. userGold was already
        // raised above, so SetPlayerDataToJson sees the new total.
        SaveCompletedAchievement();

        // 여태까지 저장한 데이터 완성.
        DataManager.instance.SetPlayerDataToJson();
        // Persists last, once the progress, the completed list and any unlockedItem changes from
        // CheckAchievement are all in saveJSON.
        DataManager.instance.SaveMergedJSON();
    }

    /// <summary>
    /// Tests the achievement at list index achieveID, treating achieveProperty[0] as the stage key
    /// that every property check looks up. A success achievement needs each of its properties met.
    /// A fail achievement counts one per property while that stage is in failedStage. currentValue,
    /// the progress report, the reward and isCompleted all follow from that count.
    /// </summary>
    public void CheckAchievement(int achieveID)
    {
        // 클리어한 스테이지 중 조건 만족한 스테이지가 있는지 체크.
        int propertyCount = 0;
        // propertyType ends as the type of the last property read in the loop, and stays STAGE_ID
        // for fail achievements. The STAGE_ID and TIME/COIN branches after the loop depend on
        // that.
        PROPERTY_TYPE propertyType = PROPERTY_TYPE.STAGE_ID;

        string propertyValue = achievement[achieveID].achieveProperty[0].propertyValue;

        // A success achievement whose stage was never cleared, or a fail achievement whose stage
        // never failed (next check), resets to 0 and returns with isCompleted untouched. The
        // caller then saves that 0 as progress.
        if (DataManager.instance.stageClearInfo.ContainsKey(propertyValue) == false && achievement[achieveID].isSuccess)
        {
            achievement[achieveID].currentValue = 0;
            // (진행상황) 업데이트 하기 위해 CheckAchievements(); 에서 처리한다.
            return;
        }

        if(DataManager.instance.failedStage.ContainsKey(propertyValue) == false && achievement[achieveID].isSuccess == false)
        {
            achievement[achieveID].currentValue = 0;
            return;
        }

        // propertyCount counts met properties. For example, with properties Stage002 and Stage003
        // both must be cleared; if only Stage002 was cleared, the count is 1 of 2 and isCompleted
        // is set false.
        for (int j = 0; j < achievement[achieveID].achieveProperty.Count; j++)
        {
            if (achievement[achieveID].isSuccess == true)
            {
                propertyType = achievement[achieveID].achieveProperty[j].propertyType;

                switch (propertyType)
                {
                    // 스테이지 클리어 상태를 CHECK (해금 현황은 X)
                    case PROPERTY_TYPE.STAGE_ID:
                        // Each STAGE_ID property moves propertyValue to its own stage. Later final
                        // action, bomb, coin and time checks, and the clear count after the loop,
                        // therefore use the last stage listed.
                        propertyValue = achievement[achieveID].achieveProperty[j].propertyValue;

                        if (DataManager.instance.stageClearInfo.ContainsKey(propertyValue))
                        {
                            ++propertyCount;
                        }
                        break;
                    // 최종 액션 제한 해금: 스테이지### with finalAction
                    case PROPERTY_TYPE.FA_ID:
                        // The stage must have been cleared with the listed final action, and
                        // currentValue becomes that pairing's stored count from clearedFA. The
                        // bomb case follows the same steps with clearedBomb.
                        if (DataManager.instance.stageClearInfo.ContainsKey(propertyValue) && DataManager.instance.stageClearInfo[propertyValue].clearedFA.ContainsKey(achievement[achieveID].achieveProperty[j].propertyValue))
                        {
                            achievement[achieveID].currentValue = DataManager.instance.stageClearInfo[propertyValue].clearedFA[achievement[achieveID].achieveProperty[j].propertyValue];
                            ++propertyCount;
                        }
                        break;
                    // 폭탄 제한 해금: 스테이지### using bomb
                    case PROPERTY_TYPE.BOMB_ID:
                        if (DataManager.instance.stageClearInfo.ContainsKey(propertyValue) && DataManager.instance.stageClearInfo[propertyValue].clearedBomb.ContainsKey(achievement[achieveID].achieveProperty[j].propertyValue))
                        {
                            achievement[achieveID].currentValue = DataManager.instance.stageClearInfo[propertyValue].clearedBomb[achievement[achieveID].achieveProperty[j].propertyValue];
                            ++propertyCount;
                        }
                        break;
                    // 코인 갯수 제한 해금: 스테이지### with ## Coins achieveCoin
                    case PROPERTY_TYPE.COIN:
                        // int.Parse throws on a non-numeric cell. For example, a threshold of 30
                        // is met when the stage's clearGold is 30 or more.
                        if (DataManager.instance.stageClearInfo.ContainsKey(propertyValue) && DataManager.instance.stageClearInfo[propertyValue].clearGold >= int.Parse(achievement[achieveID].achieveProperty[j].propertyValue))
                        {
                            ++propertyCount;
                        }
                        break;
                    // 클리어 시간 제한 해금: 스테이지### with clear time ≤ ##seconds
                    case PROPERTY_TYPE.TIME:
                        // Met when bestClearTime is at or below the listed seconds; for example,
                        // 42.5 passes a limit of 45.
                        if (DataManager.instance.stageClearInfo.ContainsKey(propertyValue) && DataManager.instance.stageClearInfo[propertyValue].bestClearTime <= float.Parse(achievement[achieveID].achieveProperty[j].propertyValue))
                        {
                            ++propertyCount;
                        }
                        break;
                }
            }
            // failed stage 에 있는지 확인
            else if (DataManager.instance.failedStage.ContainsKey(propertyValue))
            {
                ++propertyCount;
            }
        }

        // When the last property was a stage ID, currentValue becomes that stage's clearCount for
        // success achievements (0 if it was never cleared), or its failedStage count for fail
        // achievements.
        if (propertyType.Equals(PROPERTY_TYPE.STAGE_ID))
        {
            achievement[achieveID].currentValue = (achievement[achieveID].isSuccess) ? (DataManager.instance.stageClearInfo.ContainsKey(propertyValue) ? DataManager.instance.stageClearInfo[propertyValue].clearCount : 0) : DataManager.instance.failedStage[propertyValue];
        }

        // achievement.achieveProperty.Count 는 보통 갯수가 1개. 단, Stage###에서 ###으로 여러개가 있을 수 있어서 전부 클리어해야 조건이 충족된다.
        if (propertyCount >= achievement[achieveID].achieveProperty.Count)
        {
            // 각 스테이지의 최고 시간이 업적 기준값보다 낮다는 체크가 완료되면, 상황을 MAX로 돌린다.
            if (propertyType.Equals(PROPERTY_TYPE.TIME) || propertyType.Equals(PROPERTY_TYPE.COIN))
            {
                // Coin and time goals have no counted progress, so meeting them fills the value to
                // maxValue.
                achievement[achieveID].currentValue = achievement[achieveID].maxValue;
            }


            // 조건을 충족했을때 깔끔하게 MAX 로 업데이트 하고, 조건을 충족하지 않으면 현재값에 따라 차는 것을 보여주기 위해
            // 현재값(curVal)이 아닌 조건을 만족하면 max로 하고 아니면 그때의 curVal 을 유지하도록 했다.
            // (%)=(현재 업적 값/업적 조건 값)*100
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(achievement[achieveID].achieveGoogleID, ((float)achievement[achieveID].currentValue / (float)achievement[achieveID].maxValue) * 100, (bool success) => { });

            // The progress reported just above is currentValue/maxValue as a percentage, so 3 of
            // 10 reports 30. The reward branch runs only once currentValue reaches maxValue, so a
            // met condition at 3 of 10 grants nothing yet.
            if (achievement[achieveID].currentValue >= achievement[achieveID].maxValue)
            {
                JSONObject unlockedProperty = new JSONObject(JSONObject.Type.OBJECT);

                bool isAlreadyUnlocked = false;

                // Unlocks are added to the existing "unlockedItem" object, so earlier unlocks of
                // other categories are kept.
                if (DataManager.instance.saveJSON.HasField("unlockedItem"))
                {
                    unlockedProperty = DataManager.instance.saveJSON.GetField("unlockedItem");
                }

                switch (achievement[achieveID].achieveReward)
                {
                    // Banana gold is only summed here; CheckAchievements credits it to userGold
                    // after its loop.
                    case ACHIEVE_REWARD.BANANA:
                        rewardGold += achievement[achieveID].achieveRewardCount;
                        rewardGoldCount++;
                        break;

                    // Each unlock reward sets isUnlock in its DataManager table. It then adds the
                    // reward ID to its category array in unlockedItem unless the array already
                    // lists it, so repeated grants leave one entry. BOMB, ITEM and BOSS follow the
                    // same steps.
                    case ACHIEVE_REWARD.FA:
                        DataManager.instance.finalAction[achievement[achieveID].achieveRewardID].isUnlock = true;
                        JSONObject FA = new JSONObject(JSONObject.Type.OBJECT);
                        if (unlockedProperty != null && unlockedProperty.HasField("finalAction"))
                        {
                            FA = unlockedProperty.GetField("finalAction");
                        }

                        for (int i = 0; i < FA.Count; i++)
                        {
                            if (FA[i].str.Equals(achievement[achieveID].achieveRewardID))
                            {
                                isAlreadyUnlocked = true;
                            }
                        }
                        if (isAlreadyUnlocked == false)
                        {
                            FA.Add(achievement[achieveID].achieveRewardID);
                            unlockedProperty.SetField("finalAction", FA);
                        }
                        break;

                    case ACHIEVE_REWARD.BOMB:
                        DataManager.instance.bomb[achievement[achieveID].achieveRewardID].isUnlock = true;
                        JSONObject BOMB = new JSONObject(JSONObject.Type.OBJECT);
                        if (unlockedProperty != null && unlockedProperty.HasField("bomb"))
                        {
                            BOMB = unlockedProperty.GetField("bomb");
                        }
                        for (int i = 0; i < BOMB.Count; i++)
                        {
                            if (BOMB[i].str.Equals(achievement[achieveID].achieveRewardID))
                            {
                                isAlreadyUnlocked = true;
                            }
                        }
                        if (isAlreadyUnlocked == false)
                        {
                            BOMB.Add(achievement[achieveID].achieveRewardID);
                            unlockedProperty.SetField("bomb", BOMB);
                        }
                        break;

                    case ACHIEVE_REWARD.ITEM:
                        DataManager.instance.item[achievement[achieveID].achieveRewardID].isUnlock = true;
                        JSONObject item = new JSONObject(JSONObject.Type.OBJECT);
                        if (unlockedProperty != null && unlockedProperty.HasField("item"))
                        {
                            item = unlockedProperty.GetField("item");
                        }
                        for (int i = 0; i < item.Count; i++)
                        {
                            if (item[i].str.Equals(achievement[achieveID].achieveRewardID))
                            {
                                isAlreadyUnlocked = true;
                            }
                        }
                        if (isAlreadyUnlocked == false)
                        {
                            item.Add(achievement[achieveID].achieveRewardID);
                            unlockedProperty.SetField("item", item);
                        }
                        break;

                    case ACHIEVE_REWARD.BOSS:
                        DataManager.instance.bossInfo[achievement[achieveID].achieveRewardID].isUnlock = true;
                        JSONObject boss = new JSONObject(JSONObject.Type.OBJECT);
                        if (unlockedProperty != null && unlockedProperty.HasField("boss"))
                        {
                            boss = unlockedProperty.GetField("boss");
                        }
                        for (int i = 0; i < boss.Count; i++)
                        {
                            if (boss[i].str.Equals(achievement[achieveID].achieveRewardID))
                            {
                                isAlreadyUnlocked = true;
                            }
                        }
                        if (isAlreadyUnlocked == false)
                        {
                            boss.Add(achievement[achieveID].achieveRewardID);
                            unlockedProperty.SetField("boss", boss);
                        }
                        break;

                    default:
                        break;
                }

                DataManager.instance.saveJSON.SetField("unlockedItem", unlockedProperty);

                // 완료한 업적은 완료 상황(is Completed)을 체크해서 checkAchievements() 에서 완료한걸로 처리하고  achievement_complete 리스트로 보내준다.
                achievement[achieveID].isCompleted = true;
            }
        }
        else
        {
            // Fewer met properties than listed properties clears isCompleted.
            achievement[achieveID].isCompleted = false;
        }
    }

    /// <summary>
    /// Builds one Achievement per CSV data row and appends it to the incomplete list, mapping each
    /// non-empty cell by its header name. Property columns are added to achieveProperty in column
    /// order, so the first non-empty property column becomes achieveProperty[0], the stage key that
    /// CheckAchievement relies on.
    /// </summary>
    public void GetAchievementFromCSV()
    {
        // Resources.Load takes a path under a Resources folder, without the file extension.
        // DataManager.GetTableFromCSV turns the asset into rows of cells.
        tempTextAsset = (TextAsset)Resources.Load(DataManager.instance.CSV_FILE_PATH + "Achievement");
        csvTable = DataManager.instance.GetTableFromCSV(tempTextAsset);

        // 첫번째 row : 제목
        string[] csvTopRow = csvTable[0];
        Achievement achievement;
        Property achieveProperty;


        // 두번째 row 부터 값이 있는 것이므로 2부터 for문 돌림.
        for (int i = 1; i < csvTable.Length; i++)
        {
            // 일반적인 업적은 이렇게 Property에 넣어준다: "Stage002" "Fa001" "Count 10" etc.
            achievement = new Achievement();

            // csv테이블의 [i][j](i,j) 1의 의미: 1열(achieveID) 는 제외
            for (int j = 1; j < csvTable[i].Length; j++)
            {
                achieveProperty = new Property();

                // j번째 열에 값이 비었거나 없으면, continue 로 다음으로 넘어간다.
                if (csvTable[i][j].Equals(string.Empty))
                {
                    // An empty cell leaves its field at the default, and an empty property column
                    // adds nothing to achieveProperty.
                    continue;
                }

                // Unknown headers fall to default and are ignored. Column 0 is never read because
                // j starts at 1.
                switch (csvTopRow[j])
                {
                    case ("achieveID"):
                        achievement.achieveID = csvTable[i][j];
                        break;
                    case ("achieveName"):
                        achievement.achieveName = csvTable[i][j];
                        break;
                    case ("achieveDesc"):
                        achievement.achieveDesc = csvTable[i][j];
                        break;
                    case ("achieveStage"):
                        achieveProperty.propertyType = PROPERTY_TYPE.STAGE_ID;
                        achieveProperty.propertyValue = csvTable[i][j];
                        achievement.achieveProperty.Add(achieveProperty);
                        break;
                    case ("achieveFA"):
                        achieveProperty.propertyType = PROPERTY_TYPE.FA_ID;
                        achieveProperty.propertyValue = csvTable[i][j];
                        achievement.achieveProperty.Add(achieveProperty);
                        break;
                    case ("achieveBomb"):
                        achieveProperty.propertyType = PROPERTY_TYPE.BOMB_ID;
                        achieveProperty.propertyValue = csvTable[i][j];
                        achievement.achieveProperty.Add(achieveProperty);
                        break;
                    case ("achieveTime"):
                        achieveProperty.propertyType = PROPERTY_TYPE.TIME;
                        achieveProperty.propertyValue = csvTable[i][j];
                        achievement.achieveProperty.Add(achieveProperty);
                        break;
                    case ("achieveCoin"):
                        achieveProperty.propertyType = PROPERTY_TYPE.COIN;
                        achieveProperty.propertyValue = csvTable[i][j];
                        achievement.achieveProperty.Add(achieveProperty);
                        break;
                    // achieveCount and achieveFailCount both set maxValue and choose the kind of
                    // test. If a row fills both, the later column wins.
                    case ("achieveCount"):
                        achievement.maxValue = int.Parse(csvTable[i][j]);
                        achievement.isSuccess = true;
                        break;
                    case ("achieveFailCount"):
                        achievement.maxValue = int.Parse(csvTable[i][j]);
                        achievement.isSuccess = false;
                        break;
                    // Reward text that matches none of these leaves achieveReward at its default.
                    case ("achieveReward"):
                        if (csvTable[i][j].Equals("BANANA"))
                        {
                            achievement.achieveReward = ACHIEVE_REWARD.BANANA;
                        }
                        else if (csvTable[i][j].Equals("FA"))
                        {
                            achievement.achieveReward = ACHIEVE_REWARD.FA;
                        }
                        else if (csvTable[i][j].Equals("BOMB"))
                        {
                            achievement.achieveReward = ACHIEVE_REWARD.BOMB;
                        }
                        else if (csvTable[i][j].Equals("BOSS"))
                        {
                            achievement.achieveReward = ACHIEVE_REWARD.BOSS;
                        }
                        else if (csvTable[i][j].Equals("ITEM"))
                        {
                            achievement.achieveReward = ACHIEVE_REWARD.ITEM;
                        }
                        break;
                    case ("achieveRewardCount"):
                        achievement.achieveRewardCount = int.Parse(csvTable[i][j]);
                        break;
                    case ("achieveRewardID"):
                        achievement.achieveRewardID = csvTable[i][j];
                        break;
                    case ("achieveGoogleID"):
                        achievement.achieveGoogleID = csvTable[i][j];
                        break;
                    default:
                        break;
                }
            }
            // 완료하지 못한 업적 리스트에 추가해준다.
            this.achievement.Add(achievement);
        }
    }

    // 획득한 업적을 리스트에 추가하고 checkAchievements 에서 profress에 저장하고 이 리스트는 여기서 저장~~~~~
    public void SaveCompletedAchievement()
    {
        // 데이터를 저장하기 위해 해당 리스트(JSON을 만드는) 재설정
        achievementCompletedJSON = new JSONObject(JSONObject.Type.ARRAY);

        // Rebuilt from scratch on each call so the saved array mirrors achievement_complete
        // exactly, newest completions first.
        for (int i = 0; i < achievement_complete.Count; i++)
        {
            achievementCompletedJSON.Add(achievement_complete[i].achieveID);
        }

        DataManager.instance.saveJSON.SetField("achievementCompleted", achievementCompletedJSON);

    }
}
