// Stand-in for PlayMaker's FsmStateAction: the host sets Fsm, calls OnEnter and OnUpdate, and reads
// Finished after the action calls Finish().
namespace HutongGames.PlayMaker
{
    public class FsmStateAction
    {
        public Fsm Fsm { get; set; } = new Fsm();

        // Set by Finish(); the host may clear it before entering the state again.
        public bool Finished { get; set; }

        public virtual void OnEnter()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public void Finish()
        {
            Finished = true;
        }
    }
}
