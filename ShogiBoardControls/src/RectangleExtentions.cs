/*
 * Geometry helper for the centre point of a rectangle, using integer division; for example, a
 * rectangle at X 10 that is 5 wide has its centre at X 12.
 */
using System.Drawing;

namespace ShogiBoard.Controls
{
    public static class RectangleExtentions
    {
        /// <summary>
        /// 矩形の中央の座標
        /// </summary>
        public static Point Center(this Rectangle rect)
        {
            return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }
    }
}
