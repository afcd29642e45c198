/*
 * Gathers the enums shared by the kifu collection code and its dialogs: collection state, sort key
 * and order, error numbers and search conditions. The search-condition enums give explicit values
 * because those numbers must equal the combo positions in the search dialog, or the values of
 * Classify.PositionSearchCondition, so their members may not be reordered or renumbered unless
 * those change too.
 */
namespace ShogiExplorer.Domain
{
    /// <summary>
    /// 棋譜の集まりの状態
    /// </summary>
    public enum KifuBaseState
    {
        NONE,
        IDLE,
        SELECT,
        ADD,
        REMOVE,
        EXPORT,
        FALSE,
    }

    /// <summary>
    /// ソートの種類（名前はSQLのカラム名）
    /// </summary>
    public enum KifuBaseSortType
    {
        /// <summary>
        /// None is 0, the enum default, so a sort type that was never set reads as None.
        /// </summary>
        None,
        No,
        Date,
        BlackName,
        WhiteName,
        Opening,
    }

    /// <summary>
    /// ソート順
    /// </summary>
    public enum KifuBaseSortOrder
    {
        Ascending,
        Descending,
    }

    /// <summary>
    /// エラー番号
    /// </summary>
    public enum ErrorNo
    {
        FileAdd,
        FileLoading,
        Processing,
        ErrorState,
        ErrorReadOnly,
        ErrorFileAdd0,
        ErrorSameFolder,
        ErrorFileFound,
        ErrorFolderFound,
        ErrorFavoriteAdd,
    }

    /// <summary>
    /// タグ検索の条件（検索ダイアログのコンボの順）
    /// </summary>
    public enum TagCondition
    {
        All = 0,
        Black = 1,
        White = 2,
        BlackPlayer = 3,
        WhitePlayer = 4,
    }

    /// <summary>
    /// 結果検索の条件（検索ダイアログのコンボの順）
    /// </summary>
    public enum ResultCondition
    {
        None = 0,
        BlackWin = 1,
        WhiteWin = 2,
        Draw = 3,
        BlackPlayer = 4,
        WhitePlayer = 5,
        BlackPlayerLoss = 6,
        WhitePlayerLoss = 7,
    }

    /// <summary>
    /// 局面検索の条件（Classify.PositionSearchCondと同じ値）
    /// </summary>
    public enum PositionSearchCondition
    {
        Normal = 0,
        Or = 1,
        Xor = 2,
    }
}
