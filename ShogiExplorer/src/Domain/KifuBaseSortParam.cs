/*
 * Pairs a sort column with a sort direction for database listings. IsSort looks only at Type, so a
 * None type means unsorted whatever Order holds.
 */
namespace ShogiExplorer.Domain
{
    /// <summary>
    /// データベースの並び順の条件
    /// </summary>
    public struct KifuBaseSortParam
    {
        public KifuBaseSortParam(KifuBaseSortType type, KifuBaseSortOrder order)
        {
            Type = type;
            Order = order;
        }

        public KifuBaseSortType Type { get; set; }
        public KifuBaseSortOrder Order { get; set; }

        /// <summary>
        /// 並び順の指定があるか
        /// </summary>
        /// <returns></returns>
        public bool IsSort()
        {
            return Type != KifuBaseSortType.None;
        }
    }

}
