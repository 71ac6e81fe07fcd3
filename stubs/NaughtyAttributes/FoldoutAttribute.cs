// Stand-in for NaughtyAttributes.FoldoutAttribute: groups fields under a foldout in the inspector; inert here.
using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class FoldoutAttribute : Attribute
    {
        public string Name { get; private set; }

        public FoldoutAttribute(string name) { Name = name; }
    }
}
