/*
 * Chosen by objectType, stores DataManager's player or boss object into the targetObject variable
 * and finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;


[ActionCategory("PelreNix")]
public class GetDataManagerObject : FsmStateAction
{

    public OBJECT_TYPE objectType;

    [UIHint(UIHint.Variable)]
    public FsmGameObject targetObject;


    public override void OnEnter()
    {

        
        // Any other OBJECT_TYPE value leaves targetObject unchanged.
        switch(objectType)
        {
            case OBJECT_TYPE.PLAYER_OBJECT:
                targetObject.Value = DataManager.instance.playerObject;
                break;

            case OBJECT_TYPE.BOSS_OBJECT:
                targetObject.Value = DataManager.instance.bossObject;
                break;
        }
        Finish();
    }

   
}
