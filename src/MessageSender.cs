/*
 * Sends the done event to the shooting scene's PlayMaker FSM.
 */
using UnityEngine;

public class MessageSender : MonoBehaviour {

	public void SendEvent () {
		PlayMakerFSM shootingScene = DataManager.instance.shootingScene.GetComponent<PlayMakerFSM> ();
		shootingScene.Fsm.Event ("done");
	}
}
