namespace ShogiBoard.Controls
{
  /// <summary>
  /// 駒ののアニメーションスピード
  /// </summary>
  public enum AnimeSpeed
  {
    /// <summary>
    /// Off is the zero value, so an unset speed means no animation.
    /// </summary>
    Off,
    Normal,
    Slow,
    Fast,
  }

  /// <summary>
  /// コントロールパネルに渡すコマンド
  /// </summary>
  public enum ControlPanelCommand
  {
    /// <summary>
    /// 初手に進む
    /// </summary>
    First,
    /// <summary>
    /// 巻き戻し
    /// </summary>
    Rewind,
    /// <summary>
    /// 前の盤面に戻る
    /// </summary>
    Prev,
    /// <summary>
    /// 次の盤面に進む
    /// </summary>
    Next,
    /// <summary>
    /// 早送り
    /// </summary>
    Forward,
    /// <summary>
    /// 最終盤面に移動
    /// </summary>
    Last,
    /// <summary>
    /// 現在位置から再生を開始する
    /// </summary>
    Reverse,
    /// <summary>
    /// 再生 or 停止
    /// </summary>
    Play,
  }

  /// <summary>
  /// 再生状態
  /// </summary>
  public enum PieceMoveStae
  {
    /// <summary>
    /// Stop is the zero value, so a fresh state is stopped.
    /// </summary>
    Stop,
    Play,
  }

  /// <summary>
  /// 棋譜データの移動方向
  /// </summary>
  public enum MoveDataDir
  {
    Next,
    Prev,
    Other,
  }
}
