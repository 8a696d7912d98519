// Stand-in for AGX Dynamics (agx.Uuid): a unique identifier of a native object.
using System;

namespace agx
{
    public class Uuid
    {
        private readonly Guid _value = Guid.NewGuid();

        public bool EqualWith(Uuid other) => other != null && _value == other._value;

        public string str() => _value.ToString();
    }
}
