namespace ShogiExplorer.Controls
{
    /// <summary>
    /// 棋譜一覧(行は KifuListViewAdapter の KifuInfoControl)
    /// </summary>
    public class KifuListView : CustomListView
    {
    }
}
