/*
 * Side selector with fixed numbers: Both 0, Black 1, White 2.
 */
namespace Classify
{
    public enum CastleDataTurn
    {
        Both = 0,
        Black = 1,
        White = 2,
    }
}
