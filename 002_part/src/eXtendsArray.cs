/*
 * Array helpers that mirror List operations. Each one copies the array passed by ref into a new
 * List using the ToList below, then applies the matching List method. The mutating helpers then
 * assign a fresh array back through the ref parameter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class eXtendsArray
{
    #region addition
        /// <summary>
        /// The result is always a new array written to _out. If _out is null, ToList returns null
        /// and the List call throws NullReferenceException. Example: _out {1,2} with item 3 becomes
        /// {1,2,3}.
        /// </summary>
        public static void Add  <T>  (this T[] value          , T item                       , ref T[] _out) { List<T> list = _out.ToList(); list.Add     (item          ); _out = list.ToArray(); }
        public static void AddRange<T>(this T[] value          , IEnumerable<T> collection    , ref T[] _out) { List<T> list = _out.ToList(); list.AddRange(collection    ); _out = list.ToArray(); }
        public static void Insert <T>(this T[] value, int index, T item                       , ref T[] _out) { List<T> list = _out.ToList(); list.Insert   (index, item   ); _out = list.ToArray(); }
        public static void InsertRange<T>(this T[] value, int index, IEnumerable<T> collection, ref T[] _out) { List<T> list = _out.ToList(); list.InsertRange(index, collection); _out = list.ToArray(); }
    #endregion
    #region removal
        public static void Clear  <T>(this T[] value                           , ref T[] _out) { List<T> list = _out.ToList(); list.Clear      (        ); _out = list.ToArray(); }
        /// <summary>
        /// Removes only the first equal element. _out is replaced with a new array even when
        /// nothing matched.
        /// </summary>
        public static void Remove <T>(this T[] value, T item                   , ref T[] _out) { List<T> list = _out.ToList(); list.Remove     (item    ); _out = list.ToArray(); }
        /// <summary>
        /// List.RemoveAt checks the index and throws ArgumentOutOfRangeException if it is outside 0
        /// to Length-1.
        /// </summary>
        public static void Remove <T>(this T[] value, int index                , ref T[] _out) { List<T> list = _out.ToList(); list.RemoveAt   (index   ); _out = list.ToArray(); }
        public static void RemoveRange<T>(this T[] value, int  index, int count, ref T[] _out) { List<T> list = _out.ToList(); list.RemoveRange(index, count); _out = list.ToArray(); }
    #endregion
    #region helpers
        /// <summary>
        /// These queries search _out and leave it unchanged. The list copy is used only for the
        /// lookup.
        /// </summary>
        public static bool Contains<T>(this T[] value, T item, ref T[] _out) { List<T> list = _out.ToList(); return list.Contains(item); }
        public static int IndexOf  <T>(this T[] value, T item, ref T[] _out) { List<T> list = _out.ToList(); return list.IndexOf  (item); }
        public static int LastIndexOf<T>(this T[] value, T item, ref T[] _out) { List<T> list = _out.ToList(); return list.LastIndexOf(item); }
    #endregion
    #region conversion
        /// <summary>
        /// Copies the array element by element into a new list. A null array returns null rather
        /// than an empty list.
        /// </summary>
        public static List<T> ToList<T>(this T[] array)
        {
            if (array == null) return null;
            List<T> list = new List<T>();
            foreach (T item in array) list.Add(item);
            return list;
        }
    #endregion
}
