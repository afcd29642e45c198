namespace Classify
{
    /// <summary>
    /// 棋譜情報を１つの整数値で表現するときのフラグ
    /// </summary>
    public enum MoveFlag
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 移動
        /// </summary>
        Move = 1 << 4,

        /// <summary>
        /// 駒打ち
        /// </summary>
        Drop,

        /// <summary>
        /// パス
        /// </summary>
        Pass,

        /// <summary>
        /// 成りフラグ
        /// </summary>
        PromotionFlag = 1 << 2,

        /// <summary>
        /// 成り
        /// </summary>
        Promotion = Move | PromotionFlag,

        /// <summary>
        /// 終局手
        /// </summary>
        ResultFlag = 32,

        /// <summary>
        /// 投了
        /// </summary>
        Resign = ResultFlag,

        /// <summary>
        /// 中断
        /// </summary>
        Stop = ResultFlag + 1,

        /// <summary>
        /// 千日手
        /// </summary>
        Repetition,

        /// <summary>
        /// 引き分け
        /// </summary>
        Draw,

        /// <summary>
        /// 時間切れ
        /// </summary>
        Timeout = ResultFlag + 4,

        /// <summary>
        /// 詰み
        /// </summary>
        Mate,

        /// <summary>
        /// 不詰
        /// </summary>
        NoMate,

        /// <summary>
        /// 反則
        /// </summary>
        WinFoul,

        /// <summary>
        /// 入玉勝ち
        /// </summary>
        WinNyugyoku,

        /// <summary>
        /// 優等局
        /// </summary>
        RepeSup,

        /// <summary>
        /// 劣等局
        /// </summary>
        RepeInf,
    };
}
