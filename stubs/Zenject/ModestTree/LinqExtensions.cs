// Stand-in for ModestTree (Zenject's helper library, ModestTree.LinqExtensions): the sequence helper the
// project calls.
using System.Collections.Generic;
using System.Linq;

namespace ModestTree
{
    public static class LinqExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> enumerable)
        {
            return !enumerable.Any();
        }
    }
}
