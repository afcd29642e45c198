/*
 * Packs a strategy group into one integer: the major group is shifted by 16, the middle group by
 * 12 and the small group by 8, so 矢倉 is 0x20000 + 0x1000 + 0x100 = 0x21100.
 */
namespace Classify
{
    enum StrategyGroupType
    {
        未設定 = 0,

        振り飛車 = (0x01 << 16),
        中飛車 = (振り飛車 + (0x01 << 12)),
        /// <summary>
        /// 73728 is 0x12000, which is 振り飛車 plus 2 &lt;&lt; 12; 三間飛車 77824 is 0x13000, which is 振り飛車
        /// plus 3 &lt;&lt; 12.
        /// </summary>
        四間飛車 = 73728,
        三間飛車 = 77824,
        向飛車 = (振り飛車 + (0x04 << 12)),

        居飛車 = (0x02 << 16),
        相居飛車 = (居飛車 + (0x01 << 12)),
        矢倉 = (居飛車 + (0x01 << 12)) + (0x01 << 8),
        相掛かり = (居飛車 + (0x01 << 12)) + (0x02 << 8),
        角換わり = (居飛車 + (0x01 << 12)) + (0x03 << 8),
        横歩取り = (居飛車 + (0x01 << 12)) + (0x04 << 8),
        一手損角換わり = (居飛車 + (0x01 << 12)) + (0x05 << 8),
        対振り飛車 = (居飛車 + (0x02 << 12)),
        舟囲い急戦 = (居飛車 + (0x02 << 12)) + (0x01 << 8),
        対ゴキ中 = (居飛車 + (0x02 << 12)) + (0x02 << 8),
        対振り飛車その他 = (居飛車 + (0x02 << 12)) + (0x03 << 8),
        居飛車その他 = (居飛車 + (0x03 << 12)),
        一間飛車 = (居飛車 + (0x03 << 12)) + (0x01 << 8),
        袖飛車 = (居飛車 + (0x03 << 12)) + (0x02 << 8),
        右四間飛車 = (居飛車 + (0x03 << 12)) + (0x03 << 8),
        右玉 = (居飛車 + (0x03 << 12)) + (0x04 << 8),
        筋違角 = (居飛車 + (0x03 << 12)) + (0x05 << 8),

        その他 = (0x04 << 16),
        陽動振飛車 = その他 + 0x100,
        嬉野流 = その他 + 0x200,
        かまいたち戦法 = その他 + 0x300,
        パックマン = その他 + 0x300,
        ひねり飛車 = その他 + 0x400,
        風車 = その他 + 0x500,
        鬼殺し = その他 + 0x600,

        /// <summary>
        /// Masking 矢倉 0x21100 with MiddleGroupMask 0xFF000 gives 0x21000, equal to 相居飛車;
        /// SmallGroupMask 0xFFF00 keeps all of 0x21100.
        /// </summary>
        MiddleGroupMask = 0xff << 12,
        SmallGroupMask = 0xfff << 8
    }
}
