using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// テーマ. A theme XML holds one element per section under its root; each child of a section
    /// is a key whose text is the value (a colour as #RRGGBB, a colour name such as LightShade0,
    /// or a font name, with an optional Size attribute):
    /// <code>
    /// &lt;Theme&gt;
    ///   &lt;Colors&gt;&lt;BackColor&gt;#202020&lt;/BackColor&gt;&lt;/Colors&gt;
    ///   &lt;ListView&gt;&lt;ForeColor&gt;#F0F0F0&lt;/ForeColor&gt;&lt;Font Size="10"&gt;Meiryo UI&lt;/Font&gt;&lt;/ListView&gt;
    /// &lt;/Theme&gt;
    /// </code>
    /// </summary>
    public class Theme : IDisposable
    {
        private readonly Dictionary<string, Dictionary<string, object>> sections = new Dictionary<string, Dictionary<string, object>>();

        public Theme()
        {
            Colors = new ThemeColorTable(ThemeColor.Light);
        }

        /// <summary>
        /// Colour table of the theme, used for the Custom style and for colour names in sections.
        /// </summary>
        public ThemeColorTable Colors { get; private set; }

        public Dictionary<string, object> ListView => Section("ListView");
        public Dictionary<string, object> FileView => Section("FileView");
        public Dictionary<string, object> KifuListView => Section("KifuListView");
        public Dictionary<string, object> TreeView => Section("TreeView");
        public Dictionary<string, object> StatusBar => Section("StatusBar");
        public Dictionary<string, object> Dialog => Section("Dialog");

        /// <summary>
        /// 名前のセクション(無いときは空)
        /// </summary>
        public Dictionary<string, object> Section(string name)
        {
            Dictionary<string, object> dic;
            if (!sections.TryGetValue(name, out dic))
            {
                dic = new Dictionary<string, object>();
                sections.Add(name, dic);
            }
            return dic;
        }

        /// <summary>
        /// テーマファイルを読み込む. The earlier content is dropped first; a file that cannot be
        /// read throws and leaves the theme empty.
        /// </summary>
        public void Load(string file)
        {
            sections.Clear();
            Colors = new ThemeColorTable(ThemeColor.Light);
            if (string.IsNullOrEmpty(file))
            {
                return;
            }
            XElement root = XDocument.Load(file).Root;
            foreach (XElement section in root.Elements())
            {
                var dic = Section(section.Name.LocalName);
                foreach (XElement item in section.Elements())
                {
                    XAttribute size = item.Attribute("Size");
                    if (size != null)
                    {
                        dic[item.Name.LocalName] = new ThemeFont { Name = item.Value.Trim(), Size = float.Parse(size.Value, CultureInfo.InvariantCulture) };
                    }
                    else
                    {
                        dic[item.Name.LocalName] = item.Value.Trim();
                    }
                }
            }
            // The Colors section fills the theme's colour table; names it lacks keep the light colours.
            foreach (var pair in Section("Colors"))
            {
                Colors.SetColor(pair.Key, Section("Colors").GetColor(pair.Key, Color.Empty, this));
            }
        }

        public void Dispose()
        {
            sections.Clear();
        }
    }

    /// <summary>
    /// スタイルごとの色
    /// </summary>
    public static class ThemeColor
    {
        public static readonly Color LightControlForeColor = SystemColors.ControlText;
        public static readonly Color LightColumnHeaderColor = Color.FromArgb(247, 249, 254);
        public static readonly Color LightColumnHeaderBorder = Color.FromArgb(213, 213, 213);
        public static readonly Color DarkColumnHeaderColor = Color.FromArgb(51, 51, 55);
        public static readonly Color DarkColumnHeaderBorder = Color.FromArgb(85, 85, 85);
        public static readonly Color LightMenuHilight = Color.FromArgb(199, 228, 255);
        public static readonly Color DarkMenuHilight = Color.FromArgb(62, 86, 120);
        public static readonly Color LightMouseOverColor = Color.FromArgb(229, 243, 255);
        public static readonly Color DarkMouseOverColor = Color.FromArgb(69, 69, 74);
        public static readonly Color LightShade0 = Color.FromArgb(65, 177, 225);

        public static readonly ThemeColorTable Light = new ThemeColorTable
        {
            ForeColor = Color.Black,
            ControlForeColor = LightControlForeColor,
            BackColor = SystemColors.Window,
            Shade0 = LightShade0,
            Shade2 = Color.FromArgb(133, 162, 220),
            Shade4 = Color.FromArgb(38, 77, 155),
        };

        public static readonly ThemeColorTable Dark = new ThemeColorTable
        {
            ForeColor = Color.FromArgb(241, 241, 241),
            ControlForeColor = Color.FromArgb(241, 241, 241),
            BackColor = Color.FromArgb(37, 37, 38),
            Shade0 = Color.FromArgb(0, 122, 204),
            Shade2 = Color.FromArgb(63, 63, 70),
            Shade4 = Color.FromArgb(0, 90, 158),
        };

        /// <summary>
        /// Dark gives the dark table, Custom with a theme gives the theme's table, anything else
        /// the light table.
        /// </summary>
        public static ThemeColorTable GetColorTable(Theme theme, MyStyle style)
        {
            if (style == MyStyle.Dark)
            {
                return Dark;
            }
            if (style == MyStyle.Custom && theme != null)
            {
                return theme.Colors;
            }
            return Light;
        }
    }

    /// <summary>
    /// 色テーブル
    /// </summary>
    public class ThemeColorTable
    {
        public ThemeColorTable()
        {
        }

        public ThemeColorTable(ThemeColorTable source)
        {
            foreach (PropertyInfo p in typeof(ThemeColorTable).GetProperties())
            {
                p.SetValue(this, p.GetValue(source));
            }
        }

        public Color ForeColor { get; set; }
        public Color ControlForeColor { get; set; }
        public Color BackColor { get; set; }
        public Color Shade0 { get; set; }
        public Color Shade2 { get; set; }
        public Color Shade4 { get; set; }

        /// <summary>
        /// 名前の色(無い名前は Color.Empty)
        /// </summary>
        public Color GetColor(string name)
        {
            PropertyInfo p = typeof(ThemeColorTable).GetProperty(name ?? string.Empty);
            return p != null ? (Color)p.GetValue(this) : Color.Empty;
        }

        internal void SetColor(string name, Color color)
        {
            PropertyInfo p = typeof(ThemeColorTable).GetProperty(name);
            if (p != null && !color.IsEmpty)
            {
                p.SetValue(this, color);
            }
        }
    }

    /// <summary>
    /// テーマのフォント
    /// </summary>
    public class ThemeFont
    {
        public ThemeFont()
        {
        }

        public ThemeFont(Font font)
        {
            Name = font.Name;
            Size = font.Size;
            Style = font.Style;
        }

        public string Name { get; set; }
        public float Size { get; set; }
        public FontStyle Style { get; set; }

        public Font CreateFont()
        {
            return new Font(Name, Size, Style);
        }
    }

    /// <summary>
    /// 色の文字列変換
    /// </summary>
    public static class ThemeColorConverter
    {
        /// <summary>
        /// "#RRGGBB", "#AARRGGBB" or a known colour name; anything else gives Color.Empty.
        /// </summary>
        public static Color FromHtml(string html)
        {
            try
            {
                return ColorTranslator.FromHtml(html);
            }
            catch
            {
                return Color.Empty;
            }
        }
    }
}
