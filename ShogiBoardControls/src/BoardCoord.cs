/*
 * Holds the fixed pixel layout of a 766x656 board image: left and right piece stands, the board
 * background with its 9x9 grid, the piece box and turn markers. It converts both ways between
 * board squares and pixels, and between hand-piece slots and pixels. Every conversion checks
 * Reverse, so flipping one flag rotates the board by 180 degrees and swaps which stand holds which
 * side. GetStandPos and the two stand hit tests walk the same slot order, so a piece is hit-tested
 * at the spot where it is placed.
 */
using ShogiLib;
using System;
using System.Drawing;

namespace ShogiBoard.Controls
{
	public class BoardCoord
	{
		#region フィールド
		private bool reverse;
		/// <summary>
		/// The right stand starts at x 688 (766 - 78), so the two stands sit flush with the image
		/// edges on either side of bgRect (x 83 to 683).
		/// </summary>
		private Rectangle pieceStandLeftRect = new Rectangle(0, 0, 78, 476);
		private Rectangle pieceStandRightRect = new Rectangle(688, 180, 78, 476);
		private Rectangle bgRect = new Rectangle(83, 0, 600, 656);
		/// <summary>
		/// Set in the constructor to the 9x9 grid area: (104, 22) with size 558x612.
		/// </summary>
		private Rectangle innerRect;
		private Rectangle pieceBox = new Rectangle(0, 476, 78, 180);
		/// <summary>
		/// The bottom 10 pixels of the left stand (466 + 10 = 476), while turnRight covers the top
		/// 10 pixels of the right stand.
		/// </summary>
		private Rectangle turnLeft = new Rectangle(0, 466, 78, 10);
		private Rectangle turnRight = new Rectangle(688, 180, 78, 10);

		private readonly Size boardSize = new Size(766, 656);
		private readonly Size boardMinSize = new Size(192, 164);
		private int gridOfsX = 21;
		private int gridOfsY = 22;
		private Size squareSize = new Size(62, 68);
		private Size pieceBoxSquareSize = new Size(38, 41);
		private Point numberOfs = new Point(50, 17);
		#endregion

		/// <summary>
		/// 将棋盤を180度回転させるかどうか
		/// </summary>
		public bool Reverse
		{
			get { return reverse; }
			set { reverse = value; }
		}

		public Rectangle PieceStandLeft
		{
			get
			{
				return pieceStandLeftRect;
			}
		}

		public Rectangle PieceStandRight
		{
			get
			{
				return pieceStandRightRect;
			}
		}
		public Rectangle TrunLeft
		{
			get
			{
				return turnLeft;
			}
		}

		public Rectangle TrunRight
		{
			get
			{
				return turnRight;
			}
		}

		public Rectangle ShogiBoard
		{
			get
			{
				return bgRect;
			}
		}

		public Size Board
		{
			get
			{
				return boardSize;
			}
		}

		public Size BoardMin
		{
			get
			{
				return boardMinSize;
			}
		}

		public Size SquareSize
		{
			get
			{
				return squareSize;
			}
		}

		public Rectangle InnerRect
		{
			get
			{
				return innerRect;
			}
		}

		public int SelectOfsX
		{
			get
			{
				// One eighth of a square: 62 / 8 = 7.
				return squareSize.Width / 8;
			}
		}

		public int SelectOfsY
		{
			get
			{
				return squareSize.Height / 8;
			}
		}

		public Rectangle PieceBox
		{
			get
			{
				return pieceBox;
			}
		}

		public Size PieceBoxSquareSize
		{
			get
			{
				return pieceBoxSquareSize;
			}
		}

		public Point NumberOfs
		{
			get
			{
				return numberOfs;
			}
		}

		public BoardCoord()
		{
			innerRect = new Rectangle(bgRect.X + gridOfsX, bgRect.Y + gridOfsY,
				squareSize.Width * 9, squareSize.Height * 9);
		}
		public void Resize()
		{

		}

		/// <summary>
		/// Top-left pixel of a square. With file 0 and rank 0 it gives (104, 22); when reversed the
		/// same square maps to file 8 and rank 8, which gives (600, 566).
		/// </summary>
		public Point GetSquarePosition(int square)
		{
			int ofsx = bgRect.X + gridOfsX;
			int ofsy = bgRect.Y + gridOfsY;
			int rank = Square.RankOf(square);
			int file = Square.FileOf(square);
			if(reverse)
			{
				rank = ReverseRank(rank);
				file = ReverseFile(file);
			}

			int posx = ofsx + file * squareSize.Width;
			int posy = ofsy + rank * squareSize.Height;

			return new Point(posx, posy);
		}

		/// <summary>
		/// Same arithmetic as GetSquarePosition, widened to a full 62x68 cell.
		/// </summary>
		public Rectangle GetSquqreRect(int square)
		{
			int ofsx = bgRect.X + gridOfsX;
			int ofsy = bgRect.Y + gridOfsY;
			int rank = Square.RankOf(square);
			int file = Square.FileOf(square);
			if (reverse)
			{
				rank = ReverseRank(rank);
				file = ReverseFile(file);
			}

			int posx = ofsx + file * squareSize.Width;
			int posy = ofsy + rank * squareSize.Height;

			return new Rectangle(posx, posy, squareSize.Width, squareSize.Height);
		}

		private int ReverseRank(int rank)
		{
			// Mirrors an index across the 9 rows or columns: 0 becomes 8, 4 stays 4.
			return 9 - rank - 1;
		}
		private int ReverseFile(int file)
		{
			return 9 - file - 1;
		}

		/// <summary>
		/// Inverse of GetSquqreRect. For (200, 100) the file is (200 - 104) / 62 = 1 and the rank
		/// is (100 - 22) / 68 = 1. Rectangle.Contains excludes the right and bottom edges, so a
		/// pixel exactly on the far edge returns NSQUARE.
		/// </summary>
		public int GetBoardPos(int x, int y)
		{
			if (!InnerRect.Contains(x, y))
			{
				// NSQUARE means "no square".
				return Square.NSQUARE;
			}

			var file = (x - InnerRect.X) / SquareSize.Width;
			var rank = (y - InnerRect.Y) / SquareSize.Height;

			if (rank < 0 || rank >= 9)
			{
				return Square.NSQUARE;
			}
			if (file < 0 || file >= 9)
			{
				return Square.NSQUARE;
			}
			if (reverse)
			{
				file = ReverseFile(file);
				rank = ReverseRank(rank);
			}

			return Square.Make(file, rank);

		}

		public Point GetStandPos(Piece piece)
		{
			int posx, posy;

			// The right stand holds Black's hand normally and White's when reversed.
			if(reverse == (piece.ColorOf() == PlayerColor.White))
			{
				posy = pieceStandRightRect.Y;
				posx = pieceStandRightRect.X;
				int w = squareSize.Width;
				int h = squareSize.Height;
				// The right stand lists pieces from this type downward (--pt) from the top, while
				// the left stand lists them upward (++pt) from its pawn type.
				Piece pt = reverse ? Piece.WHI : Piece.BHI;
				// 7種類まで一列に並ぶため
				const int MaxPieceTypeCount = 7;
				// A piece that is not among the seven visited types leaves the loop after seven
				// steps, one slot below the last one, at stand Y + 476.
				for(int i = 0; i < MaxPieceTypeCount; i++)
				{
					if(piece == pt)
					{
						break;
					}
					posx += w;
					// A 78-wide stand cannot fit two 62-wide slots (62+62 >= 78). So every step
					// wraps, giving one column of up to 7 slots: 7*68 = 476 high. Both stands
					// fill downward from their top, as DrawPieceStandRight/Left draw them.
					if(posx + squareSize.Width >= pieceStandRightRect.Right)
					{
						posx = pieceStandRightRect.X;
						posy += h;
					}
					--pt;
				}
			}
			else
			{
				posx = pieceStandLeftRect.X;
				posy = pieceStandLeftRect.Y;
				int w = squareSize.Width;
				int h = squareSize.Height;
				Piece pt = reverse ? Piece.BFU : Piece.WFU;
				const int MaxPieceTypeCount = 7;
				for (int i = 0; i < MaxPieceTypeCount; i++)
				{
					if (pt == piece)
					{
						break;
					}
					posx += w;
					// Same wrap test as the right stand: X + Width equals Right, so every step
					// starts a new row.
					if (posx + squareSize.Width >= pieceStandLeftRect.X + pieceStandLeftRect.Width)
					{
						posx = pieceStandLeftRect.X;
						posy += h;
					}
					++pt;
				}
			}

			return new Point(posx, posy);
		}

		/// <summary>
		/// マウス座標から持ち駒右の駒を取得するメソッド
		/// </summary>
		/// <param name="mouse_x">マウスの x 位置</param>
		/// <param name="mouse_y">マウスの y位置</param>
		/// <returns></returns>
		public PieceType GetPieceFromPieceStandRight(int mouse_x, int mouse_y)
		{
			if (!pieceStandRightRect.Contains(mouse_x, mouse_y))
			{
				return PieceType.PieceTypeBorder;
			}

			Rectangle rect = new Rectangle(
				 pieceStandRightRect.X, pieceStandRightRect.Y,
				 squareSize.Width, squareSize.Height);

			PieceType piece = PieceType.KNG - 1;
			const int MaxPieceTypeCount = 7;
			for (int i = 0; i < MaxPieceTypeCount; i++)
			{
				if (rect.Contains(mouse_x, mouse_y))
				{
					return piece;
				}
				rect.X += squareSize.Width;
				if (rect.X + squareSize.Width >= pieceStandRightRect.Right)
				{
					rect.X = pieceStandRightRect.X;	// 折り返し
					rect.Y += squareSize.Height;
				}
				--piece;
			}

			return PieceType.PieceTypeBorder;
		}

		/// <summary>
		/// マウス座標から持ち駒左の駒を取得するメソッド
		/// </summary>
		/// <param name="mouse_x">マウスの x 位置</param>
		/// <param name="mouse_y">マウスの y位置</param>
		/// <returns></returns>
		public PieceType GetPieceFromPieceStandLeft(int mouse_x, int mouse_y)
		{
			if (!pieceStandLeftRect.Contains(mouse_x, mouse_y))
			{
				return PieceType.PieceTypeBorder;
			}

			Rectangle rect = new Rectangle(
				 pieceStandLeftRect.X, pieceStandLeftRect.Y,
				 squareSize.Width, squareSize.Height);

			PieceType piece = PieceType.FU;
			const int MaxPieceTypeCount = 7;
			for (int i = 0; i < MaxPieceTypeCount; i++)
			{
				if (rect.Contains(mouse_x, mouse_y))
				{
					return piece;
				}
				rect.X += squareSize.Width;
				if (rect.X + squareSize.Width >= pieceStandLeftRect.Right)
				{
					rect.X = pieceStandLeftRect.X;	// 折り返し
					rect.Y += squareSize.Height;
				}
				++piece;
			}

			return PieceType.PieceTypeBorder;
		}

		// ピースボックスから駒を取得
		public PieceType GetPieceFromPieceBox(int mouse_x, int mouse_y)
		{
			if (!pieceBox.Contains(mouse_x, mouse_y))
			{
				return PieceType.PieceTypeBorder;
			}

			// 絶対座標から相対座標に変換する
			int relate = (mouse_y - pieceBox.Y) / (pieceBoxSquareSize.Height) * 2;
			relate += (mouse_x - pieceBox.X) / pieceBoxSquareSize.Width;

			// 番号は下に行くほど小さくなる
			relate = (int)PieceType.KNG - relate;
			// Slots past the FU position hold no type and read as PieceTypeBorder.
			if (relate < (int)PieceType.FU)
			{
				return PieceType.PieceTypeBorder;
			}

			return (PieceType)relate;
		}

		public Rectangle GetPieceBoxRect(PieceType pt)
		{
			int posx = pieceBox.Left;
			int posy = pieceBox.Top;
			// count is the slot number counted back from KNG. For count 3 the rect starts at (19,
			// 476 + 61); for count 2 it starts at (0, 476 + 41).
			int count = (int)(PieceType.KNG - pt);

			posy += (pieceBoxSquareSize.Height * count) / 2;
			if ((count & 1) == 1)
			{
				posx += pieceBoxSquareSize.Width / 2;
			}

			return new Rectangle(posx, posy, pieceBoxSquareSize.Width, pieceBoxSquareSize.Height);
		}

		/// <summary>
		/// Squares below NSQUARE are board squares; larger values encode a hand piece that is
		/// offset by NSQUARE.
		/// </summary>
		public Rectangle GetPieceRect(int square)
		{
			if (square < Square.NSQUARE)
			{
				// 盤上
				return GetSquqreRect(square);
			}
			else
			{
				// 持ち駒
				square -= Square.NSQUARE;
				Piece p;
				if (square <= (int)Piece.WKY)
				{
					p = (Piece)square;
				}
				else
				{
					// Values past WKY are taken as a PieceType offset by 8 and given to White.
					square -= 8;
					p = ((PieceType)square).MakePiece(PlayerColor.White);
				}

				return new Rectangle(this.GetStandPos(p), this.SquareSize);
			}
		}

		/// <summary>
		/// Moves the start point a quarter of the rect toward the end rect on each axis, and leaves
		/// an axis unchanged when the centers line up on it. A 62x68 rect shifts by 15 horizontally
		/// and 17 vertically.
		/// </summary>
		public static Point GetArrowStartPos(Rectangle startrect, Rectangle endrect)
		{
			// startrect中心
			Point pos = RectangleExtentions.Center(startrect);
			// endrect中心
			Point goal = RectangleExtentions.Center(endrect);
			int ofsx = startrect.Width / 4;
			int ofsy = startrect.Height / 4;

			if (pos.X < goal.X)
			{
				pos.X += ofsx;
			}
			else if (pos.X > goal.X)
			{
				pos.X -= ofsx;
			}

			if (pos.Y < goal.Y)
			{
				pos.Y += ofsy;
			}
			else if (pos.Y > goal.Y)
			{
				pos.Y -= ofsy;
			}

			return pos;
		}
	}
}
