namespace ShogiBoard.Controls
{
  /// <summary>
  /// 将棋盤オペレーションモード
  /// </summary>
  public enum OperationMode
  {
    /// <summary>
    /// マウスクリックで操作する
    /// </summary>
    Normal,
    /// <summary>
    /// ドラッグ&ドロップで操作する
    /// </summary>
    DragAndDrop,
    /// <summary>
    /// タッチイベントに対応する
    /// </summary>
    Touch,
  }
}
