/*
 * Declares board modes and delegates that map move data or a square number to a point.
 */
using ShogiBoard.Controls;
using System.Drawing;

namespace ShogiBoard.Controls
{
  public enum ShogiBoardMode
  {
    NORMAL,
    EDIT,
    Play
  }
  
  public delegate Point PiecePositionFromMoveData(PieceMoveData moveData);

  public delegate Point PositionFromSquqre(int square);

}
