/*
 * Enumerations for settings whose values double as menu Tag values: list sort, file view layout
 * and theme. KifuSort keeps both the sort field (0 to 5) and the sort direction (100, 101) in one
 * type, so one menu handler can read either from a Tag; the duplicate names map to the same
 * values.
 */
namespace ShogiExplorer.Setting
{
    /// <summary>
    /// 棋譜一覧のソートの設定（ソート項目とソート順を一つで持つ、値はメニューのTag）
    /// </summary>
    public enum KifuSort
    {
        None = 0,
        No = 1,
        Number = No,
        Date = 2,
        BlackName = 3,
        Blackname = BlackName,
        WhiteName = 4,
        Whitename = WhiteName,
        Opning = 5,
        AscendingOrder = 100,
        Ascending = AscendingOrder,
        DescendingOrder = 101,
        Descending = DescendingOrder,
    }

    /// <summary>
    /// ファイル一覧の表示様式（値はメニューのTag）
    /// </summary>
    public enum FileViewLayout
    {
        LargeIcon = 0,
        SmallIcon = 1,
        Details = 2,
    }

    /// <summary>
    /// テーマスタイル（MyStyleと同じ値）
    /// </summary>
    public enum ThemeStyle
    {
        Light = 0,
        Dark,
        Custom,
    }
}
