/*
 * Draws a shogi board with OpenGL inside a WinForms control, and turns mouse input into moves or,
 * in edit mode, into direct changes to the position. The notation object is the game record that
 * the mouse handlers read and edit. The position field is a display copy cloned from it, which the
 * move animation advances or rewinds step by step. A single BoardOperation instance holds the
 * piece the user has picked up; both the input handlers and the draw routines read it. In normal
 * mode, finished moves are checked with MoveCheck, applied to the display copy and reported
 * through MakeMoveEvent. Setters for images and fonts only store values until the Load event runs
 * Initialize, which pushes them into the graphics resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using OpenTK;
using ShogiLib;
using ShogiBoard.Controls;
#pragma warning disable IDE1006 // 命名スタイル

namespace ShogiBoard.Controls
{
	public partial class ShogiBoardControl : OpenTK.GLControl
	{
		#region メンバ変数

		/// <summary>
		/// The one pick-up in progress. Input handlers start and end it; drawing uses it to show
		/// the source piece translucent and to draw the carried piece at its current point.
		/// </summary>
		BoardOperation op = new BoardOperation();
		/// <summary>
		/// Piece counts per PieceType for the edit-mode piece box, indexed by the type's integer
		/// value. It is rebuilt from the display position whenever that position is reloaded while
		/// the board is in EDIT mode.
		/// </summary>
		PieceBox pieceBox = new PieceBox();

		#region 外部設定用変数
		/// <summary>
		/// Only the hue of this color is used as given; its alpha is scaled by HilightToSquare or
		/// HilightFromSquare before filling.
		/// </summary>
		Color lastPieceBackColor = Color.LightBlue;
		/// <summary>
		/// Tint passed to DrawImage for translucent pieces: the square a piece was lifted from, or
		/// the last piece of a kind carried off a stand or out of the box.
		/// </summary>
		Color PieceAlpha = Color.FromArgb(140, 255, 255, 255);

		// アニメーション時間
		AnimeSpeed pieceMoveSpeed = AnimeSpeed.Normal;

		#endregion

		#region 初期化用変数

		// ボード表示用オブジェクト
		BoardGraphics boardgr;

		// ボード表示用リソース
		ShogiBoardResources boardResources;

		// 盤面座標
		BoardCoord boardCoord;

		// 初期化済みフラグ
		bool initializeFlag = false;

		// 移動アニメーション
		PieceMoveAnimation pieceAnime;

		// 直前の手の移動先、移動元の強調の濃さ
		const int HilightToSquare = 220;
		/// <summary>
		/// Strengths on a 0..255 scale, multiplied into the highlight color's alpha. With the
		/// opaque LightBlue default, the destination gets alpha 255*220/255 = 220 and the source
		/// gets 128.
		/// </summary>
		const int HilightFromSquare = 128;

		#endregion

		#region 表示データ

		// 上下逆さま
		bool reverse = false;

		// 操作可能なプレーヤーの種類
		bool[] playerType = new bool[] { true, true };
		/// <summary>
		/// While true, DrawAll returns at once without drawing. BeginUpdate sets it and EndUpdate
		/// clears it.
		/// </summary>
		bool beginUpdate = false;

		#endregion

		#region 操作状態管理

		// 操作中フラグ
		bool busy = false;

		// 棋譜
		SPosition position = new SPosition();
		/// <summary>
		/// The record the control edits and reads turns from; position is only a clone of
		/// notation.Position used for display.
		/// </summary>
		SNotation notation = new SNotation();

		/// <summary>
		/// One reusable move record built by NormalMouseClick. It stays alive while the promotion
		/// menu is open, so the menu item handlers can finish the same move.
		/// </summary>
		MoveData opeMoveData = new MoveData();

		// ボードモード
		ShogiBoardMode boardMode = ShogiBoardMode.NORMAL;

		// 矢印
		IArrowAdapter arrowAdapter;

		#endregion

		#region 描画データ

		/// <summary>
		/// In DrawDanSuji, Arabic makes rank labels use the file digit images instead of the rank
		/// images.
		/// </summary>
		MoveStyle moveStyle;

		#region 画面クリア用色

		/// <summary>
		/// These defaults are also the values SetCoordFont substitutes for an empty color or a zero
		/// size.
		/// </summary>
		Color fontColor = Color.Black;
		Color edgeColor = Color.White;
		Color lineColor = Color.Black;
		float coordFontSize = 13.0f;
		float coordFontSmallSize = 9.0f;

		#endregion

		/// <summary>
		/// Caller-owned bitmaps stored by the image properties. Initialize hands them to
		/// boardResources, and once initialized each setter passes a new one on immediately.
		/// </summary>
		Bitmap boardBitmap = null;
		Bitmap pieceBitmap = null;
		Bitmap pieceStandBitmap = null;
		Bitmap backroundBitmap = null;

		#endregion

		#region 局面

		/// <summary>
		/// Screen region under a point as classified by GetBoardArea; BoardOperation also records
		/// it as the region a pick-up started from.
		/// </summary>
		enum BoardArea
		{
			NONE,
			BOARD,
			RIGHT_STAND,
			LEFT_STAND,
			BOX,
		}

		/// <summary>
		/// 盤面操作の状態
		/// </summary>
		class BoardOperation
		{
			/// <summary>
			/// Meaningful only when BoardArea is BOARD; starts from a stand or the box leave it
			/// unchanged.
			/// </summary>
			public int FromSquare;
			public Piece Piece;
			public int Xpos;
			public int Ypos;
			public int KeepX;
			public int KeepY;
			/// <summary>
			/// True while the promote-or-not menu is open. It freezes SetPosition, makes MoveEnd
			/// refuse, and the mouse handlers return early while it is set.
			/// </summary>
			public bool Choices;

			/// <summary>
			/// Set by every start and cleared at the next MouseDown before dispatch. It marks the
			/// MouseClick raised by the same press that picked the piece up, so that release is not
			/// taken as the drop.
			/// </summary>
			bool skipClick;
			bool moving;

			/// <summary>
			/// Starts idle with no piece, square 0 and area NONE.
			/// </summary>
			public BoardOperation()
			{
				FromSquare = 0;
				Piece = Piece.NO_PIECE;
				Choices = false;
				skipClick = false;
				moving = false;
				BoardArea = BoardArea.NONE;
			}

			/// <summary>
			/// 操作開始位置のエリア
			/// </summary>
			public BoardArea BoardArea { get; set; }

			/// <summary>
			/// 駒台から操作開始
			/// </summary>
			public void MoveStartFromStand(Piece piece, BoardArea boardarea)
			{
				// FromSquare is not reset here, so it keeps whatever a previous board pick-up
				// left.
				Piece = piece;
				BoardArea = boardarea;
				skipClick = true;
				moving = true;
			}

			/// <summary>
			/// 盤上から操作開始
			/// </summary>
			public void MoveStartFromBoard(Piece piece, int square)
			{
				Piece = piece;
				BoardArea = BoardArea.BOARD;
				FromSquare = square;
				skipClick = true;
				moving = true;
			}

			/// <summary>
			/// 駒箱から操作開始
			/// </summary>
			public void MoveStartFromBox(PieceType pt)
			{
				// Box pieces are always taken as black; the edit click handler decides ownership
				// at the drop, except for kings, whose side depends on which kings are on the
				// board.
				Piece = pt.MakePiece(PlayerColor.Black);
				BoardArea = BoardArea.BOX;
				skipClick = true;
				moving = true;
			}

			public bool IsSkipClick()
			{
				return skipClick;
			}

			public void ClearSkipClick()
			{
				skipClick = false;
			}

			/// <summary>
			/// Clears only the flags. Piece, FromSquare and BoardArea still describe the finished
			/// operation afterwards, which EditMouseClick depends on when it reads them after End.
			/// </summary>
			void CancelInner()
			{
				moving = false;
				Choices = false;
				skipClick = false;
			}

			/// <summary>
			/// 操作終了
			/// </summary>
			public void End()
			{
				CancelInner();
			}

			/// <summary>
			/// 操作キャンセル
			/// </summary>
			/// <returns>キャンセルした場合true</returns>
			public bool Cancel()
			{
				// Returns true only if something was being carried, so callers repaint only when
				// the display actually changes.
				bool ret = false;

				if (moving)
				{
					CancelInner();
					ret = true;
				}

				return ret;
			}

			/// <summary>
			/// 移動先の決定
			/// </summary>
			/// <returns>移動できる場合true</returns>
			public bool MoveEnd(int to_square)
			{
				// Refuses a drop when nothing is carried or while the promotion choice is pending.
				if (!moving)
					return false;

				if (Choices)
					return false;

				// Releasing on the square the piece came from ends the operation instead of making
				// a null move. Example: lift from square 40 and click square 40 again; the pick-up
				// is dropped and false is returned.
				if (BoardArea == BoardArea.BOARD && to_square == FromSquare)
				{
					// 移動元と同じ位置なら操作をやめる
					CancelInner();
					return false;
				}

				return true;
			}

			public bool IsMoving()
			{
				return moving;
			}

			/// <summary>
			/// Ignored during the promotion choice so the carried piece stays where the menu was
			/// opened.
			/// </summary>
			public void SetPosition(int x, int y)
			{
				if (Choices)
					return;

				Xpos = x;
				Ypos = y;
			}

			public void KeepPosition()
			{
				KeepX = Xpos;
				KeepY = Ypos;
			}

			/// <summary>
			/// 成・不成の選択開始
			/// </summary>
			public void PromotionChoicStart()
			{
				Choices = true;
			}

			/// <summary>
			/// Drawing uses this to show the lifted board piece translucent on its source square.
			/// </summary>
			public bool IsMovingFromBoard(int square)
			{
				if (!moving)
					return false;

				if (FromSquare == square && BoardArea == BoardArea.BOARD)
					return true;

				return false;
			}

			/// <summary>
			/// Matches the exact Piece value, color included, from either stand.
			/// </summary>
			public bool IsMovingFromStand(Piece piece)
			{
				if (!moving)
					return false;

				if (BoardArea == BoardArea.RIGHT_STAND || BoardArea == BoardArea.LEFT_STAND)
				{
					if (Piece == piece)
						return true;
				}

				return false;
			}

			public bool IsMovingFromBox(PieceType pt)
			{
				if (!moving)
					return false;

				// Compared by type because MoveStartFromBox always stores the black piece of that
				// type.
				if (BoardArea == BoardArea.BOX && Piece.TypeOf() == pt)
					return true;

				return false;
			}
		}

		#endregion

		#endregion

		#region 構築・破棄

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ShogiBoardControl() : base(new OpenTK.Graphics.GraphicsMode(new OpenTK.Graphics.ColorFormat(32), 0, 0, 4))
		{
			// InitializeComponent must run first because it creates the menu and image list. The
			// base call asks OpenTK for a 32-bit color buffer with no depth or stencil buffer and
			// 4 multisamples.
			InitializeComponent();

			// 盤面座標情報に初期値を入れておく
			boardCoord = new BoardCoord();

			// 駒画像他の初期化
			boardResources = new ShogiBoardResources(this);

			// 盤面
			boardgr = new BoardGraphics(this, boardCoord.Board, boardCoord.BoardMin);

			// 移動アニメーション
			pieceAnime = new PieceMoveAnimation(boardCoord.SquareSize.Width, new PiecePositionFromMoveData(GetFromPosition), new PiecePositionFromMoveData(GetToPosition));
			// The animator gets the square width and two callbacks that map a move to its start
			// and end points. The events wired here keep position in step with the flying piece
			// and trigger repaints.
			pieceAnime.MoveStartEvent += PieceAnime_MoveStartEvent;
			pieceAnime.MoveEndEvent += PieceAnime_MoveEndEvent;
			pieceAnime.PiecePositionUpdateEvent += PieceAnime_PieceUpdateEvent;
			pieceAnime.AnimeationEnd += PieceAnime_AnimeationEnd;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// 上下左右反転
		/// </summary>
		/// <value>true - 反転</value>
		[DefaultValue(false)]
		public bool Reverse
		{
			// boardCoord keeps its own copy of the flag for hit testing and layout; drawing also
			// reads reverse for piece images and stand order.
			set
			{
				if (reverse != value)
				{
					reverse = value;
					boardCoord.Reverse = value;

					Invalidate();
				}
			}
			get
			{
				return reverse;
			}
		}

		/// <summary>
		/// アニメ中かどうか
		/// </summary>
		/// <value>true - アニメ中</value>
		[Browsable(false)]
		public bool IsAnimation
		{
			// True whenever the speed is not Off, even when nothing is moving;
			// pieceAnime.IsAnimation() tells whether a move is in flight.
			get { return pieceMoveSpeed != AnimeSpeed.Off; }
		}

		/// <summary>
		/// アニメ速度
		/// </summary>
		[Browsable(false)]
		[DefaultValue(AnimeSpeed.Normal)]
		public AnimeSpeed PieceMoveSpeed
		{
			set
			{
				if (pieceMoveSpeed != value)
				{
					// The animator's speed is updated on every change, not only when switching to
					// Off.
					pieceMoveSpeed = value;

					pieceAnime.SetAnimaSpeed(value);

					if (value == AnimeSpeed.Off)
					{
						// Switching to Off ends any move in flight and shows the notation
						// position at once.
						pieceAnimaStop();
						position = (SPosition)notation.Position.Clone();

						// 駒箱
						if (boardMode == ShogiBoardMode.EDIT)
						{
							pieceBox.Init(position);
						}
						Invalidate();
					}
				}
			}
			get
			{
				return pieceMoveSpeed;
			}
		}

		/// <summary>
		/// 棋譜 - ShogiLib.SNotation
		/// </summary>
		/// <value>棋譜</value>
		[Browsable(false)]
		public SNotation Notation
		{
			set
			{
				// A null notation is stored without touching position. Otherwise the display copy
				// is replaced by a clone; no repaint is requested and no running animation is
				// stopped here.
				notation = value;
				if (value != null)
				{
					position = (SPosition)notation.Position.Clone();

					// 駒箱
					if (boardMode == ShogiBoardMode.EDIT)
					{
						pieceBox.Init(position);
					}
				}
			}
		}

		/// <summary>
		/// 操作モード
		/// </summary>
		[DefaultValue(OperationMode.Normal)]
		public OperationMode OperationMode { set; get; }

		/// <summary>
		/// 盤面モード
		/// </summary>
		[DefaultValue(ShogiBoardMode.NORMAL)]
		public ShogiBoardMode BoardMode
		{
			// Switching to EDIT only repaints; pieceBox is filled the next time the position is
			// reloaded in edit mode.
			get { return boardMode; }

			set
			{
				if (boardMode != value)
				{
					boardMode = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// 矢印表示用アダプター
		/// </summary>
		public IArrowAdapter ArrowAdapter
		{
			get { return arrowAdapter; }

			set
			{
				// The handler is removed from the old adapter before the new one is hooked, so a
				// replaced adapter no longer triggers repaints and setting the same adapter twice
				// does not double the subscription.
				if (arrowAdapter != null)
				{
					arrowAdapter.DataSetChangeHandler -= new EventHandler<EventArgs>(ArrowAdapter_DataSetChangeHandler);
				}
				arrowAdapter = value;
				if (arrowAdapter != null)
				{
					arrowAdapter.DataSetChangeHandler += new EventHandler<EventArgs>(ArrowAdapter_DataSetChangeHandler);
				}
				Invalidate();
			}
		}

		/// <summary>
		/// 将棋盤右の駒台のプレーヤー
		/// </summary>
		[Browsable(false)]
		PlayerColor RightPlayerColor
		{
			get
			{
				// The right stand is black's unless the board is reversed; LeftPlayerColor is
				// always the opposite side.
				return reverse ? PlayerColor.White : PlayerColor.Black;
			}
		}

		/// <summary>
		/// 将棋盤左の駒台のプレーヤー
		/// </summary>
		[Browsable(false)]
		PlayerColor LeftPlayerColor
		{
			get
			{
				return reverse ? PlayerColor.Black : PlayerColor.White;
			}
		}


		/// <summary>
		/// 数字や座標の表記方法
		/// </summary>
		/// <value>表記方法</value>
		[DefaultValue(MoveStyle.Default)]
		public MoveStyle MoveStyle
		{
			set
			{
				moveStyle = value;
				Invalidate();
			}
			get
			{
				return moveStyle;
			}
		}

		/// <summary>
		/// 直前の手の背景色
		/// </summary>
		/// <value>色</value>
		[DefaultValue(typeof(Color), "LightBlue")]
		public Color LastPieceBackColor
		{
			set
			{
				if (lastPieceBackColor != value)
				{
					lastPieceBackColor = value;
					Invalidate();
				}
			}
			get
			{
				return lastPieceBackColor;
			}
		}

		/// <summary>
		/// 盤の線の色
		/// </summary>
		/// <value>ラインの色</value>
		[DefaultValue(typeof(Color), "Black")]
		public Color LineColor
		{
			set
			{
				if (lineColor != value)
				{
					lineColor = value;
					Invalidate();
				}
			}
			get
			{
				return lineColor;
			}
		}

		/// <summary>
		/// 将棋盤画像
		/// </summary>
		/// <remarks>設定したビットマップは開放の必要あり</remarks>
		[DefaultValue(null)]
		public Bitmap BoardImage
		{
			set
			{
				if (boardBitmap != value)
				{
					boardBitmap = value;
					if (initializeFlag)
					{
						boardResources.SetBoardImage(value);
						Invalidate();
					}
				}
			}
			get
			{
				return boardBitmap;
			}
		}

		/// <summary>
		/// 駒台画像
		/// </summary>
		/// <remarks>設定したビットマップは開放の必要あり</remarks>
		[DefaultValue(null)]
		public Bitmap PieceStandImage
		{
			set
			{
				if (pieceStandBitmap != value)
				{
					pieceStandBitmap = value;
					if (initializeFlag)
					{
						boardResources.SetPieceStandImage(value);
						Invalidate();
					}
				}
			}
			get
			{
				return pieceStandBitmap;
			}
		}

		/// <summary>
		/// 駒画像
		/// </summary>
		/// <remarks>設定したビットマップは開放の必要あり</remarks>
		[DefaultValue(null)]
		public Bitmap PieceImage
		{
			set
			{
				if (pieceBitmap != value)
				{
					pieceBitmap = value;
					if (initializeFlag)
					{
						boardResources.SetPieceImage(value);
						Invalidate();
					}
				}
			}
			get
			{
				return pieceBitmap;
			}
		}

		/// <summary>
		/// 将棋盤板全体の背景画像
		/// </summary>
		/// <remarks>設定したビットマップは開放の必要あり</remarks>
		[DefaultValue(null)]
		public Bitmap BackgroundBitmap
		{
			set
			{
				if (backroundBitmap != value)
				{
					backroundBitmap = value;
					if (initializeFlag)
					{
						boardResources.SetBackgroundImage(value);
						Invalidate();
					}
				}
			}
			get
			{
				return backroundBitmap;
			}
		}

		#endregion

		/// <summary>
		/// An empty color or edge color falls back to black or white, and a zero size to 13 or 9.
		/// update records whether anything visible changed, and the label images are rebuilt only
		/// after Initialize; before that, Initialize picks up the stored values.
		/// </summary>
		public void SetCoordFont(string name, float size, float sizeSmall, Color color, Color edgeColor)
		{
			bool update = false;

			if (color.IsEmpty)
				color = Color.Black;

			if (edgeColor.IsEmpty)
				edgeColor = Color.White;

			if (size == 0f)
				size = 13.0f;

			if (sizeSmall == 0f)
				sizeSmall = 9.0f;

			update |= fontColor != color;
			update |= this.edgeColor != edgeColor;
			update |= size != coordFontSize;
			update |= sizeSmall != coordFontSmallSize;
			fontColor = color;
			this.edgeColor = edgeColor;
			coordFontSize = size;
			coordFontSmallSize = sizeSmall;

			if (!string.IsNullOrEmpty(name))
			{
				if (this.Font.Name != name)
				{
					this.Font = new Font(name, this.Font.Size);

					update = true;
				}
			}
			else
			{
				// Assigning null resets Font to its ambient value in WinForms. The old name is
				// kept so the change check compares before and after.
				name = this.Font.Name;
				this.Font = null;
				update |= this.Font.Name != name;
			}

			// Rebuilds the coordinate font, the stand count images and the arrow label images with
			// the new settings.
			if (update && initializeFlag)
			{
				boardResources.SetCoordFont(name, coordFontSize, coordFontSmallSize, fontColor);
				boardResources.MakeNumberImage(this.Font, boardgr.FontScale, fontColor, this.edgeColor, true);
				boardResources.UpdateArrowFontSize(this.Font, boardgr.FontScale, fontColor, this.edgeColor, true);
			}
			Invalidate();
		}

		/// <summary>
		/// 通知を受けて表示をアップデートする
		/// </summary>
		public void UpdateNotation(NotationEventId eventId)
		{
			// Every event except RangeBack closes the promotion menu and drops any carried piece,
			// because the position under it may have changed. Closing the menu also cancels
			// through choseMenu_Closed.
			if (eventId != NotationEventId.RangeBack)
			{
				// 操作中のアイテムを強制キャンセルしておく
				choseMenu.Close();
				if (op.Cancel())
				{
					Invalidate();
				}
			}

			// With animation on, forward events queue the current move and Undo queues, in
			// reverse, the move taken from MoveCurrent.ChildCurrent. The display position is then
			// changed by the animation events, not cloned here. Other events, except RangeBack,
			// stop the animation and reload.
			if (IsAnimation)
			{
				switch (eventId)
				{
					case NotationEventId.Move:
					case NotationEventId.Next:
						pieceAnimeStart(MoveDataDir.Next, notation.MoveCurrent);
						break;
					case NotationEventId.Undo:
						pieceAnimeStart(MoveDataDir.Prev, notation.MoveCurrent.ChildCurrent);
						break;
					case NotationEventId.RangeBack:
						break;
					default:
						pieceAnimaStop();
						position = (SPosition)notation.Position.Clone();

						// 駒箱
						if (boardMode == ShogiBoardMode.EDIT)
						{
							pieceBox.Init(position);
						}
						Invalidate();
						break;
				}
			}
			else
			{
				// Without animation, the display copy is re-cloned before the switch for every
				// event, RangeBack included; only the default case rebuilds the piece box.
				pieceAnimaStop();
				position = (SPosition)notation.Position.Clone();
				switch (eventId)
				{
					case NotationEventId.Move:
					case NotationEventId.Next:
						Invalidate();
						break;
					case NotationEventId.Undo:
						Invalidate();
						break;
					case NotationEventId.RangeBack:
						break;
					default:
						// 駒箱
						if (boardMode == ShogiBoardMode.EDIT)
						{
							pieceBox.Init(position);
						}
						Invalidate();
						break;
				}
			}
		}

		/// <summary>
		/// All painting goes through DrawAll; the base OnPaint is not called.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			DrawAll(pe.Graphics);
		}

		/// <summary>
		/// components owns the menu and the image list. boardgr is cleared so Resize and DrawAll
		/// stop working after disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);

			if (disposing)
			{
				// グラフィックスリソースの解放
				boardResources.Dispose();
				boardgr = null;
			}
		}

		/// <summary>
		/// Suspends drawing and layout until EndUpdate. There is no nesting count, so one EndUpdate
		/// ends any number of BeginUpdate calls.
		/// </summary>
		public void BeginUpdate()
		{
			beginUpdate = true;

			SuspendLayout();
		}

		public void EndUpdate()
		{
			beginUpdate = false;

			ResumeLayout();
			Invalidate();
		}


		#region イベントハンドラ

		/// <summary>
		/// リサイズ
		/// </summary>
		/// <param name="sender">From.</param>
		/// <param name="e">E.</param>
		void ShogiBoardControl_Resize(object sender, EventArgs e)
		{
			// boardgr is null before the constructor creates it and after Dispose clears it.
			if (boardgr != null)
			{
				float dpix;

				// The horizontal DPI is read from a temporary Graphics that is disposed right
				// away; boardgr uses it to work out its font scale.
				using (Graphics g = this.CreateGraphics())
				{
					dpix = g.DpiX;

				}
				boardCoord.Resize();
				boardgr.Resze(dpix);

				// Count and arrow label images depend on FontScale, so they are rebuilt once
				// resources exist.
				if (initializeFlag)
				{
					boardResources.MakeNumberImage(this.Font, boardgr.FontScale, fontColor, edgeColor, false);
					boardResources.UpdateArrowFontSize(this.Font, boardgr.FontScale, fontColor, edgeColor, false);
				}
				Invalidate();
			}
		}

		/// <summary>
		/// ロード時の処理
		/// </summary>
		/// <param name="sender">From.</param>
		/// <param name="e">E.</param>
		void ShogiBoardControl_Load(object sender, EventArgs e)
		{
			// In the designer Initialize is skipped, so initializeFlag stays false and the image
			// setters only store their bitmaps.
			if (!DesignMode)
			{
				Initialize();
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		void Initialize()
		{
			// Set first so that property setters called from here on also push straight to the
			// resources.
			initializeFlag = true;

			boardgr.Initialize(this.BackColor);

			boardResources.SetBoardImage(boardBitmap);
			boardResources.SetPieceStandImage(pieceStandBitmap);
			boardResources.SetPieceImage(pieceBitmap);
			boardResources.SetBackgroundImage(backroundBitmap);


			boardResources.SetCoordFont(this.Font.Name, coordFontSize, coordFontSmallSize, fontColor);
			boardResources.MakeNumberImage(this.Font, boardgr.FontScale, fontColor, edgeColor, false);
			boardResources.UpdateArrowFontSize(this.Font, boardgr.FontScale, fontColor, edgeColor, false);

			MakeKomaImageList(Properties.Resources.koma1);
		}

		/// <summary>
		/// 駒選択用画像を作る
		/// </summary>
		/// <param name="bmp"></param>
		void MakeKomaImageList(Bitmap bmp)
		{
			// Cuts the sheet into an 8-column by 4-row grid, with sizes truncated. Example: a
			// 250-pixel-wide sheet gives 31-pixel cells and the last 2 pixels are ignored.
			int pw = bmp.Width / 8;
			int ph = bmp.Height / 4;

			pieceImageList.ImageSize = new Size(pw, ph);
			pieceImageList.Images.Clear();

			for (int y = 0; y < 4; ++y)
			{
				for (int x = 0; x < 8; ++x)
				{
					// Columns are taken right to left, so list index y*8+x holds sheet cell (7-x,
					// y); index 0 is the top-right cell and index 9 is row 1, column 6.
					// ImageFromPiece indexes this list for the promotion menu.
					pieceImageList.Images.Add((Image)bmp.Clone(new Rectangle((7 - x) * pw, y * ph, pw, ph), bmp.PixelFormat));
				}
			}
		}


		/// <summary>
		/// 手を指す
		/// </summary>
		/// <param name="moveData">Move data.</param>
		void MakeMove(MoveData moveData)
		{
			// Any running animation is stopped first, because stopping re-clones position from
			// notation and would otherwise overwrite the move applied next. Only the display copy
			// is advanced here; notation is not changed by this method.
			pieceAnimaStop();

			position.Move(moveData);
			Invalidate();

			OnMakeMove(new MakeMoveEventArgs(moveData));
		}

		/// <summary>
		/// 手を指した時に呼ばれる
		/// </summary>
		/// <param name="e">E.</param>
		protected virtual void OnMakeMove(MakeMoveEventArgs e)
		{
			if (MakeMoveEvent != null)
				MakeMoveEvent(this, e);
		}

		/// <summary>
		/// 手を指した時に呼ばれる
		/// </summary>
		public event EventHandler<ShogiLib.MakeMoveEventArgs> MakeMoveEvent;

		#endregion

		#region 描画

		/// <summary>
		/// Nothing is drawn when BeginDraw fails, and EndDraw is called only after a successful
		/// BeginDraw. Layers are drawn back to front: background, stands, board, box, then carried
		/// and flying pieces, with arrows on top.
		/// </summary>
		void DrawAll(Graphics g)
		{
			if (boardgr == null || beginUpdate)
				return;

			if (boardgr.BeginDraw())
			{
				DrawBackground();
				DrawPieceStandLeft(g);
				DrawPieceStandRight(g);
				DrawBoard();
				DrawPieceBox(g);
				DrawAnimationPiece();
				DrawArrows(g);

				boardgr.EndDraw();
			}
		}

		#region 駒

		/// <summary>
		/// 矢印表示
		/// </summary>
		/// <param name="g"></param>
		void DrawArrows(Graphics g)
		{
			if (arrowAdapter == null)
				return;

			foreach (var arrow in arrowAdapter.ArrowData)
			{
				Rectangle fromRect = boardCoord.GetPieceRect(arrow.From);
				Rectangle toRect = boardCoord.GetPieceRect(arrow.To);

				// Calling the same helper with the rectangles swapped gives the matching point on
				// the target square's edge.
				Point from = BoardCoord.GetArrowStartPos(fromRect, toRect);
				Point to = BoardCoord.GetArrowStartPos(toRect, fromRect);

				if (arrow.ArrowType == ArrowType.Path)
				{
					// Path arrows get an edge color and a head 1.5 times the shaft width; for
					// example width 8 gives 12.
					boardgr.DrawArrow(from, to, arrow.Width, arrow.Width * 3 / 2, arrow.Color, arrow.EdgeColor);
				}

				else
				{
					boardgr.DrawArrow(from, to, arrow.Width, arrow.Color);
				}

				// Fromの文字表示
				if (!string.IsNullOrEmpty(arrow.FromLabel))
				{
					// Label images are cached by their text and created on first use.
					var img = boardResources.ArrowNumberImage.GetImage(arrow.FromLabel);
					if (img == null)
					{
						img = boardResources.ArrowNumberImage.AddImageEdge(g, arrow.FromLabel);
					}

					// 表示位置
					var pos = from;
					// The image size is divided by Scale to get model units, so the label can be
					// centered on the arrow's end point in board coordinates.
					int w = (int)(img.Width / boardgr.Scale);
					int h = (int)(img.Height / boardgr.Scale);

					pos.X -= w / 2;
					pos.Y -= h / 2;

					boardgr.DrawImage2(img, pos.X, pos.Y, img.Width, img.Height);
				}

				if (!string.IsNullOrEmpty(arrow.ToLabel))
				{
					var img = boardResources.ArrowNumberImage.GetImage(arrow.ToLabel);
					if (img == null)
					{
						img = boardResources.ArrowNumberImage.AddImageEdge(g, arrow.ToLabel);
					}

					var pos = to;
					int w = (int)(img.Width / boardgr.Scale);
					int h = (int)(img.Height / boardgr.Scale);

					pos.X -= w / 2;
					pos.Y -= h / 2;

					// The to-label is pushed back toward the arrow's start by half its width.
					// Example: from (100,50) to (200,50) with w = 20; the unit vector is (-1,0),
					// so the label moves 10 units left, off the arrowhead.
					var diff = new Vector2(from.X - to.X, from.Y - to.Y);
					diff.Normalize();

					pos.X += (int)(diff.X * (w / 2));
					pos.Y += (int)(diff.Y * (w / 2));

					boardgr.DrawImage2(img, pos.X, pos.Y, img.Width, img.Height);
				}
			}
		}

		/// <summary>
		/// Honors the control's BackgroundImageLayout; with no background image set, nothing is
		/// drawn.
		/// </summary>
		void DrawBackground()
		{
			if (boardResources.BackgroundImage != null)
			{
				var bmp = boardResources.BackgroundImage;

				switch (this.BackgroundImageLayout)
				{
					case ImageLayout.Stretch:
						boardgr.DrawImage3(bmp, 0, 0, boardgr.Width, boardgr.Height);
						return;

					case ImageLayout.Zoom:
						{
							int w = boardgr.Width;
							// Zoom fits the whole image while keeping its aspect ratio. Example:
							// an 800x600 target and a 400x400 image give h = 800, which is too
							// tall, so w = 600 and h = 600, centered at x = 100, y = 0.
							int h = (bmp.Height * boardgr.Width) / bmp.Width;
							if (h > boardgr.Height)
							{
								w = (bmp.Width * boardgr.Height) / bmp.Height;
								h = boardgr.Height;
							}

							int x = (boardgr.Width - w) / 2;
							int y = (boardgr.Height - h) / 2;

							boardgr.DrawImage3(bmp, x, y, w, h);
						}
						return;

					case ImageLayout.Tile:
						boardgr.DrawTile(bmp);
						return;

					case ImageLayout.Center:
						boardgr.DrawImage(bmp, boardCoord.Board.Width / 2 - bmp.Width / 2, boardCoord.Board.Height / 2 - bmp.Height / 2, bmp.Width, bmp.Height);
						return;
				}
				// Layouts without a case here, such as None, draw the image at the origin at its
				// own size.
				boardgr.DrawImage2(bmp, 0, 0, bmp.Width, bmp.Height);
			}
		}

		/// <summary>
		/// board
		/// </summary>
		void DrawBoard()
		{
			// The highlight is drawn under the pieces and the grid lines over them.
			boardgr.DrawImage(boardResources.Board, boardCoord.ShogiBoard);

			// 直前の手
			DrawHiLight();

			// 駒
			if (position != null)
			{
				DrawPieces();
			}

			// マス目を書く
			DrawGridLine();

			// 段数、筋の数字を描く
			DrawDanSuji();
		}

		/// <summary>
		/// 直前の手のマスの色を変える
		/// </summary>
		public void DrawHiLight()
		{
			// A drop highlights only its destination; the stand cell it came from is highlighted
			// by the stand drawing code.
			MoveData md = position.MoveLast;
			if (md.MoveType.IsMoveWithoutPass())
			{
				DrawBoardHilight(md.ToSquare, HilightToSquare);

				if (!md.MoveType.HasFlag(MoveType.DROP))
				{
					DrawBoardHilight(md.FromSquare, HilightFromSquare);
				}
			}
		}

		/// <summary>
		/// マスの色を変える
		/// </summary>
		/// <param name="square">マス</param>
		/// <param name="alpha">濃さ</param>
		void DrawBoardHilight(int square, int alpha)
		{
			// Skipped while a move is animating, so the old last-move squares do not stay lit
			// under a flying piece. The product is clamped to 0..255.
			if (!pieceAnime.IsAnimation())
			{
				alpha = Math.Max(0, Math.Min(255, (lastPieceBackColor.A * alpha) / 255));
				Rectangle rect = boardCoord.GetSquqreRect(square);
				boardgr.FillRectangle(rect, Color.FromArgb(alpha, lastPieceBackColor));
			}
		}

		/// <summary>
		/// マス目の線と星を描く
		/// </summary>
		public void DrawGridLine()
		{
			// Only the eight inner lines each way are drawn; the outer border is the 2-wide
			// rectangle.
			Rectangle grid = boardCoord.InnerRect;
			Size squareSize = boardCoord.SquareSize;

			boardgr.DrawRectanble(grid, lineColor, 2);
			// 横線
			for (int i = 1; i < 9; i++)
			{
				int y = grid.Y + i * squareSize.Height;
				boardgr.DrawLine(grid.X, y, grid.X + grid.Width, y, lineColor, 1);
			}

			//縦線
			for (int i = 1; i < 9; i++)
			{
				int x = grid.X + i * squareSize.Width;
				boardgr.DrawLine(x, grid.Y, x, grid.Y + grid.Height, lineColor, 1);
			}

			// ４つ星
			int x1 = grid.X + squareSize.Width * 3;
			int y1 = grid.Y + squareSize.Height * 3;

			int x2 = grid.X + squareSize.Width * 6;
			int y2 = grid.Y + squareSize.Height * 6;

			int d = 6;
			// The star radius is kept between 3 and 8 screen pixels and then converted back to
			// model units. Example: Scale 0.4 gives 2.4, so radius = 3/0.4 = 7.5; Scale 2 gives
			// 12, so radius = 4; Scale 1 keeps 6.
			float radius = d * boardgr.Scale;
			if (radius < 3.0f)
			{
				radius = 3.0f / boardgr.Scale;
			}
			else if (radius > 8.0f)
			{
				radius = 8.0f / boardgr.Scale;
			}
			else
			{
				radius = d;
			}

			boardgr.FillEllipse(x1, y1, radius, lineColor);
			boardgr.FillEllipse(x1, y2, radius, lineColor);
			boardgr.FillEllipse(x2, y1, radius, lineColor);
			boardgr.FillEllipse(x2, y2, radius, lineColor);
		}

		/// <summary>
		/// 段数、筋の数字を描く
		/// </summary>
		void DrawDanSuji()
		{
			Rectangle grid = boardCoord.InnerRect;
			Size squareSize = boardCoord.SquareSize;

			// Reversed: ranks run 9 to 1 down the left side and files 1 to 9 across the bottom.
			// Normal: ranks run 1 to 9 down the right side and files 9 to 1 across the top. Image
			// lists are indexed directly by the number.
			if (reverse)
			{
				// 段数の数字の描画
				int j = 9;
				for (int i = 0; i < 9; i++)
				{
					BoardImage img;
					IReadOnlyList<BoardImage> list;
					if (moveStyle == MoveStyle.Arabic)
					{
						img = boardResources.FileImage.Images[j];
						list = boardResources.GetFileImages(j);
					}
					else
					{
						img = boardResources.RankImage.Images[j];
						list = boardResources.GetRankImages(j);
					}

					// Right-aligned against the grid's left edge and centered vertically in its
					// row.
					int x = grid.X - img.Width;
					int y = grid.Y + squareSize.Height * i;
					y += (squareSize.Height - img.Height) / 2;

					var bmpDen = boardgr.SelectImage(list, img.Width, img.Height);
					boardgr.DrawImage(bmpDen, x, y, img.Width, img.Height);

					j -= 1;
				}

				// 筋の数字の描画
				j = 1;
				int numy = boardCoord.ShogiBoard.Y + boardCoord.ShogiBoard.Height;
				for (int i = 0; i < 9; i++)
				{
					var img = boardResources.FileImage.Images[j];

					int numx = grid.X + squareSize.Width * i;
					// Bottom-aligned to the lower edge of the board image.
					int numy2 = numy - img.Height;

					numx += (squareSize.Width - img.Width) / 2;

					var bmpSuji = boardgr.SelectImage(boardResources.GetFileImages(j), img.Width, img.Height);
					boardgr.DrawImage(bmpSuji, numx, numy2, img.Width, img.Height);

					j += 1;
				}
			}

			else

			{
				int num = 1;

				// 段数の数字の描画
				for (int i = 0; i < 9; i++)
				{
					BoardImage img;
					IReadOnlyList<BoardImage> list;
					if (moveStyle == MoveStyle.Arabic)
					{
						img = boardResources.FileImage.Images[num];
						list = boardResources.GetFileImages(num);
					}
					else
					{
						img = boardResources.RankImage.Images[num];
						list = boardResources.GetRankImages(num);
					}

					int x = grid.X + grid.Width;
					int y = grid.Y + squareSize.Height * i;
					y += (squareSize.Height - img.Height) / 2;

					var bmpDen = boardgr.SelectImage(list, img.Width, img.Height);
					boardgr.DrawImage(bmpDen, x, y, img.Width, img.Height);

					num += 1;
				}

				// 筋の数字の描画
				num = 9;
				int numy = boardCoord.ShogiBoard.Y;
				for (int i = 0; i < 9; i++)
				{
					var img = boardResources.FileImage.Images[num];

					int numx = grid.X + squareSize.Width * i;
					int numy2 = numy;

					numx += (squareSize.Width - img.Width) / 2;

					var bmpSuji = boardgr.SelectImage(boardResources.GetFileImages(num), img.Width, img.Height);
					boardgr.DrawImage(bmpSuji, numx, numy2, img.Width, img.Height);

					num--;
				}

			}
		}

		/// <summary>
		/// 駒を描画する
		/// </summary>
		void DrawPieces()
		{
			// Empty squares are skipped, and so is the flying piece, which DrawAnimationPiece
			// draws. A piece lifted by the user is drawn translucent at its source square.
			for (int from = 0; from < Square.NSQUARE; from++)
			{
				Piece piece = position.GetPiece(from);

				if (piece == Piece.NO_PIECE)
					continue;

				if (pieceAnime.IsMoving(from, piece))
					continue;

				if (op.IsMovingFromBoard(from))
				{
					Rectangle rect = boardCoord.GetSquqreRect(from);

					DrawPieceTrans(piece, rect);
				}
				else
				{
					Rectangle rect = boardCoord.GetSquqreRect(from);

					DrawPiece(piece, rect);
				}
			}
		}
		/// <summary>
		/// Draws the piece.
		/// </summary>
		/// <param name="piece">Piece.</param>
		/// <param name="rect">Rect.</param>
		void DrawPiece(Piece piece, Rectangle rect)
		{
			// Passing reverse lets the image choice follow the board orientation.
			boardgr.DrawImage(boardResources.GetPieceImage(piece, reverse), rect);
		}

		/// <summary>
		/// 駒を半透明で描画する
		/// </summary>
		/// <param name="piece">駒</param>
		/// <param name="rect">描画位置</param>
		void DrawPieceTrans(Piece piece, Rectangle rect)
		{
			boardgr.DrawImage(boardResources.GetPieceImage(piece, reverse), rect, PieceAlpha);
		}
		/// <summary>
		/// 枚数表示
		/// </summary>
		/// <param name="g"></param>
		/// <param name="number"></param>
		/// <param name="rect"></param>
		/// <param name="right"></param>
		void DrawNumber(Graphics g, int number, Rectangle rect, bool right)
		{
			// Count images are cached by their text. Right-stand counts go at the top of the cell;
			// left-stand counts go at the bottom, with the image height converted to model units
			// by dividing by Scale.
			string text = number.ToString();
			var img = boardResources.NumberImage.GetImage(text);
			if (img == null)
			{
				img = boardResources.NumberImage.AddImageEdge(g, text);
			}

			int x = rect.X + boardCoord.NumberOfs.X;
			int y;

			if (right)
			{
				y = rect.Y;
			}
			else
			{
				y = rect.Y + rect.Height - (int)(img.Height / boardgr.Scale);
			}

			boardgr.DrawImage2(img, x, y, img.Width, img.Height);
		}

		/// <summary>
		/// 駒箱の枚数表示を表示する
		/// </summary>
		/// <param name="g"></param>
		/// <param name="number"></param>
		/// <param name="rect"></param>
		void DrawPieceBoxNumber(Graphics g, int number, Rectangle rect)
		{
			string text = number.ToString();
			var img = boardResources.NumberImage.GetImage(text);
			if (img == null)
			{
				img = boardResources.NumberImage.AddImageEdge(g, text);
			}

			boardgr.DrawImage2(img, rect.X, rect.Y, img.Width, img.Height);
		}

		/// <summary>
		/// アニメーション移動中の駒を描画する
		/// </summary>
		public void DrawAnimationPiece()
		{
			// 操作中の駒
			if (op.IsMoving())
			{
				// The carried piece is centered on the stored point, so it sits under the pointer;
				// the animated piece's NowPoint is its top-left corner instead.
				Rectangle rect = new Rectangle(op.Xpos - boardCoord.SquareSize.Width / 2,
											   op.Ypos - boardCoord.SquareSize.Height / 2,
											   boardCoord.SquareSize.Width,
											   boardCoord.SquareSize.Height);

				DrawPiece(op.Piece, rect);
			}

			// 移動中の駒
			if (pieceAnime.IsAnimation() && pieceAnime.MoveData.MoveType != MoveType.DROP_PASS)
			{
				Rectangle rect = new Rectangle(pieceAnime.NowPoint.X,
											   pieceAnime.NowPoint.Y,
											   boardCoord.SquareSize.Width,
											   boardCoord.SquareSize.Height);

				DrawPiece(pieceAnime.MoveData.Piece, rect);
			}
		}
		#endregion

		#region 駒台

		/// <summary>
		/// 右側の駒台を描く
		/// </summary>
		/// <param name="g">G.</param>
		public void DrawPieceStandRight(Graphics g)
		{
			Rectangle stand = boardCoord.PieceStandRight;
			Size squareSize = boardCoord.SquareSize;

			// 駒台の盤を描く
			boardgr.DrawImage(boardResources.PieceStandImage, stand);

			//手番の色を描く
			if (boardMode == ShogiBoardMode.EDIT)
			{
				// The turn marker is shown only in EDIT mode and follows notation's turn, filled
				// in that player's color.
				if (notation.Position.Turn == RightPlayerColor)
				{
					boardgr.FillRectangle(boardCoord.TrunRight, RightPlayerColor == PlayerColor.White ? Color.White : Color.Black);
				}
			}

			int dx = boardCoord.SquareSize.Width;
			int dy = boardCoord.SquareSize.Height;
			// Walks seven consecutive Piece values, starting at BHI (WHI when reversed) and
			// stepping down by one per cell.
			Piece piece = Piece.BHI;
			PlayerColor player = PlayerColor.Black;
			if (reverse)
			{
				piece = Piece.WHI;
				player = PlayerColor.White;
			}

			// 直前の手
			MoveData md = position.MoveLast;

			// 駒台の駒を順番に描く
			Rectangle rect = new Rectangle(stand.X, stand.Y, squareSize.Width, squareSize.Height);

			// Cells fill left to right and wrap to a new row when the next cell would reach the
			// stand's right edge.
			for (int i = 0; i < 7; i++)
			{
				int num = 0;
				// Design-mode dummy counts are 2, 4, ... 14.
				if (DesignMode)
				{
					// デザイン時はダミーを表示
					num = 2 + i * 2;
				}
				else
				{
					num = position.GetHand(player, piece.ToHandIndex());
				}

				// If the last move dropped this kind of piece from this player's hand, its cell
				// gets the from-square highlight strength.
				if (md.Turn == player && md.MoveType.HasFlag(MoveType.DROP) && md.Piece.ToHandIndex() == piece.ToHandIndex())
				{
					int alpha = Math.Max(0, Math.Min(255, (lastPieceBackColor.A * HilightFromSquare) / 255));
					boardgr.FillRectangle(rect, Color.FromArgb(alpha, lastPieceBackColor));
				}

				if (num != 0)
				{
					// One piece is taken off the count while it is flying or carried. Example: 3
					// pawns with one carried show a normal pawn labeled 2; 1 pawn carried gives 0
					// and a translucent pawn.
					if (pieceAnime.IsMoving(piece) || op.IsMovingFromStand(piece))
					{
						num -= 1;
					}

					if (op.IsMovingFromStand(piece) && num == 0)     // 最後の1枚は半透明
					{
						DrawPieceTrans(piece, rect);
					}
					else if (!pieceAnime.IsMoving(piece))
					{
						DrawPiece(piece, rect);
					}

					// 2枚以上
					if (num > 1)
					{
						// Counts are shown only for two or more.
						DrawNumber(g, num, rect, true);
					}
				}

				rect.X += dx;

				if (rect.X + squareSize.Width >= stand.Right)
				{
					rect.X = stand.X;
					rect.Y += dy;
				}
				piece -= 1;
			}
		}

		/// <summary>
		/// 左側の駒台を描く
		/// </summary>
		/// <param name="g">G.</param>
		public void DrawPieceStandLeft(Graphics g)
		{
			Rectangle stand = boardCoord.PieceStandLeft;
			Size squareSize = boardCoord.SquareSize;

			// 駒台の盤を描く
			boardgr.DrawImage(boardResources.PieceStandImage, stand);

			//手番の色を描く
			if (boardMode == ShogiBoardMode.EDIT)
			{
				if (notation.Position.Turn == LeftPlayerColor)
				{
					boardgr.FillRectangle(boardCoord.TrunLeft, LeftPlayerColor == PlayerColor.White ? Color.White : Color.Black);
				}
			}

			int dx = boardCoord.SquareSize.Width;
			int dy = boardCoord.SquareSize.Height;
			// Mirror of the right stand: starts at WFU (BFU when reversed) and steps up by one,
			// with counts at the cell's bottom.
			Piece piece = Piece.WFU;
			PlayerColor player = PlayerColor.White;
			if (reverse)
			{
				piece = Piece.BFU;
				player = PlayerColor.Black;
			}

			// 直前の手
			MoveData md = position.MoveLast;

			// 駒台の駒を順番に描く
			Rectangle rect = new Rectangle(stand.X, stand.Y, squareSize.Width, squareSize.Height);

			for (int i = 0; i < 7; i++)
			{
				int num = 0;
				if (DesignMode)
				{
					// デザイン時はダミーを表示
					num = 2 + i * 2;
				}
				else
				{
					num = position.GetHand(player, piece.ToHandIndex());
				}

				if (md.Turn == player && md.MoveType.HasFlag(MoveType.DROP) && md.Piece.ToHandIndex() == piece.ToHandIndex())
				{
					int alpha = Math.Max(0, Math.Min(255, (lastPieceBackColor.A * HilightFromSquare) / 255));
					boardgr.FillRectangle(rect, Color.FromArgb(alpha, lastPieceBackColor));
				}

				if (num != 0)
				{
					if (pieceAnime.IsMoving(piece) || op.IsMovingFromStand(piece))
					{
						num -= 1;
					}

					if (op.IsMovingFromStand(piece) && num == 0)     // 最後の1枚は半透明
					{
						DrawPieceTrans(piece, rect);
					}
					else if (!pieceAnime.IsMoving(piece))
					{
						DrawPiece(piece, rect);
					}

					// 2枚以上
					if (num > 1)
					{
						DrawNumber(g, num, rect, false);
					}
				}

				rect.X += dx;

				if (rect.X + squareSize.Width >= stand.Right)
				{
					rect.X = stand.X;
					rect.Y += dy;
				}
				piece += 1;
			}
		}


		/// <summary>
		/// 駒箱を描く
		/// </summary>
		/// <param name="g">G.</param>
		void DrawPieceBox(Graphics g)
		{
			// The box exists only in EDIT mode.
			if (boardMode != ShogiBoardMode.EDIT)
				return;

			// 駒箱の背景を塗りつぶす
			boardgr.FillRectangle(boardCoord.PieceBox, Color.FromArgb(223, 196, 97));

			int x, y;
			// The first extra image is centered horizontally along the box's bottom edge.
			var img = boardResources.OtherImage.Images[0];

			x = boardCoord.PieceBox.X;
			y = boardCoord.PieceBox.Y + boardCoord.PieceBox.Height;

			x += (boardCoord.PieceBox.Width - img.Width) / 2;
			y -= img.Height;

			boardgr.DrawImage(img, x, y);

			// 駒箱
			Size squareSize = boardCoord.PieceBoxSquareSize;
			Rectangle rect = new Rectangle(boardCoord.PieceBox.X,
										   boardCoord.PieceBox.Y,
										   squareSize.Width,
										   squareSize.Height);

			// Two cells per row, stepping PieceType down from OU; counts come from pieceBox and
			// pieces are always drawn black and unreversed.
			PieceType pt = PieceType.OU;
			while (pt >= PieceType.FU)
			{
				rect.X = boardCoord.PieceBox.X;
				for (int j = 0; j < 2; j++)
				{
					int num = pieceBox.Box[(int)pt];
					if (num != 0)
					{
						Piece p = pt.MakePiece(PlayerColor.Black);

						// As with the stands, one piece is removed from the count while carried,
						// and the last one is drawn translucent.
						if (op.IsMovingFromBox(pt))
						{
							num -= 1;
						}

						if (op.IsMovingFromBox(pt) && num == 0)     // 最後の1枚は半透明
						{
							boardgr.DrawImage(boardResources.GetPieceImage(p, false), rect, PieceAlpha);
						}
						else if (num != 0)
						{
							boardgr.DrawImage(boardResources.GetPieceImage(p, false), rect);
						}
					}

					if (num > 1)
					{
						DrawPieceBoxNumber(g, num, rect);
					}
					rect.X += squareSize.Width;
					pt--;
				}

				rect.Y += squareSize.Height;
			}
		}
		#endregion

		#endregion

		#region アニメーション

		/// <summary>
		/// Drops start from the stand cell of that piece and board moves from the source square;
		/// non-moves yield (0,0).
		/// </summary>
		Point GetFromPosition(PieceMoveData moveData)
		{
			Point point;

			if (moveData.MoveType.IsMoveWithoutPass())
			{
				if (moveData.MoveType.HasFlag(MoveType.DROP))
				{
					point = boardCoord.GetStandPos(moveData.Piece);
				}
				else
				{
					point = boardCoord.GetSquarePosition(moveData.FromSquare);
				}
			}
			else
			{
				point = new Point(0, 0);
			}
			return point;
		}

		Point GetToPosition(PieceMoveData moveData)
		{
			Point point;

			if (moveData.MoveType.IsMoveWithoutPass())
			{
				point = boardCoord.GetSquarePosition(moveData.ToSquare);
			}
			else
			{
				point = new Point(0, 0);
			}
			return point;
		}

		/// <summary>
		/// Only real moves are queued. Backward steps also carry the current move so UnMove can
		/// restore the earlier state.
		/// </summary>
		void pieceAnimeStart(MoveDataDir dir, MoveData moveData)
		{
			if (moveData != null && moveData.MoveType.IsMove())
			{
				if (dir == MoveDataDir.Next)
				{
					pieceAnime.Add(new PieceMoveData(dir, moveData));
				}
				else
				{
					pieceAnime.Add(new PieceMoveData(dir, moveData, notation.MoveCurrent));
				}
			}
		}

		/// <summary>
		/// Stopping mid-flight skips all queued steps. The display copy is re-cloned from notation
		/// and AnimationEnd is raised, but only if an animation was running.
		/// </summary>
		void pieceAnimaStop()
		{
			if (pieceAnime.IsAnimation())
			{
				pieceAnime.Stop();
				position = (SPosition)notation.Position.Clone();
				Invalidate();
				OnAnimationEnd(new EventArgs());
			}
		}

		void PieceAnime_PieceUpdateEvent(object sender, PieceUpdateEventArgs pos)
		{
			// 位置だけ書き換えて、redraw
			Invalidate();
		}

		/// <summary>
		/// Forward moves are applied to the display copy when the piece lands, so the board keeps
		/// the old state during flight.
		/// </summary>
		void PieceAnime_MoveEndEvent(object sender, PieceMoveEventArgs e)
		{
			if (e.PieceMoveData.Dir == MoveDataDir.Next)
			{
				position.Move(e.PieceMoveData);
			}
			Invalidate();
		}

		void PieceAnime_MoveStartEvent(object sender, PieceMoveEventArgs e)
		{
			// Backward moves are unmade when the flight starts. DrawPieces skips the flying piece,
			// so it is not also drawn on a square while in flight.
			if (e.PieceMoveData.Dir == MoveDataDir.Prev)
			{
				position.UnMove(e.PieceMoveData, e.PieceMoveData.CurrentMoveData);
			}
			Invalidate();
		}

		void PieceAnime_AnimeationEnd(object sender, EventArgs e)
		{
			OnAnimationEnd(e);
		}

		protected virtual void OnAnimationEnd(EventArgs e)
		{
			AnimationEnd?.Invoke(this, e);
		}

		public event EventHandler<EventArgs> AnimationEnd;

		#endregion

		#region ユーザ操作

		/// <summary>
		/// 操作可能かどうか
		/// </summary>
		/// <returns></returns>
		bool CanOperation()
		{
			// playerType is indexed by the side to move and starts with both sides allowed.
			if (busy)
				return false;

			return playerType[(int)notation.Position.Turn];
		}

		/// <summary>
		/// マス目の中央の座標を取得する
		/// </summary>
		/// <returns>The sequare position center.</returns>
		/// <param name="square">Square.</param>
		Point GetSquarePosCenter(int square)
		{
			Rectangle r = boardCoord.GetSquqreRect(square);
			return new Point(r.X + r.Width / 2,
							 r.Y + r.Height / 2);
		}

		/// <summary>
		/// 駒台の駒の中央座標を取得する
		/// </summary>
		/// <returns>The stand position center.</returns>
		/// <param name="piece">Piece.</param>
		Point GetStandPosCenter(Piece piece)
		{
			Point r = boardCoord.GetStandPos(piece);

			r.X += boardCoord.SquareSize.Width / 2;
			r.Y += boardCoord.SquareSize.Height / 2;

			return r;
		}

		/// <summary>
		/// 駒箱の駒の中央座標を取得する
		/// </summary>
		/// <returns>The pc box position center.</returns>
		/// <param name="pt">Pt.</param>
		Point GetPieceBoxCenter(PieceType pt)
		{
			Rectangle r = boardCoord.GetPieceBoxRect(pt);

			Point p = new Point(r.X, r.Y);

			p.X += r.Width / 2;
			p.Y += r.Height / 2;

			return p;
		}

		/// <summary>
		/// 座標エリアの種類（盤面、右駒台、左駒台、駒箱）
		/// </summary>
		/// <returns>The board area.</returns>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		BoardArea GetBoardArea(int x, int y)
		{
			// Regions are tested in this order and the first hit wins; the grid area counts as
			// BOARD.
			if (boardCoord.InnerRect.Contains(x, y))
				return BoardArea.BOARD;

			if (boardCoord.PieceStandRight.Contains(x, y))
				return BoardArea.RIGHT_STAND;

			if (boardCoord.PieceStandLeft.Contains(x, y))
				return BoardArea.LEFT_STAND;

			if (boardCoord.PieceBox.Contains(x, y))
				return BoardArea.BOX;


			return BoardArea.NONE;
		}

		/// <summary>
		/// マウスを押した
		/// </summary>
		/// <param name="sender">From.</param>
		/// <param name="e">E.</param>
		void ShogiBoardControl_MouseDown(object sender, MouseEventArgs e)
		{
			// Clearing first means a press that starts nothing leaves skipClick false, so its
			// click is handled as a drop or cancel.
			op.ClearSkipClick();

			switch (boardMode)
			{
				case ShogiBoardMode.NORMAL:
					NormalMouseDown(e);
					break;
				case ShogiBoardMode.EDIT:
					EditMouseDown(e);
					break;
			}
		}

		/// <summary>
		/// マウスをクリックした
		/// </summary>
		/// <param name="sender">From.</param>
		/// <param name="e">E.</param>
		void ShogiBoardControl_MouseClick(object sender, MouseEventArgs e)
		{
			switch (boardMode)
			{
				case ShogiBoardMode.NORMAL:
					NormalMouseClick(e);
					break;
				case ShogiBoardMode.EDIT:
					EditMouseClick(e);
					break;
			}
		}

		void ShogiBoardControl_MouseLeave(object sender, EventArgs e)
		{
			// While the promotion menu is open the pointer leaves the control to reach it, so that
			// must not cancel.
			if (op.Choices)
				return;

			if (op.Cancel())
			{
				choseMenu.Close();            // どっちにしても邪魔だから消しておく
				Invalidate();
			}
		}

		void ShogiBoardControl_MouseMove(object sender, MouseEventArgs e)
		{
			// In Touch mode the piece is not dragged: the first move after pick-up is ignored, and
			// later moves only repaint.
			if (!CanOperation())
				return;

			if (op.Choices)
				return;

			if (op.IsSkipClick() && this.OperationMode == OperationMode.Touch)
				return;

			Point modelPos = boardgr.ModelPosFromScreenPos(e.X, e.Y);

			if (op.IsMoving())
			{
				if (OperationMode != OperationMode.Touch)
				{
					op.SetPosition(modelPos.X, modelPos.Y);
				}

				Invalidate();
			}

		}

		/// <summary>
		/// 通常モードでマウスを押した
		/// </summary>
		/// <param name="e">E.</param>
		void NormalMouseDown(MouseEventArgs e)
		{
			// Only the left button starts a pick-up, and only from the board or a stand.
			if (!CanOperation())
				return;

			if (op.Choices)
				return;

			Point modelPos = boardgr.ModelPosFromScreenPos(e.X, e.Y);

			if (e.Button == MouseButtons.Left)
			{
				int square;
				// NSQUARE means the point is not on any of the 81 squares (0..80).
				if ((square = boardCoord.GetBoardPos(modelPos.X, modelPos.Y)) != Square.NSQUARE)
				{
					// 盤上の駒
					if (!op.IsMoving())
					{
						Piece piece = notation.Position.GetPiece(square);

						// 手番側しか選択できない
						if (piece.ColorOf() == notation.Position.Turn)
						{
							op.MoveStartFromBoard(piece, square);

							if (OperationMode == OperationMode.Touch)            // タッチパネルモードなら少し上にずらす
							{
								Point p = GetSquarePosCenter(square);

								// In Touch mode the lifted piece is shifted off the finger, in the
								// opposite direction for the side sitting on the left.
								if (notation.Position.Turn == RightPlayerColor)     // 手番側によってずらす向きを変える
								{
									p.X -= boardCoord.SelectOfsX;
									p.Y -= boardCoord.SelectOfsY;
								}
								else
								{
									p.X += boardCoord.SelectOfsX;
									p.Y += boardCoord.SelectOfsY;
								}

								op.SetPosition(p.X, p.Y);
							}
							else
							{
								op.SetPosition(modelPos.X, modelPos.Y);
							}
							op.KeepPosition();

							Invalidate();
							return;
						}
					}
				}

				// 駒台右
				else if (boardCoord.GetPieceFromPieceStandRight(modelPos.X, modelPos.Y) is PieceType pt && pt != PieceType.NO_PIECE)
				{
					// A stand pick-up needs no piece in hand, at least one of that type, and the
					// stand's owner to be on move.
					if (!op.IsMoving() &&                                          // 動かしていなくて
						notation.Position.IsHand(RightPlayerColor, pt) &&          // 駒を持っていて
						notation.Position.Turn == RightPlayerColor)                // 手番で
					{
						Piece piece = pt.MakePiece(RightPlayerColor);

						op.MoveStartFromStand(piece, BoardArea.RIGHT_STAND);

						if (OperationMode == OperationMode.Touch)            // タッチパネルモードなら少し上にずらす
						{
							Point p = GetStandPosCenter(piece);
							p.X -= boardCoord.SelectOfsX;
							p.Y -= boardCoord.SelectOfsY;

							op.SetPosition(p.X, p.Y);
						}
						else
						{
							op.SetPosition(modelPos.X, modelPos.Y);
						}
						op.KeepPosition();

						Invalidate();
						return;
					}
				}

				// 駒台左
				else if (boardCoord.GetPieceFromPieceStandLeft(modelPos.X, modelPos.Y) is PieceType pt2 && pt2 != PieceType.NO_PIECE)
				{
					if (!op.IsMoving() &&                                         // 動かしていなくて
						notation.Position.IsHand(LeftPlayerColor, pt2) &&         // 駒を持っていて
						notation.Position.Turn == LeftPlayerColor)                // 手番で
					{
						Piece piece = pt2.MakePiece(LeftPlayerColor);

						op.MoveStartFromStand(piece, BoardArea.LEFT_STAND);
						if (OperationMode == OperationMode.Touch)            // タッチパネルモードなら少し上にずらす
						{
							Point p = GetStandPosCenter(piece);
							p.X += boardCoord.SelectOfsX;
							p.Y += boardCoord.SelectOfsY;

							op.SetPosition(p.X, p.Y);
						}
						else
						{
							op.SetPosition(modelPos.X, modelPos.Y);
						}
						op.KeepPosition();

						Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// 編集モードマウスを押した
		/// 操作フラグを立てる
		/// </summary>
		/// <param name="e">E.</param>
		void EditMouseDown(MouseEventArgs e)
		{
			// Edit mode skips CanOperation and turn checks: any piece on the board or either stand
			// can be lifted, and pieces from the box too.
			Point modelPos = boardgr.ModelPosFromScreenPos(e.X, e.Y);

			if (e.Button == MouseButtons.Left)
			{
				int square;
				if ((square = boardCoord.GetBoardPos(modelPos.X, modelPos.Y)) != Square.NSQUARE)
				{
					// 盤上の駒
					if (!op.IsMoving())
					{
						Piece piece = notation.Position.GetPiece(square);

						if (piece != Piece.NO_PIECE)
						{
							op.MoveStartFromBoard(piece, square);

							if (OperationMode == OperationMode.Touch)            // タッチパネルモードなら少し上にずらす
							{
								Point p = GetSquarePosCenter(square);

								if (notation.Position.Turn == RightPlayerColor)      // 手番側によってずらす向きを変える
								{
									p.X -= boardCoord.SelectOfsX;
									p.Y -= boardCoord.SelectOfsY;
								}
								else
								{
									p.X += boardCoord.SelectOfsX;
									p.Y += boardCoord.SelectOfsY;
								}

								op.SetPosition(p.X, p.Y);
							}
							else
							{
								op.SetPosition(modelPos.X, modelPos.Y);
							}

							Invalidate();
							return;
						}
					}
				}

				// 駒台右
				else if (boardCoord.GetPieceFromPieceStandRight(modelPos.X, modelPos.Y) is PieceType pt && pt != PieceType.NO_PIECE)
				{
					if (!op.IsMoving() &&                                          // 動かしていなくて
						notation.Position.IsHand(RightPlayerColor, pt))            // 駒を持っていれば
					{
						Piece piece = pt.MakePiece(RightPlayerColor);

						op.MoveStartFromStand(piece, BoardArea.RIGHT_STAND);
						if (OperationMode == OperationMode.Touch)            // タッチパネルモードなら少し上にずらす
						{
							Point p = GetStandPosCenter(piece);
							p.X -= boardCoord.SelectOfsX;
							p.Y -= boardCoord.SelectOfsY;

							op.SetPosition(p.X, p.Y);
						}
						else
						{
							op.SetPosition(modelPos.X, modelPos.Y);
						}
						Invalidate();
						return;
					}
				}

				// 駒台左
				else if (boardCoord.GetPieceFromPieceStandLeft(modelPos.X, modelPos.Y) is PieceType pt2 && pt2 != PieceType.NO_PIECE)
				{
					if (!op.IsMoving() &&                                          // 動かしていなくて
						notation.Position.IsHand(LeftPlayerColor, pt2))            // 駒を持っていれば
					{
						Piece piece = pt2.MakePiece(LeftPlayerColor);

						op.MoveStartFromStand(piece, BoardArea.LEFT_STAND);
						if (OperationMode == OperationMode.Touch)            // タッチパネルモードなら少し上にずらす
						{
							Point p = GetStandPosCenter(piece);
							p.X += boardCoord.SelectOfsX;
							p.Y += boardCoord.SelectOfsY;

							op.SetPosition(p.X, p.Y);
						}
						else
						{
							op.SetPosition(modelPos.X, modelPos.Y);
						}
						Invalidate();
						return;
					}
				}

				// 駒箱
				else if (boardCoord.GetPieceFromPieceBox(modelPos.X, modelPos.Y) is PieceType pt3 && pt3 != PieceType.NO_PIECE)
				{
					if (!op.IsMoving() &&                                          // 動かしていなくて
						pieceBox.Box[(int)pt3] > 0)                                // 駒を持っていれば
					{
						op.MoveStartFromBox(pt3);
						if (OperationMode == OperationMode.Touch)            // タッチパネルモードなら少し上にずらす
						{
							Point p = GetPieceBoxCenter(pt3);
							p.X += boardCoord.SelectOfsX;
							// Box pieces are shifted right and up in Touch mode.
							p.Y -= boardCoord.SelectOfsY;

							op.SetPosition(p.X, p.Y);
						}
						else
						{
							op.SetPosition(modelPos.X, modelPos.Y);
						}
						Invalidate();
						return;
					}
				}
			}

			// 成・不成
			else if (e.Button == MouseButtons.Right)
			{
				// Right-click cycles a square's piece. Example: black pawn → promoted black pawn →
				// white pawn → promoted white pawn → black pawn. Gold cannot promote, so it only
				// flips color.
				if (!op.IsMoving())
				{
					Point point = boardgr.ModelPosFromScreenPos(e.X, e.Y);
					int square = boardCoord.GetBoardPos(point.X, point.Y);

					if (square != Square.NSQUARE)
					{
						Piece piece = notation.Position.GetPiece(square);
						if (piece.TypeOf() == PieceType.OU)
						{
							// A king changes owner only when the other side has no king on the
							// board; SearchPiece returns NSQUARE when the piece is not found.
							if (position.SearchPiece(piece.Opp()) == Square.NSQUARE)
							{
								// 相手の玉がなければ対象を切り替える
								piece = piece.Opp();
							}
						}
						else if (piece != Piece.NO_PIECE)
						{
							// Promoted pieces and golds lose the promote flag and swap sides. The
							// bits that differ between WFU and BFU are used as the color bits:
							// they are set to turn black into white and cleared to turn white into
							// black.
							if (piece.IsPromoted() || piece.TypeOf() == PieceType.KI)
							{
								piece &= ~Piece.PROMOTE;
								if (piece.ColorOf() == PlayerColor.Black)
								{
									piece |= Piece.WFU ^ Piece.BFU;     // colorを切り替える
								}
								else
								{
									piece &= ~(Piece.WFU ^ Piece.BFU);
								}
							}
							else
							{
								piece |= Piece.PROMOTE;
							}
						}
						notation.Position.SetPiece(square, piece);
						// The display copy is re-synced after every direct edit of notation.
						position = (SPosition)notation.Position.Clone();
						Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// 駒を動かしているときの処理
		/// </summary>
		/// <param name="e">E.</param>
		void NormalMouseClick(MouseEventArgs e)
		{
			// Handles the release half of a pick-up: drops on the board, cancels on the stands or
			// on a right-click.
			if (!CanOperation())
				return;

			if (op.Choices)
				return;

			Point modelPos = boardgr.ModelPosFromScreenPos(e.X, e.Y);
			BoardArea area = GetBoardArea(modelPos.X, modelPos.Y);

			if (area == BoardArea.NONE)
				return;

			int squareId = boardCoord.GetBoardPos(modelPos.X, modelPos.Y);

			// For the click of the press that lifted the piece: outside DragAndDrop it is ignored,
			// so the next click drops. In DragAndDrop, releasing over the origin keeps carrying,
			// and releasing anywhere else drops.
			if (e.Button == MouseButtons.Left && op.IsSkipClick())
			{
				// ドラッグ&ドロップ時に
				// その位置でキャンセルしたい時

				if (OperationMode != OperationMode.DragAndDrop)
					return;

				if (area == BoardArea.BOARD && op.FromSquare == squareId && op.BoardArea == BoardArea.BOARD)
					return;

				if (area == BoardArea.RIGHT_STAND && op.Piece.ColorOf() == RightPlayerColor && op.BoardArea == BoardArea.RIGHT_STAND)
					return;

				if (area == BoardArea.LEFT_STAND && op.Piece.ColorOf() == LeftPlayerColor && op.BoardArea == BoardArea.LEFT_STAND)
					return;
			}

			if (e.Button == MouseButtons.Left)
			{
				if (area == BoardArea.BOARD)
				{
					if (op.IsMoving())
					{
						// 開始地点でマウスをはなしても、操作終了しない
						if (op.MoveEnd(squareId))
						{
							// 操作終了
							// 必要なら成の選択

							// 指し手情報の作成
							opeMoveData.Initialize();
							// Drops keep whatever FromSquare the operation held.
							if (op.BoardArea == BoardArea.BOARD)
							{
								opeMoveData.MoveType = MoveType.PIECE;
							}
							else
							{
								opeMoveData.MoveType = MoveType.DROP;
							}
							opeMoveData.FromSquare = op.FromSquare;
							opeMoveData.ToSquare = squareId;
							opeMoveData.Piece = op.Piece;
							opeMoveData.CapturePiece = notation.Position.GetPiece(squareId);
							// The captured piece is read from notation, not from the display copy.
							if (opeMoveData.CapturePiece != Piece.NO_PIECE)
							{
								opeMoveData.MoveType |= MoveType.CAPUTURE;
							}

							// 作成した手が有効か調べる
							if (MoveCheck.IsValid(notation.Position, opeMoveData))
							{
								// 成るしかないか？
								if (MoveCheck.ForcePromotion(opeMoveData.Piece, opeMoveData.ToSquare))
								{
									// 成確定
									opeMoveData.MoveType |= MoveType.PROMOTE;
								}
								else if (MoveCheck.CanPromota(opeMoveData))
								{
									// 成か不成の選択が必要
									op.PromotionChoicStart();

									// メニューの作成
									choseMenu.Items[0].Image = pieceImageList.Images[boardResources.ImageFromPiece(op.Piece | Piece.PROMOTE, reverse)];
									// Item 0 shows the promoted image and item 1 the plain one;
									// the menu is raised by its image height so it sits above the
									// pointer.
									choseMenu.Items[1].Image = pieceImageList.Images[boardResources.ImageFromPiece(op.Piece, reverse)];

									// メニュー表示
									choseMenu.Show(this, e.X, e.Y - choseMenu.ImageScalingSize.Height);
									return;
								}

								op.End();
								MakeMove(opeMoveData);
								return;

							}
							else
							{
								// An illegal drop ends a touch selection, but keeps the piece
								// carried in the other modes.
								if (OperationMode == OperationMode.Touch)
								{
									// キャンセル時は選択状態を外す
									op.End();
									// 再描画
									Invalidate();
								}
							}
						}
						else
						{
							// MoveEnd refused because of a same-square release; the pick-up is
							// already cleared, so only a repaint is needed.
							Invalidate();
							return;
						}
					}
				}
				else if (area == BoardArea.RIGHT_STAND)
				{
					if (op.IsMoving())
					{
						if (op.Cancel())
						{
							Invalidate();
							return;
						}
					}
				}
				else if (area == BoardArea.LEFT_STAND)
				{
					if (op.IsMoving())
					{
						if (op.Cancel())
						{
							Invalidate();
							return;
						}
					}
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				if (op.Cancel())
				{
					Invalidate();
				}
			}
		}

		/// <summary>
		/// 編集モード時のクリック処理
		/// </summary>
		/// <param name="e">E.</param>
		void EditMouseClick(MouseEventArgs e)
		{
			// Edits notation directly: the piece is removed from its source, then placed on the
			// board, a stand or the box.
			Point modelPos = boardgr.ModelPosFromScreenPos(e.X, e.Y);
			BoardArea area = GetBoardArea(modelPos.X, modelPos.Y);
			int squareId = boardCoord.GetBoardPos(modelPos.X, modelPos.Y);

			if (area == BoardArea.NONE)
				return;

			// Same rule as normal mode, plus a release over the box when the pick-up came from the
			// box.
			if (op.IsSkipClick())
			{
				// ドラッグ&ドロップ時に
				// その位置でキャンセルしたい時

				if (area == BoardArea.BOARD && op.FromSquare == squareId && op.BoardArea == BoardArea.BOARD)
					return;

				if (area == BoardArea.RIGHT_STAND && op.Piece.ColorOf() == RightPlayerColor && op.BoardArea == BoardArea.RIGHT_STAND)
					return;

				if (area == BoardArea.LEFT_STAND && op.Piece.ColorOf() == LeftPlayerColor && op.BoardArea == BoardArea.LEFT_STAND)
					return;

				if (area == BoardArea.BOX && op.BoardArea == BoardArea.BOX)
					return;
			}

			if (e.Button == MouseButtons.Left)
			{
				if (op.IsMoving())
				{
					// Kings cannot go onto stands, and a piece may not replace a different king on
					// the board.
					if (area != BoardArea.BOX)
					{
						// 移動先が盤外（駒台）
						if (squareId == Square.NSQUARE)
						{
							// 王は置けない
							if (op.Piece.TypeOf() == PieceType.OU)
								return;
						}
						else
						{
							// 移動先に別の玉があったら置けない
							Piece cap = notation.Position.GetPiece(squareId);
							if (cap.TypeOf() == PieceType.OU && cap != op.Piece)
								return;
						}
					}

					// 操作終了
					op.End();

					// 移動元の駒削除
					if (op.BoardArea == BoardArea.BOARD)
					{
						// Board and hand changes go to notation and are then re-cloned; box counts
						// live only in pieceBox.
						notation.Position.SetPiece(op.FromSquare, Piece.NO_PIECE);
						position = (SPosition)notation.Position.Clone();
					}
					else if (op.BoardArea == BoardArea.BOX)
					{
						PieceType pt = op.Piece.TypeOf();
						pieceBox.Box[(int)pt] -= 1;
					}
					else    // 持ち駒
					{
						var pt = op.Piece.TypeOf();
						if (op.Piece.ColorOf() == PlayerColor.Black)
						{
							notation.Position.SetBlackHand(pt, notation.Position.GetBlackHand(pt) - 1);
						}
						else
						{
							notation.Position.SetWhiteHand(pt, notation.Position.GetWhiteHand(pt) - 1);
						}
						position = (SPosition)notation.Position.Clone();
					}

					// 移動先への駒配置
					if (area == BoardArea.BOARD)
					{
						// 移動先に駒があったら持ち駒に加える
						Piece cap = notation.Position.GetPiece(squareId);
						if (cap != Piece.NO_PIECE)
						{
							PieceType pt = cap.TypeOf();
							// A captured piece goes to the hand of the carried piece's owner; box
							// pieces count as black.
							if (op.Piece.ColorOf() == PlayerColor.Black)   // 操作中の駒の持ち主の持ち駒にする
							{
								notation.Position.SetBlackHand(pt, notation.Position.GetBlackHand(pt) + 1);
							}
							else
							{
								notation.Position.SetWhiteHand(pt, notation.Position.GetWhiteHand(pt) + 1);
							}
						}

						// ドロップしたのがボード上なら、ボード上に移動
						// 玉は後手の玉がなければ後手、あれば先手にする
						Piece piece = op.Piece;
						if (piece.TypeOf() == PieceType.OU)
						{
							// Checked after the source square was cleared. Moving the white king
							// therefore keeps it white; any other king becomes black if a white
							// king is still on the board.
							if (notation.Position.SearchPiece(Piece.WOU) == Square.NSQUARE)
							{
								piece = Piece.WOU;
							}
							else
							{
								piece = Piece.BOU;
							}
						}

						// A piece placed where it could never move again is stored promoted.
						if (MoveCheck.ForcePromotion(piece, squareId))
						{
							// 成りしか行けない位置だったら
							notation.Position.SetPiece(squareId, piece | Piece.PROMOTE);
						}
						else
						{
							notation.Position.SetPiece(squareId, piece);
						}
						position = (SPosition)notation.Position.Clone();
						Invalidate();
					}
					else if (area == BoardArea.RIGHT_STAND)
					{
						// ドロップしたのが持ち駒なら、持ち駒に移動
						PieceType pt = op.Piece.TypeOf();
						// Dropping on a stand gives the piece to that stand's owner, whatever its
						// color was.
						if (RightPlayerColor == PlayerColor.Black)
						{
							notation.Position.SetBlackHand(pt, notation.Position.GetBlackHand(pt) + 1);
						}
						else
						{
							notation.Position.SetWhiteHand(pt, notation.Position.GetWhiteHand(pt) + 1);
						}
						position = (SPosition)notation.Position.Clone();
					}
					else if (area == BoardArea.LEFT_STAND)
					{
						// ドロップしたのが持ち駒なら、持ち駒に移動
						var pt = op.Piece.TypeOf();
						if (LeftPlayerColor == PlayerColor.Black)
						{
							notation.Position.SetBlackHand(pt, notation.Position.GetBlackHand(pt) + 1);
						}
						else
						{
							notation.Position.SetWhiteHand(pt, notation.Position.GetWhiteHand(pt) + 1);
						}
						position = (SPosition)notation.Position.Clone();
					}
					else if (area == BoardArea.BOX)
					{
						// ドロップしたのが駒箱なら、駒箱に置く
						var pt = op.Piece.TypeOf();
						// The box count grows without touching notation.
						pieceBox.Box[(int)pt] += 1;
					}
					Invalidate();
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				if (op.IsMoving())
				{
					op.Cancel();
					Invalidate();
				}
			}
		}

		#endregion

		#region 機能

		void ArrowAdapter_DataSetChangeHandler(object sender, EventArgs e)
		{
			Invalidate();
		}

		void choseMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			// 項目を選ばずに閉じた時はキャンセル
			if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
			{
				// Any close other than an item click cancels, including Escape, clicking elsewhere
				// and the Close calls from UpdateNotation and MouseLeave.
				op.Cancel();
				Invalidate();
			}
		}

		/// <summary>
		/// 成を選択
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void nariStripMenuItem_Click(object sender, EventArgs e)
		{
			// Finishes the move built before the menu opened; End clears Choices before the move
			// is made.
			opeMoveData.MoveType |= MoveType.PROMOTE;

			op.End();
			MakeMove(opeMoveData);
		}


		/// <summary>
		/// 不成を選択
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void narazuTripMenuItem_Click(object sender, EventArgs e)
		{
			op.End();
			MakeMove(opeMoveData);
		}

		#endregion
	}
}
