// Stand-in for UnityEngine.Serialization.FormerlySerializedAsAttribute: names the field's old name so saved data
// still loads in Unity. Inert here (src only imports the namespace).
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public string oldName { get; private set; }

        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
    }
}
