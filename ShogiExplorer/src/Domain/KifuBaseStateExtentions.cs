/*
 * Treats every KifuBaseState other than IDLE and FALSE as busy. A state added to the enum
 * therefore counts as processing unless it is listed here.
 */
namespace ShogiExplorer.Domain
{
    public static class KifuBaseStateExtentions
    {
        /// <summary>
        /// ディレクトリの状態を判断する
        /// </summary>
        /// <param name="state">KifuBaseState</param>
        /// <returns>処理中の場合<see langword="true"/></returns>
        public static bool IsProcessing(this KifuBaseState state)
        {
            return state != KifuBaseState.IDLE && state != KifuBaseState.FALSE;
        }
    }
}
