namespace Classify
{
    public enum OpeningItemUsiType
    {
        None = 0,

        /// <summary>
        /// SFEN指定
        /// </summary>
        Sfen = 1,

        /// <summary>
        /// SUB指定
        /// </summary>
        Sub = 2,

        /// <summary>
        /// 此処から項目
        /// </summary>
        Move = 4,

        /// <summary>
        /// Sfen and Sub are bit flags that can be combined with Move.
        /// </summary>
        Sfen_Move = Sfen + Move,

        Sub_Move = Sub + Move,

        USI = 8,
    }
}
