/*
 * Turns sort settings stored as Setting.KifuSort values into a KifuBaseSortParam. The column comes
 * from a fixed lookup table and the direction from a single comparison.
 */
using System.Collections.Generic;

namespace ShogiExplorer.Domain
{
    public static class KifuSortParamExtentions
    {
        private static Dictionary<Setting.KifuSort, KifuBaseSortType> typeConv = new Dictionary<Setting.KifuSort, KifuBaseSortType>()
        {
            { Setting.KifuSort.None, KifuBaseSortType.None },
            { Setting.KifuSort.No, KifuBaseSortType.No },
            { Setting.KifuSort.Date, KifuBaseSortType.Date },
            { Setting.KifuSort.Opning, KifuBaseSortType.Opening },
            { Setting.KifuSort.BlackName, KifuBaseSortType.BlackName },
            { Setting.KifuSort.WhiteName , KifuBaseSortType.WhiteName },
        };
        public static KifuBaseSortParam CreateSortParam(Setting.KifuSort type, Setting.KifuSort order)
        {
            var param = new KifuBaseSortParam();
            // A type with no table entry, such as AscendingOrder, throws KeyNotFoundException. For
            // the order, only AscendingOrder gives ascending, and every other value, None
            // included, gives descending.
            param.Type = typeConv[type];
            param.Order = (order == Setting.KifuSort.AscendingOrder) ? KifuBaseSortOrder.Ascending : KifuBaseSortOrder.Descending;
            return param;
        }
    }
}
