// Stand-in for PlayMaker's event and variable types: FsmEvent, FsmBool, FsmFloat, FsmString and
// FsmGameObject, each a holder of a Value.
namespace HutongGames.PlayMaker
{
    public class FsmEvent
    {
        public FsmEvent(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class FsmBool
    {
        public bool Value { get; set; }

        public static implicit operator FsmBool(bool value)
        {
            return new FsmBool { Value = value };
        }
    }

    public class FsmFloat
    {
        public float Value { get; set; }

        public static implicit operator FsmFloat(float value)
        {
            return new FsmFloat { Value = value };
        }
    }

    public class FsmString
    {
        public string Value { get; set; }
    }

    public class FsmGameObject
    {
        public UnityEngine.GameObject Value { get; set; }
    }
}
