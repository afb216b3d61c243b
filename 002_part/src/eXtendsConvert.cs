using System;
using UnityEngine;

public static class eXtendsConvert
{
    #region color
        /// <summary>
        /// Six hex digits, red, green and blue, each channel clamped to 0..1 and scaled to 0..255;
        /// alpha is left out. For example, Color.red gives "FF0000".
        /// </summary>
        public static string ToHEX(Color color)
        {
            return ToByte(color.r).ToString("X2") + ToByte(color.g).ToString("X2") + ToByte(color.b).ToString("X2");
        }

        private static int ToByte(float channel) { return Mathf.RoundToInt(Mathf.Clamp01(channel) * 255); }
    #endregion
}
