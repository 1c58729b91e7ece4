using System.Collections.Generic;

namespace Twilight.Infrastructure.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Cuts the list into consecutive chunks of size items; the last chunk holds what is left.
        /// For example 10 items split by 4 give chunks of 4, 4 and 2.
        /// </summary>
        public static List<List<T>> SplitList<T>(this List<T> list, int size)
        {
            var chunks = new List<List<T>>();
            for (int i = 0; i < list.Count; i += size)
                chunks.Add(list.GetRange(i, System.Math.Min(size, list.Count - i)));
            return chunks;
        }
    }
}
