// Stand-in for ModestTree (Zenject's helper library, ModestTree.Assert): checks that throw on failure.
using System;

namespace ModestTree
{
    public static class Assert
    {
        public static void That(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }

        public static void IsNotNull(object value)
        {
            That(value != null, "Assert hit: expected a value, found null");
        }
    }
}
