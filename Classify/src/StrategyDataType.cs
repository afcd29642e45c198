using ProtoBuf;

namespace Classify
{
    /// <summary>
    /// 戦法データの形式
    /// </summary>
    [ProtoContract]
    enum StrategyDataType
    {
        /// <summary>
        /// USI
        /// </summary>
        [ProtoEnum(Name = "USI")]
        Usi = 1,

        /// <summary>
        /// SFEN
        /// </summary>
        [ProtoEnum(Name = "SFEN")]
        Sfen = 2,

        /// <summary>
        /// SUB
        /// </summary>
        [ProtoEnum(Name = "SUB")]
        Sub = 3,
    }
}
