/*
 * Builds Unity Colors from 0–255 components, from a packed RRGGBBAA integer, or from a hex string.
 * Every path ends in GetColorFromRGBA's division by 255.
 */
using UnityEngine;

namespace Fancy {
    public static class ColorTools {
        /// 根据 uint 类型的 RGBA 分量得到对应的颜色
        public static Color GetColorFromRGBA(uint r, uint g, uint b, uint a) {
            // No clamping: 255 maps to 1.0, 128 to about 0.502, and values above 255 give channels
            // above 1.
            return new Color(r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);
        }

        /// 根据 uint 类型的 RGB 分量得到对应的 不透明 颜色
        public static Color GetColorFromRGB(uint r, uint g, uint b) {
            return new Color(r / 255.0f, g / 255.0f, b / 255.0f, 1.0f);
        }

        /// 根据 uint 类型的 Hex 值得到对应的颜色
        public static Color GetColorFromHex(uint hexValue) {
            // Red sits in the top byte and alpha in the lowest: 0xFF8000FF gives r 255, g 128, b
            // 0, a 255.
            uint r = (hexValue >> 24) & 0xFF;
            uint g = (hexValue >> 16) & 0xFF;
            uint b = (hexValue >>  8) & 0xFF;
            uint a = (hexValue >>  0) & 0xFF;
            return GetColorFromRGBA(r, g, b, a);
        }

        /// 根据 string 类型的 Hex 值得到对应的颜色
        public static Color GetColorFromHex(this string hexString) {
            // 移除开头的 # 符号
            if (hexString.StartsWith("#", System.StringComparison.Ordinal)) {
                hexString = hexString.Substring(1);
            }

            // The three-digit form doubles each digit and adds opaque alpha, so #f80 becomes
            // FF8800FF.
            if (hexString.Length == 3) {
                string r = hexString.Substring(0,1).ToUpper();
                string g = hexString.Substring(1,1).ToUpper();
                string b = hexString.Substring(2,1).ToUpper();
                hexString = string.Format("{0}{1}{2}{3}{4}{5}FF", r, r, g, g, b, b);
            }
            else if (hexString.Length == 6) {
                hexString = hexString.ToUpper() + "FF";
            }
            else if (hexString.Length != 8) {
                // Any length other than 3, 6 or 8, counted after the # is removed, yields white
                // instead of an error.
                return Color.white;
            }
            // Non-hex characters make UInt32.Parse throw a FormatException; HexNumber accepts
            // either letter case.
            return GetColorFromHex(System.UInt32.Parse(hexString, System.Globalization.NumberStyles.HexNumber));
        }
    }
}
