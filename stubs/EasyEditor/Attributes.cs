// Stand-in for EasyEditor's inspector attributes (Inspector, Message, ReadOnly, Visibility); they only mark members for the editor.
using System;

namespace EasyEditor
{
    /// <summary>
    /// Each attribute only stores what its use sets: group, order, message text, or a visibility id
    /// and flag.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class InspectorAttribute : Attribute
    {
        public string group;
        public int order;
        public string rendererType;
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class MessageAttribute : Attribute
    {
        public string text;
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ReadOnlyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class VisibilityAttribute : Attribute
    {
        public readonly string id;
        public readonly bool value;

        public VisibilityAttribute(string id, bool value)
        {
            this.id = id;
            this.value = value;
        }
    }
}
