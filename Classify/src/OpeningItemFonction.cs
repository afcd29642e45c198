/*
 * Repeats FunctionNo's names and numbers 0 to 10 explicitly, then Group, 矢倉右四間 and 対振飛車 continue
 * at 11, 12 and 13.
 */
namespace Classify
{
    public enum OpeningItemFonction
    {
        None = 0,
        Nakabisya = 1,
        Furibisya = 2,
        Hisya = 3,
        Ibisya = 4,
        TaiYagura = 5,
        YaguraNakabisya = 6,
        Aifuri = 7,
        Yagura = 8,
        Kaku = 9,
        Yokofu = 10,
        Group,
        矢倉右四間,
        対振飛車,
    }
}
