/*
 * Counts the current stage as cleared, moves currentStageID to that stage's stageNext, and saves
 * the player data.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;


[ActionCategory("PelreNix")]
public class GetNextStage : FsmStateAction
{
    StageInfo currentStage;


    public override void OnEnter()
    {

        // The entry is read before the ID changes, so the new ID is that entry's stageNext.
        currentStage = DataManager.instance.stageInfo[DataManager.instance.currentStageID];
        DataManager.instance.clearedStageCount++;
        DataManager.instance.currentStageID = currentStage.stageNext;
        DataManager.instance.SetPlayerDataToJson();
        Finish();
    }

    
}
