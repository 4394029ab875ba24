/*
 * Copies the clip name of SoundManager's current BGM source into soundID and finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

[ActionCategory("PelreNix")]
public class GetCurrentSoundID : FsmStateAction
{

    public FsmString soundID;      

    public override void OnEnter()
    {
        soundID.Value = SoundManager.instance.currentBGM.clip.name;
        Finish();
    }
    

}
