using System.Collections.Generic;
using System.Linq;

namespace Talmenix.Uno
{
    public static class CollectionExtension
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> collection)
        {
            // Any reads at most one item, so a lazy sequence is started but not run through.
            return collection == null || !collection.Any();
        }
    }
}
