// Stand-in for PlayMaker's editor attributes on actions: ActionCategory and UIHint. They only mark
// code; nothing reads them here.
using System;

namespace HutongGames.PlayMaker
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(string category)
        {
        }
    }

    public enum UIHint
    {
        Variable
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class UIHintAttribute : Attribute
    {
        public UIHintAttribute(UIHint hint)
        {
        }
    }
}
