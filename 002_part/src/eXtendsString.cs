using System;
using System.Text;
using UnityEngine;

public static class eXtendsString
{
    #region checks
        /// <summary>
        /// Null counts as empty, so it can be called on a string that was never set, either as
        /// eXtendsString.IsEmpty(value) or as value.IsEmpty().
        /// </summary>
        public static bool IsEmpty(this string value) { return string.IsNullOrEmpty(value); }
    #endregion
    #region replacement
        /// <summary>
        /// Replaces with a number's text, e.g. "@INDEX@".Replace("@INDEX@", 2) gives "2".
        /// </summary>
        public static string Replace(this string value, string oldValue, int newValue) { return value.Replace(oldValue, newValue.ToString()); }
    #endregion
    #region conversion
        /// <summary>
        /// Returns the text as it reads once encoded in UTF-8 and decoded again; null stays null.
        /// </summary>
        public static string ToUTF8(this string value)
        {
            if (value == null) return null;
            return Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(value));
        }
    #endregion
}
