// Stand-in for PlayMaker's Fsm: events are recorded in order (Events, TakeEvents) for the host and
// tests to read, and named variables are made on first use. No graph runs.
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
    public class Fsm
    {
        // Every event sent to this machine, oldest first.
        public readonly List<string> Events = new List<string>();

        readonly Dictionary<string, object> variables = new Dictionary<string, object>();

        public void Event(string eventName)
        {
            Events.Add(eventName);
        }

        // A null event is ignored, as an unset event field sends nothing.
        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent != null) Events.Add(fsmEvent.Name);
        }

        // Returns the events recorded so far and clears them.
        public string[] TakeEvents()
        {
            string[] taken = Events.ToArray();
            Events.Clear();
            return taken;
        }

        public FsmGameObject GetFsmGameObject(string name)
        {
            return Variable<FsmGameObject>(name);
        }

        public FsmFloat GetFsmFloat(string name)
        {
            return Variable<FsmFloat>(name);
        }

        T Variable<T>(string name) where T : new()
        {
            object variable;
            if (!variables.TryGetValue(name, out variable))
            {
                variable = new T();
                variables.Add(name, variable);
            }
            return (T)variable;
        }
    }
}
