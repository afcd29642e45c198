/*
 * Per-window sort settings, copied from the application settings when the window's settings object
 * is created, so later changes stay with that window.
 */
namespace ShogiExplorer.Setting
{
    /// <summary>
    /// 棋譜一覧ウィンドウごとの設定（ソート）
    /// </summary>
    public class ListFormSettings
    {
        public KifuSort KifuSort { get; set; } = Settings.AppSettings.KifuSort;
        public KifuSort KifuSortOrder { get; set; } = Settings.AppSettings.KifuSortOrder;
    }
}
