/*
 * Protobuf-net contract enum of eleven numbered values, None zero through Yokofu ten.
 */
using ProtoBuf;

namespace Classify
{
    [ProtoContract]
    enum FunctionNo
    {
        None=0,
        Nakabisya,
        Furibisya,
        Hisya,
        Ibisya,
        TaiYagura,
        YaguraNakabisya,
        Aifuri,
        Yagura,
        Kaku,
        Yokofu,
    }
}
