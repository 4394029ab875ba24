/*
 * Sends one of two FSM events depending on whether any active Bullet is in the scene, either once
 * on entering the state or every frame while everyFrame is set.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

[ActionCategory("PelreNix")]
public class AnyBulletExist : FsmStateAction
{

    public FsmEvent isExist;
    public FsmEvent isNotExist;

    public FsmBool everyFrame = false;

    Bullet[] tempBullet;


    public override void OnEnter()
    {
        // When everyFrame is true, OnEnter does nothing and OnUpdate sends an event each frame, so
        // the state leaves through the events.
        if(!everyFrame.Value)
        {
            if (CheckBullets() == true) Fsm.Event(isExist);
            else Fsm.Event(isNotExist);
        }
       
    }
    public override void OnUpdate()
    {
        if (everyFrame.Value)
        {
            if (CheckBullets() == true) Fsm.Event(isExist);
            else Fsm.Event(isNotExist);
        }
    }

    public bool CheckBullets()
    {
        // FindObjectsOfType skips inactive objects, so bullets sitting deactivated in the pool do
        // not count.
        tempBullet = GameObject.FindObjectsOfType<Bullet>();
        if (tempBullet.Length > 0) return true;
        else return false;

    }

}
