using System;
using System.Collections.Generic;
using System.Linq;

namespace System.Linq
{
    /// <summary>
    /// IEnumerable 扩展
    /// </summary>
    public static class EnumerableExternsion
    {
        /// <summary>
        /// 是否为 Null 或者集合不包含任何元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            // A null source counts as empty, so callers need no separate null check.
            return source == null || !source.Any();
        }

        /// <summary>
        /// 集合不为 Null 且 包含元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool IsValid<T>(this IEnumerable<T> source)
        {
            return source != null && source.Any();
        }

        /// <summary>
        /// 循环的轻便方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="action"></param>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            // Does nothing for a null or empty source or a null action. ToList reads the whole
            // source before the first action runs.
            if (source.IsEmpty() || action == null) return;
            source.ToList().ForEach(action);
        }

        /// <summary>
        /// 具有返回值的循环
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="source"></param>
        /// <param name="func"></param>
        /// <returns></returns>
        public static IEnumerable<TResult> ForEach<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> func)
        {
            // Returns null rather than an empty sequence for a null or empty source. Select is
            // deferred, so func runs only when the result is enumerated.
            return !source.IsEmpty() ? source.Select(func) : null;
        }

        /// <summary>
        /// 如果集合为null 或者集合中的第一个为 null ，返回 null
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static T FirstOrNull<T>(this IEnumerable<T> source) where T : class
        {
            // An empty sequence yields null. Otherwise this returns the first element, which may
            // itself be null.
            return source.DefaultIfEmpty(null).FirstOrDefault();
        }

        /// <summary>
        /// Follows LINQ Except: default equality, and duplicates in the result are dropped.
        /// </summary>
        public static IEnumerable<T> Except<T>(this IEnumerable<T> source, params T[] elements)
        {
            return source.Except(elements.AsEnumerable()); 
        }

        public static bool Contains<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> matchFun)
        {
            return source.Any(matchFun);
        }

    }
}
