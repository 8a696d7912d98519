// Stand-in for Zenject (Zenject.InjectAttribute): marks the fields, properties and methods that the
// container fills; an Optional one is left as it is when nothing is bound to its type.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Constructor)]
    public class InjectAttribute : Attribute
    {
        public bool Optional { get; set; }
    }
}
