using System;
using ShogiExplorer.Controls;

namespace ShogiExplorer.Dialogs
{
    /// <summary>
    /// オプションダイアログでスタイルが変わった
    /// </summary>
    public class OptionStyleChangeeEventArgs : EventArgs
    {
        public OptionStyleChangeeEventArgs(MyStyle style)
        {
            Style = style;
        }

        public MyStyle Style { get; private set; }
    }

    /// <summary>
    /// オプションダイアログでテーマファイルが変わった
    /// </summary>
    public class OptionThemeChangeeEventArgs : EventArgs
    {
        public OptionThemeChangeeEventArgs(string filename)
        {
            Filename = filename;
        }

        public string Filename { get; private set; }
    }
}
