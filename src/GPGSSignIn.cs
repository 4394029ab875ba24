/*
 * Unless guest play is set, signs in through GPGSManager and Social.localUser.Authenticate, then
 * sends the success or fail event.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

[ActionCategory("PelreNix")]
public class GPGSSignIn : FsmStateAction
{
  

    public FsmEvent successEvent;
    public FsmEvent failEvent;


    public override void OnEnter()
    {
        if (DataManager.instance.isGuestPlay == false)
        {
            GPGSManager.instance.SignIn();
            // The callback may arrive after OnEnter returns, so the state stays active until it
            // fires and calls Finish.
            Social.localUser.Authenticate(success =>
            {
                if (success == true)
                {
                    Fsm.Event(successEvent);
                    Finish();
                }
                else
                {
                    Fsm.Event(failEvent);
                    Finish();
                }
            });

        }
        else Fsm.Event(successEvent);
    }


   

}
