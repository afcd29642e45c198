/*
 * Command numbers shared by menus and buttons. Values follow declaration order, starting with Exit
 * at 0, so inserting a member renumbers every later one, including any stored Tag.
 */
namespace ShogiExplorer
{
    /// <summary>
    /// コマンド番号(メニュー項目とボタンの Tag)
    /// </summary>
    public enum CmdNo
    {
        Exit,
        Explorer,
        Explorer2,
        DatabaseNew,
        DatabaseOpen,
        DatabaseOpen2,
        DatabaseProperty,
        CmdRefresh,
        FavoritAdd,
        FavoritDelete,
        FavoritDelete2,
        KifuRemove,
        KifuExport,
        KifuOpen,
        KifuCopy,
        Stats,
        Search,
        KifCopy,
        Ki2Copy,
        UsiCopy,
        BodCopy,
        SfenCopy,
    }
}
