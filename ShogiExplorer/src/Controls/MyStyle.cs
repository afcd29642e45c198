namespace ShogiExplorer.Controls
{
    /// <summary>
    /// 表示スタイル. Light is 0, the default of every Style property.
    /// </summary>
    public enum MyStyle
    {
        Light = 0,
        Dark,
        Custom,
    }

    /// <summary>
    /// スタイルを適用できるコントロール
    /// </summary>
    public interface IMyStyle
    {
        MyStyle Style { get; set; }

        void ApplyStyle(MyStyle style, Theme theme);
    }
}
