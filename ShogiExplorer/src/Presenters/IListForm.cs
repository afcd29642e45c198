/*
 * Declares the view-side callbacks a presenter uses to update the kifu list screen and, through
 * IMainForm, the main screen: list refreshes, data, notation and play-state changes, errors, and
 * the start, progress and end of background work. ISearchDialog declares no members, and
 * IDataAccessPresenter supplies the player and tag lists for the search dialog.
 */
using ShogiLib;

namespace ShogiExplorer.Presenters
{
    /// <summary>
    /// 棋譜一覧画面
    /// </summary>
    public interface IListForm
    {
        void UpdateKifuList(int progress);
        void NotifyChangeData();
        void NotifyUpdateNotation(NotationEventId id);
        void NotifyPlayStateChanged();
        void NotifyError(object sender, ErrorMessageEventArgs e);
        void NotifyProcessingStart(MainFormProcessingType type);
        void NotifyProcessing(int progress, int numerator, int total);
        void NotifyProcessingEnd(MainFormProcessingType type, int processedCount, int total);
    }

    /// <summary>
    /// メイン画面
    /// </summary>
    public interface IMainForm : IListForm
    {
        void NotifyChangeCurrent();
        void NotifyChangeCurrentFile();
        void UpdateFileInfo();
    }

    /// <summary>
    /// 検索ダイアログ
    /// </summary>
    public interface ISearchDialog
    {
    }

    /// <summary>
    /// 検索ダイアログに対局者、タグの一覧を渡すプレゼンター
    /// </summary>
    public interface IDataAccessPresenter
    {
        System.Collections.Generic.IEnumerable<Domain.IPlayerData> GetPlayers();
        System.Collections.Generic.IEnumerable<Domain.ITagData> GetTags();
    }

    /// <summary>
    /// バックグラウンド処理の種類（ProcessedDialog.DialogTypeと同じ値）
    /// </summary>
    public enum MainFormProcessingType
    {
        Add,
        Remove,
        Export,
        /// <summary>
        /// Import has the same value as Add, 0, so the two cannot be told apart at run time and a
        /// switch can label only one of them.
        /// </summary>
        Import = Add,
    }
}
