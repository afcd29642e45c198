/*
 * Extension methods that read typed values (colors, fonts, any converter-backed type, strings)
 * from a string-keyed object dictionary, such as a theme section. Each one looks up the key and
 * returns the caller's default when the key is missing or the stored value cannot be turned into
 * the requested type. GetColor accepts either a stored Color or a string, and resolves the string
 * through several lookups in turn. The methods share no state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace ShogiExplorer.Controls
{
    public static class ThemeExtentions
    {

        /// <summary>
        /// Dictionary から Color の値を取得する
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="name">Dictionary のキー</param>
        /// <param name="def">値が取得できなかった場合に返却されます(既定値 : Color.Empty)</param>
        /// <param name="theme"></param>
        /// <returns></returns>
        public static Color GetColor(this Dictionary<string, object> dic, string name, Color def = default(Color), Theme theme = null)
        {
            object _value;
            if (dic.TryGetValue(name, out _value) == false)
                return def;
            // Color.Empty marks "not resolved yet". Any branch that leaves it empty, including a
            // stored Color.Empty, ends in returning def.
            Color color = Color.Empty;
            if (_value is string)
            {
                string v = _value as string;
                color = ThemeColorConverter.FromHtml(v);
                // Named colors are tried only when the HTML-style parse gives no color. For
                // example, "LightShade0" drops its five-letter prefix and looks up "Shade0" in the
                // Light table. A name with no Light or Dark prefix falls back to the theme's own
                // colors, but only when a theme is passed.
                if (color.IsEmpty)
                {
                    if (v.StartsWith("Light"))
                        color = ThemeColor.Light.GetColor(v.Substring(5));
                    else if (v.StartsWith("Dark"))
                        color = ThemeColor.Dark.GetColor(v.Substring(4));
                    else if (theme != null)
                        color = theme.Colors.GetColor(v);
                }
            }
            else if (_value is Color)
                color = (Color)_value;
            if (!color.IsEmpty)
                return color;
            return def;
        }

        /// <summary>
        /// Dictionary から Font の値を取得する
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="name">Dictionary のキー</param>
        /// <param name="def">値が取得できなかった場合に返却されます(既定値 : null)</param>
        /// <returns></returns>
        public static Font GetFont(this Dictionary<string, object> dic, string name, Font def = null)
        {
            object _value;
            if (dic.TryGetValue(name, out _value) == false)
                return def;
            Font font = null;
            // For a string value, the size and style come from def. For a ThemeFont, the name and
            // size come from the value and only the style comes from def. Any exception, including
            // one from a null def, is swallowed and def is returned.
            try
            {
                if (_value is string)
                {
                    font = new Font(_value.ToString(), def.Size, def.Style);
                }
                else if (_value is ThemeFont)
                {
                    var tmp = _value as ThemeFont;
                    font = new Font(tmp.Name, tmp.Size, def.Style);
                }
            }
            catch { }
            if (font == null)
                return def;
            return font;
        }

        /// <summary>
        /// Dictionary の値を取得する
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dic"></param>
        /// <param name="name">Dictionary のキー</param>
        /// <param name="def">値が取得できなかった場合に返却されます(既定値 : T の初期値)</param>
        /// <returns></returns>
        public static T GetValue<T>(this Dictionary<string, object> dic, string name, T def = default(T))
        {
            object _value;
            if (dic.TryGetValue(name, out _value) == false)
                return def;
            // A value that is already a T is returned as is. Only strings go through the type's
            // TypeConverter, and a failed conversion yields def. Any other stored type also yields
            // def.
            if (_value is T)
                return (T)_value;
            if (_value is string)
            {
                TypeConverter conv = TypeDescriptor.GetConverter(typeof(T));
                if (conv != null)
                {
                    T result;
                    try { result = (T)conv.ConvertFromString((string)_value); }
                    catch { result = def; }
                    return result;
                }
            }
            return def;
        }

        /// <summary>
        /// Dictionary から string の値を取得する(取得できなかった場合は string.Empty)
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="name">Dictionary のキー</param>
        /// <returns></returns>
        public static string GetString(this Dictionary<string, object> dic, string name)
        {
            object _value;
            if (dic.TryGetValue(name, out _value) == false)
                return string.Empty;
            // A non-string value is returned as its ToString text.
            return _value.ToString();
        }
    }
}
