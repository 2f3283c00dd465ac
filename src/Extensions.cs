/*
 * Builds a HashSet from any sequence; duplicates collapse, and a null comparer means default
 * equality.
 */
using System.Collections.Generic;

namespace Common.Controls
{
    public static class Extensions
    {
        public static HashSet<T> ToHashSet<T>(
            this IEnumerable<T> source,
            IEqualityComparer<T> comparer = null)
        {
            return new HashSet<T>(source, comparer);
        }
    }
}
