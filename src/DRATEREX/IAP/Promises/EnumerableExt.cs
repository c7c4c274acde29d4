/*
 * Provides small sequence helpers for promise code: an empty sequence, eager Each loops with or
 * without a zero-based index, and LazyEach.
 */
using System;
using System.Collections.Generic;

namespace DRATEREX.IAP.Promises
{
    public static class EnumerableExt
    {
        public static IEnumerable<T> Empty<T>() => new T[0];

        /// <summary>
        /// The action runs only as each item is pulled, so nothing happens until the result is
        /// enumerated, and enumerating it twice runs the action twice per item.
        /// </summary>
        public static IEnumerable<T> LazyEach<T>(this IEnumerable<T> source, Action<T> fn)
        {
            foreach (var item in source)
            {
                fn(item);
                yield return item;
            }
        }

        public static void Each<T>(this IEnumerable<T> source, Action<T> fn)
        {
            foreach (var item in source)
                fn(item);
        }

        public static void Each<T>(this IEnumerable<T> source, Action<T, int> fn)
        {
            var index = 0;

            foreach (var item in source)
            {
                fn(item, index);
                index++;
            }
        }
    }
}
