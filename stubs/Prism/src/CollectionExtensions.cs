// Stand-in for Prism's AddRange extension on collections, which no package registry serves.
using System.Collections.Generic;

namespace System.Collections.ObjectModel
{
    public static class CollectionExtensions
    {
        /// <summary>Adds the items one by one, in order.</summary>
        public static ICollection<T> AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
                collection.Add(item);
            return collection;
        }
    }
}
