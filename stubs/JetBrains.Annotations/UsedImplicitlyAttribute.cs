// Stand-in for JetBrains.Annotations. src only imports the namespace; UsedImplicitlyAttribute (an inert marker for
// the code inspector) is its placeholder type.
using System;

namespace JetBrains.Annotations
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}
