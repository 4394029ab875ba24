// Stand-in for PlayMaker's PlayMakerFSM component: it holds an Fsm, and SendEvent records the
// event there. The graphs were scene data and are not here, so no graph runs.
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    Fsm fsm = new Fsm();

    public Fsm Fsm
    {
        get { return fsm; }
    }

    public void SendEvent(string eventName)
    {
        fsm.Event(eventName);
    }
}
