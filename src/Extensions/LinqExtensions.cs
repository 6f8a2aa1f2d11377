/*
 * Adds a ForEach that runs an action on each item of any sequence, in order. It throws
 * ArgumentNullException for a null list or a null action before iterating.
 */
using System;
using System.Collections.Generic;

namespace Assets.BelnoFen.Scripts.Extensions
{
    public static class LinqExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> list, Action<T> action)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            foreach (var item in list)
            {
                action(item);
            }
        }
    }
}
