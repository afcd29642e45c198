/*
 * Gives callers position search by passing the USI text and a parameter object to
 * UsiPositionSearch and returning its int result.
 */
namespace Classify
{
    public class PositionSearch
    {
        public static int Search(string usi, PositionSearchParam param)
        {
            return UsiPositionSearch.Search(usi, param);
        }
    }

    // パラメータ
    public class PositionSearchParam
    {
        public string Sfen { get; set; } = string.Empty;
        public PositionSearchCond SearchCond { get; set; }
        public int MaxNum { get; set; } = int.MaxValue;

        public bool FlipVertical { get; set; }
        public bool FlipHolizontal { get; set; }
        public bool IgnoreTurn { get; set; }
    }
}
