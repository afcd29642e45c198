/*
 * Draws one game record as a fixed-layout row: date, tournament, move count with result, opening,
 * side labels with a winner circle, player names and titles, a star mark, handicap and file path.
 * Property setters only store values (most also call Invalidate), and KifuInfoControl_Paint does
 * all layout at paint time by scaling the static rectangles and splitting the row at x = Width -
 * rightSize. The splitter methods expose that one split point under number 0, so a containing list
 * can read and set it. Mouse handlers track hover over the row and over the star area, and the
 * BackColor getter picks the selection, hover or plain colour whenever the row is painted.
 */
using ShogiExplorer.Properties;
using ShogiLib;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
	/// <summary>
	/// 棋譜情報表示のユーザーコントロール
	/// </summary>
	public partial class KifuInfoControl : Control, ICustomListViewItemControl, IMyStyle
	{
		/// <summary>★領域</summary>
		public const int KifuInfoControlMarkId = 0;

		/// <summary>マウスカーソルの背景色</summary>
		private static readonly Color LightMouseOverColor = ThemeColor.LightMouseOverColor;
		/// <summary>選択時の背景色</summary>
		private static readonly Color LightSelectColor = ThemeColor.LightMenuHilight;
		/// <summary>マウスカーソルの背景色</summary>
		private static readonly Color DarkMouseOverColor = ThemeColor.DarkMouseOverColor;
		/// <summary>選択時の背景色</summary>
		private static readonly Color DarkSelectColor = ThemeColor.DarkMenuHilight;

		/// <summary>棋譜(日付)表示領域</summary>
		private static readonly Rectangle DateRect = new Rectangle(2, 2, 95, 12);
		/// <summary>棋譜(表題)表示領域</summary>
		private static readonly Rectangle TournamentRect = new Rectangle(106, 2, 200, 12);
		/// <summary>棋譜(総手数)表示領域</summary>
		private static readonly Rectangle ResultRect = new Rectangle(0, 2, 100, 12);
		/// <summary>棋譜(戦法)表示領域</summary>
		private static readonly Rectangle OepningRect = new Rectangle(110, 2, 188, 12);
		/// <summary>棋譜(先手)表示領域</summary>
		private static readonly Rectangle BlackLabelRect = new Rectangle(2, 18, 40, 18);
		/// <summary>棋譜(先手〇)表示領域</summary>
		private static readonly Rectangle BlackWinnerRect = new Rectangle(42, 18, 24, 18);
		/// <summary>棋譜(先手名)表示領域</summary>
		private static readonly Rectangle BlackNameRect = new Rectangle(60, 18, 255, 18);
		/// <summary>棋譜(先手称号)表示領域</summary>
		private static readonly Rectangle BlackTagsRect = new Rectangle(0, 22, 100, 12);
		/// <summary>棋譜(後手)表示領域</summary>
		private static readonly Rectangle WhiteLabelRect = new Rectangle(2, 40, 40, 18);
		/// <summary>棋譜(後手〇)表示領域</summary>
		private static readonly Rectangle WhiteWinnerRect = new Rectangle(42, 40, 24, 18);
		/// <summary>棋譜(後手名)表示領域</summary>
		private static readonly Rectangle WhiteNameRect = new Rectangle(60, 40, 255, 18);
		/// <summary>棋譜(後手称号)表示領域</summary>
		private static readonly Rectangle WhiteTagsRect = new Rectangle(0, 44, 100, 12);
		/// <summary>棋譜(★マーク)表示領域</summary>
		private static readonly Rectangle MarkRect = new Rectangle(2, 62, 17, 12);
		/// <summary>棋譜(ファイル名)表示領域</summary>
		private static readonly Rectangle FileNameRect = new Rectangle(23, 62, 500, 12);
		/// <summary>棋譜(ハンデ)表示領域</summary>
		private static readonly Rectangle HandicapRect = new Rectangle(222, 62, 78, 12);

		private const int ControlMargin = 5;              // マージン
		/// <summary>
		/// The only splitter number this control recognises; every splitter method returns -1 or
		/// does nothing for any other number.
		/// </summary>
		private const int BaseSplitterNo = 0;             // スプリット移動ナンバー

		/// <summary>
		/// The DateTime default value, which the DateTime setter treats as "no date" and replaces
		/// with the placeholder text.
		/// </summary>
		private static DateTime defaultTime = default(DateTime);
		private bool isMouseOver = false;  // カーソルがコントロールに乗っているかを判定するフラグ
		private bool selected = false;     // 選択されているかを判定するフラグ
		private MyStyle mystyle;
		private Color mouseOverColor = LightMouseOverColor; // マウスカーソルの背景色
		private Color selectColor = LightSelectColor;       // 選択時の背景色
		private string fileNameText = string.Empty; // ファイル名
		private string dateTimeText = string.Empty; // 棋譜日付
		private string tournamentText;     // 棋戦
		private int numberOfMoves;         // 総手数
		private string resultText;         // 結果
		private PlayerColor winner = PlayerColor.None; // 勝者
		private string handicapText;       // ハンデ
		private string blackLabelText = Resources.black_Text;     // 先手ラベル
		private string openingText;        // 戦法
		private string blackTagsText;      // 先手称号
		private string whiteTagsText;      // 後手称号
		private string blackNameText;      // 先手名
		private string whiteLabelText = Resources.white_Text;     // 後手ラベル
		private string whiteNameText;      // 後手名
		private bool mark;                 // ★
		private bool markMouseOver;        // マウスカーソルが★上にあるか
		private Color labelColor = SystemColors.GrayText; // ラベル用テキスト色
		private Color markBackColor = Color.Transparent; // ★背景色
		private Color markColor = SystemColors.ControlLight; // ★テキスト色
		private Color markEnBackColor = Color.SteelBlue;	// ★背景色(★時)
		private Color markEnColor = Color.Gold;			// ★テキスト色(★時)
		private Color markMouseOverColor = Color.LightSteelBlue; // ★背景色(カーソル上)
		/// <summary>
		/// Recomputed on every paint; until the first paint both stay 1, so GetArea and
		/// SetMarkMouseOver use the unscaled rectangles.
		/// </summary>
		private float scaleWidth = 1;
		private float scaleHeight = 1;

		/// <summary>
		/// Width of the right column, measured in from the control's right edge; the split point in
		/// control coordinates is Width - rightSize.
		/// </summary>
		private int rightSize;              // スプリッタ右領域ｻｲｽﾞ
		private Font nameFont;              // 名称フォント
		private float defaultFontSize;      // Fontの高さ
		private int defaultHeight;          // Heigtの高さ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public KifuInfoControl()
		{
			// VisualStudioマネージド デザイナーが必要
			InitializeComponent();
			// Paint draws into an off-screen buffer first, so the many DrawText calls appear at
			// once.
			DoubleBuffered = true;

			TabStop = false;

			// With the designer minimum of 620 this gives 310, so the row starts split in half.
			rightSize = MinimumSize.Width / 2;
			nameFont = new Font("MS UI Gothic", 12f);

			// Fills every field through the setters, which sets the placeholder date and the
			// default side labels.
			if (!this.DesignMode)
			{
				InitializeControl();
			}

			// 倍率算出用の基準値を保持
			defaultFontSize = Font.Height;
			// These are read after InitializeComponent, so they hold the starting font height and
			// the starting height (76). Paint divides by them to get its scale factors.
			defaultHeight = this.Height;
		}

		[System.ComponentModel.Category("My Style"),
		 System.ComponentModel.DefaultValue(MyStyle.Light)]
		public MyStyle Style
		{
			get { return this.mystyle; }
			set
			{
				// Setting the current style again does nothing.
				if (this.mystyle != value)
				{
					this.mystyle = value;
					this.UpdateStyle(this.mystyle, null);
				}
			}
		}

		/// <summary>
		/// 背景色
		/// </summary>
		public override Color BackColor
		{
			get
			{
				// Selection wins over hover, and hover wins over the stored colour; the setter
				// only changes the stored colour, which ApplyStyle reads back through
				// base.BackColor.
				if (Selected)
				{
					return selectColor;
				}
				else if (isMouseOver)
				{
					return mouseOverColor;
				}
				else
				{
					return base.BackColor;
				}
			}
			set
			{
				base.BackColor = value;
			}
		}

		/// <summary>
		/// ファイルパス
		/// </summary>
		public string FileName
		{
			get
			{
				return this.fileNameText;
			}
			set
			{
				if (this.fileNameText != value)
				{
					this.fileNameText = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// 日付
		/// </summary>
		public DateTime DateTime
		{
			set
			{
				string dateTime = string.Empty;
				// The default DateTime shows Resources.date_Text. Any other value is formatted
				// with the format string in Resources.dateTime_Text, and only a change in the
				// formatted text causes a repaint.
				if (value.Equals(defaultTime))
				{
					dateTime = Resources.date_Text;
				}
				else
				{
					dateTime = value.ToString(Resources.dateTime_Text);
				}

				if (this.dateTimeText != dateTime)
				{
					this.dateTimeText = dateTime;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// 棋戦
		/// </summary>
		public string Tournament
		{
			set
			{
				if (tournamentText != value)
				{
					tournamentText = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// 総手数
		/// </summary>
		public int NumberOfMoves
		{
			set
			{
				if (numberOfMoves != value)
				{
					numberOfMoves = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// 結果
		/// </summary>
		public string Result
		{
			set
			{
				if (resultText != value)
				{
					resultText = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// 勝者
		/// </summary>
		public PlayerColor Winner
		{
			set
			{
				if (winner != value)
				{
					winner = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// ハンデ
		/// </summary>
		public string Handicap
		{
			set
			{
				if (handicapText != value)
				{
					handicapText = value;
					// Empty, "平手" or "その他" keep the normal black/white side labels; any other
					// handicap name switches both labels to the simote/kamite texts. The labels
					// are recomputed only when the handicap text changes.
					if (string.IsNullOrEmpty(value) || value == "平手" || value == "その他")
					{
						blackLabelText = Resources.black_Text;
						whiteLabelText = Resources.white_Text;
					}
					else
					{
						blackLabelText = Resources.simote_Text;
						whiteLabelText = Resources.kamite_Text;
					}
					Invalidate();
				}
			}
		}

		/// <summary>
		/// 先手
		/// </summary>
		public string Black
		{
			set
			{
				// Unlike most setters, this one does not call Invalidate, so a new name appears at
				// the next repaint from some other cause; the same holds for White.
				if (blackNameText != value)
				{
					blackNameText = value;
				}
			}
		}

		/// <summary>
		/// 後手
		/// </summary>
		public string White
		{
			set
			{
				if (whiteNameText != value)
				{
					whiteNameText = value;
				}
			}
		}

		/// <summary>
		/// 戦法
		/// </summary>
		public string Opening
		{
			set
			{
				if (openingText != value)
				{
					openingText = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// 先手称号
		/// </summary>
		public string BlackTags
		{
			set
			{
				// Repaints on every assignment, even when the text is the same.
				blackTagsText = value;
				Invalidate();
			}
		}

		/// <summary>
		/// 後手称号
		/// </summary>
		public string WhiteTags
		{
			set
			{
				whiteTagsText = value;
				Invalidate();
			}
		}

		/// <summary>
		/// ★の有無
		/// </summary>
		public bool Mark
		{
			set
			{
				if (mark != value)
				{
					mark = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// ★利用可否
		/// </summary>
		public bool EnableMark { get; set; }

		/// <summary>
		/// 棋譜情報棒の選択状況
		/// </summary>
		public bool Selected
		{
			set
			{
				// Repaints on every assignment; the BackColor getter reads this flag at paint
				// time.
				selected = value;
				updateBackColor();
			}
			get
			{
				return selected;
			}
		}

		/// <summary>
		/// カーソルによる選択状況
		/// </summary>
		public bool CursorSelected
		{
			set
			{
				// When true, Paint draws a one-pixel black frame around the whole row.
				this.cursorSelected = value;
				updateBackColor();
			}
			get
			{
				return cursorSelected;
			}
		}
		bool cursorSelected = false;

		/// <summary>
		/// 項目番号
		/// </summary>
		public int No { get; set; }

		/// <summary>
		/// コンポーネント本体の属性の初期化
		/// </summary>
		public void InitializeControl()
		{
			// Routes every reset through the setters, so Handicap = "" also restores the
			// black/white labels and the date shows its placeholder.
			DateTime = defaultTime;
			Tournament = string.Empty;
			Result = string.Empty;
			Opening = string.Empty;
			Winner = PlayerColor.None;
			Black = string.Empty;
			White = string.Empty;
			FileName = string.Empty;
			Handicap = string.Empty;
			BlackTags = string.Empty;
			WhiteTags = string.Empty;
			Mark = false;
		}

		/// <summary>
		/// スプリッタ番号の取得
		/// </summary>
		/// <param name="x">マウスカーソルのｘ座標</param>
		/// <param name="y">マウスカーソルのｙ座標</param>
		/// <returns></returns>
		public int GetSplitterNo(int x, int y)
		{
			int rightwidth = rightSize;
			float scale = this.scaleWidth;

			// Hit test against Right (Left + Width) minus rightSize, with a tolerance of 2 *
			// scaleWidth; y is ignored. Example: Left 0, Width 620, rightSize 310, scale 1 gives 0
			// for any x from 308 to 312.
			if ((Math.Abs((Right - rightwidth) - x) <= (2 * scale)))
			{
				return BaseSplitterNo;
			}
			return -1;
		}

		/// <summary>
		/// スプリッタの値の設定
		/// </summary>
		/// <param name="no">スプリッタ番号</param>
		/// <param name="value">移動値</param>
		public void SetSplitterValue(int no, int value)
		{
			if (no == BaseSplitterNo)
			{
				// Sets the right-column width directly; GetSplitterPosition then reports Width -
				// value.
				rightSize = value;
				Invalidate();
			}
		}

		/// <summary>
		/// スプリッタの値の取得
		/// </summary>
		/// <param name="no">スプリッタ番号</param>
		public int GetSplitterValue(int no)
		{
			if (no == BaseSplitterNo)
			{
				return rightSize;
			}
			return -1;
		}

		/// <summary>
		/// スプリッタの位置を取得
		/// </summary>
		/// <param name="no">スプリッタ番号</param>
		/// <returns>スプリッタ位置</returns>
		public int GetSplitterPosition(int no)
		{
			if (no == BaseSplitterNo)
			{
				return (Width - rightSize);
			}
			return -1;
		}

		/// <summary>
		/// スプリッタの位置を移動
		/// </summary>
		/// <param name="no">スプリッタ番号</param>
		/// <param name="diff">移動値</param>
		public void MoveSplitterPosition(int no, int diff)
		{
			// A positive diff moves the split point right by shrinking the right column. No range
			// check is made and nothing is repainted here.
			if (no == BaseSplitterNo)
				rightSize -= diff;
		}

		/// <summary>
		/// 指定した座標の領域を取得
		/// </summary>
		/// <param name="x">ｘ座標</param>
		/// <param name="y">ｙ座標</param>
		/// <returns>領域ID(該当なしは-1)</returns>
		public int GetArea(int x, int y)
		{
			// Uses the scale from the last paint. Only the star area is reported, and only while
			// EnableMark is true; everywhere else the result is -1.
			Rectangle markRect = ScaleRect(MarkRect, this.scaleWidth, this.scaleHeight);
			if (EnableMark)
			{
				if (markRect.Contains(x, y))
				{
					return KifuInfoControlMarkId;
				}
			}
			return -1;
		}

		private void updateBackColor()
		{
			Invalidate();
		}

		/// <summary>
		/// Rectangleを倍率を考慮して取得
		/// </summary>
		/// <param name="rect">座標</param> 
		/// <param name="scaleWidth">幅の倍率</param>
		/// <param name="scaleHeight">高さの倍率</param>
		/// <returns>倍率を考慮した座標</returns>
		private Rectangle ScaleRect(Rectangle rect, float scaleWidth, float scaleHeight)
		{
			// Each value is truncated by the int cast. Example: MarkRect (2, 62, 17, 12) at scale
			// 1.25 becomes (2, 77, 21, 15).
			return new Rectangle((int)(rect.X * scaleWidth), (int)(rect.Y * scaleHeight), (int)(rect.Width * scaleWidth), (int)(rect.Height * scaleHeight));
		}

		/// <summary>
		/// 全体
		/// </summary>
		private void KifuInfoControl_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			// 画面dpiと標準フォントサイズを参照して倍率を生成する
			this.scaleWidth = this.Font.Height / defaultFontSize * g.DpiX / 96;
			this.scaleHeight = (float)this.Height / defaultHeight;

			// 名前フォント用（～12用）
			float nameFontScale = this.Font.Height / defaultFontSize;

			// 文字列表示範囲
			int rightWidth = Width - rightSize;
			Rectangle rect;
			int dateLeft;

			if (cursorSelected)
			{
				// 文字列表示範囲(カーソルによる選択)
				Rectangle cursorRect = new Rectangle(0, 0, Width - 1, Height - 1);
				g.DrawRectangle(Pens.Black, cursorRect);
			}

			// (年月日)表示
			rect = ScaleRect(DateRect, this.scaleWidth, this.scaleHeight);
			bool invalidText = string.IsNullOrEmpty(dateTimeText);
			TextRenderer.DrawText(g, invalidText ? Resources.date_Text : dateTimeText, Font, rect, invalidText ? labelColor : ForeColor);
			// The scaled left margin of the date is reused below as the right-hand margin of
			// several fields.
			dateLeft = rect.X;

			// (棋戦)表示
			rect = ScaleRect(TournamentRect, this.scaleWidth, this.scaleHeight);
			// Stretches the tournament to end dateLeft short of the split; at scale 1 this is 310
			// - 106 - 2 = 202.
			rect.Width = rightWidth - rect.Left - dateLeft;
			invalidText = string.IsNullOrEmpty(tournamentText);
			TextRenderer.DrawText(g, invalidText ? Resources.tournament_Text : tournamentText, Font, rect, invalidText ? labelColor : ForeColor);

			// (結果)表示
			rect = ScaleRect(ResultRect, this.scaleWidth, this.scaleHeight);
			// Right-column rectangles are stored relative to the split point and shifted by
			// rightWidth here.
			rect.X += rightWidth;
			string resultStr = Resources.result_Text;
			Color resultColor = labelColor;
			// The placeholder appears only when there are zero moves and the result text is empty.
			// Otherwise, for example, 85 moves and "先手勝ち" give "85  先手勝ち".
			if (numberOfMoves != 0 || resultText != string.Empty) { resultStr = numberOfMoves + "  " + resultText; resultColor = ForeColor; }
			TextRenderer.DrawText(g, resultStr, Font, rect, resultColor);

			// (戦法)表示
			rect = ScaleRect(OepningRect, this.scaleWidth, this.scaleHeight);
			rect.X += rightWidth;
			invalidText = string.IsNullOrEmpty(openingText);
			TextRenderer.DrawText(g, invalidText ? Resources.opening_Text : openingText, Font, rect, invalidText ? labelColor : ForeColor);

			// Created for each paint at the font-ratio scale (without the DPI factor of
			// scaleWidth) and disposed when the block ends; this local hides the nameFont field.
			using (Font nameFont = new Font(this.nameFont.Name, this.nameFont.Size * nameFontScale)) // 色々表示
			{
				// (先手)表示
				TextRenderer.DrawText(g, blackLabelText, nameFont, ScaleRect(BlackLabelRect, this.scaleWidth, this.scaleHeight), labelColor);

				// (先手〇)表示
				if (winner == PlayerColor.Black)
				{
					TextRenderer.DrawText(g, "〇", nameFont, ScaleRect(BlackWinnerRect, this.scaleWidth, this.scaleHeight), ForeColor);
				}

				// (先手名)表示
				rect = ScaleRect(BlackNameRect, this.scaleWidth, this.scaleHeight);
				// The name ends dateLeft short of the split; at scale 1 this is 310 - 60 - 2 =
				// 248.
				rect.Width = rightWidth - rect.X - dateLeft;
				TextRenderer.DrawText(g, blackNameText, nameFont, rect, ForeColor);

				// (先手称号)表示
				rect = ScaleRect(BlackTagsRect, this.scaleWidth, this.scaleHeight);
				// Titles start in the right column and run to dateLeft before the right edge, so
				// the width equals rightSize - dateLeft.
				rect.X = rightWidth + rect.X;
				rect.Width = Width - rightWidth - dateLeft;
				TextRenderer.DrawText(g, blackTagsText, Font, rect, ForeColor);

				// (後手)表示
				TextRenderer.DrawText(g, whiteLabelText, nameFont, ScaleRect(WhiteLabelRect, this.scaleWidth, this.scaleHeight), labelColor);

				// (後手〇)表示
				if (winner == PlayerColor.White)
				{
					TextRenderer.DrawText(g, "〇", nameFont, ScaleRect(WhiteWinnerRect, this.scaleWidth, this.scaleHeight), ForeColor);
				}

				// (後手名)表示
				rect = ScaleRect(WhiteNameRect, this.scaleWidth, this.scaleHeight);
				rect.Width = rightWidth - rect.X - dateLeft;
				TextRenderer.DrawText(g, whiteNameText, nameFont, rect, ForeColor);

				// (後手称号)表示
				rect = ScaleRect(WhiteTagsRect, this.scaleWidth, this.scaleHeight);
				rect.X = rightWidth + rect.X;
				rect.Width = Width - rightWidth - dateLeft;
				TextRenderer.DrawText(g, whiteTagsText, Font, rect, ForeColor);
			}

			// (★)表示
			if (EnableMark)
			{
				rect = ScaleRect(MarkRect, this.scaleWidth, this.scaleHeight);

				// ★背景
				using (Brush brush = new SolidBrush(markMouseOver ? markMouseOverColor : mark ? markEnBackColor : markBackColor))
				{
					g.FillRectangle(brush, rect);
				}

				// ★描画
				TextRenderer.DrawText(g, mark ? "★" : "☆", Font, rect, mark ? markEnColor : markColor);
			}

			// (ハンデ)表示
			int handicapLeft;
			rect = ScaleRect(HandicapRect, this.scaleWidth, this.scaleHeight);
			// Right-aligned against the control edge: at scale 1, 620 - 78 - 2 = 540.
			rect.X = Width - rect.Width - dateLeft;
			handicapLeft = rect.X;
			TextRenderer.DrawText(g, handicapText, Font, rect, ForeColor);

			// (ファイル名)表示
			rect = ScaleRect(FileNameRect, this.scaleWidth, this.scaleHeight);
			// The file path fills the space up to dateLeft before the handicap (540 - 23 - 2 = 515
			// at scale 1), and EndEllipsis cuts longer paths with "...".
			rect.Width = handicapLeft - rect.X - dateLeft;
			if (string.IsNullOrEmpty(fileNameText))
			{
				TextRenderer.DrawText(g, Resources.filename_Text, Font, rect, labelColor, TextFormatFlags.EndEllipsis);
			}
			else
			{
				TextRenderer.DrawText(g, fileNameText, Font, rect, ForeColor, TextFormatFlags.EndEllipsis);
			}
		}

		private void KifuInfoControl_MouseEnter(object sender, EventArgs e)
		{
			isMouseOver = true;
			// A full repaint lets the BackColor getter switch to the hover colour.
			updateBackColor();
		}

		private void KifuInfoControl_MouseLeave(object sender, EventArgs e)
		{
			isMouseOver = false;
			// Also clears the star hover, because MouseMove stops arriving once the cursor has
			// left.
			SetMarkMouseOver(false);
			updateBackColor();
		}

		private void KifuInfoControl_MouseMove(object sender, MouseEventArgs e)
		{
			// Called on every move, but SetMarkMouseOver repaints only when the hover state flips.
			if (GetArea(e.X, e.Y) == KifuInfoControlMarkId)
			{
				SetMarkMouseOver(true);
			}
			else
			{
				SetMarkMouseOver(false);
			}
		}

		private void SetMarkMouseOver(bool mouseover)
		{
			if (markMouseOver != mouseover)
			{
				markMouseOver = mouseover;
				Rectangle rect = ScaleRect(MarkRect, this.scaleWidth, this.scaleHeight);
				// Repaints only the star area, scaled the same way as in Paint.
				Invalidate(rect);
			}
		}

		/// <summary>
		/// スタイルとテーマに合わせて外観の色を変更
		/// </summary>
		/// <param name="style">スタイル</param>
		/// <param name="theme">テーマ</param>
		public void ApplyStyle(MyStyle style, Theme theme)
		{
			// Assigns the field instead of the Style property, so UpdateStyle is not called from
			// here.
			mystyle = style;
			ThemeColorTable colorTables = ThemeColor.GetColorTable(theme, style);

			switch (style)
			{
				case MyStyle.Light:
					ForeColor = colorTables.ControlForeColor;
					// Needs a parent control; Light and Dark differ only in their hover and
					// selection colours.
					BackColor = Parent.BackColor;
					mouseOverColor = LightMouseOverColor;
					selectColor = LightSelectColor;
					markBackColor = Color.Transparent;
					markColor = SystemColors.ControlLight;
					markEnBackColor = Color.SteelBlue;
					markEnColor = Color.Gold;
					markMouseOverColor = Color.LightSteelBlue;
					break;

				case MyStyle.Dark:
					ForeColor = colorTables.ControlForeColor;
					BackColor = Parent.BackColor;
					mouseOverColor = DarkMouseOverColor;
					selectColor = DarkSelectColor;
					markBackColor = Color.Transparent;
					markColor = SystemColors.ControlLight;
					markEnBackColor = Color.SteelBlue;
					markEnColor = Color.Gold;
					markMouseOverColor = Color.LightSteelBlue;
					break;

				// Custom keeps the current colours, and only the theme below can change them.
				case MyStyle.Custom:
					break;
			}
			if (theme != null)
			{
				ForeColor = theme.KifuListView.GetColor("ForeColor", this.ForeColor, theme);
				// base.BackColor is passed as the fallback so the current hover or selection
				// colour is not stored as the plain background.
				BackColor = theme.KifuListView.GetColor("BackColor", base.BackColor, theme);
				mouseOverColor = theme.KifuListView.GetColor("MouseOverColor", this.mouseOverColor, theme);
				selectColor = theme.KifuListView.GetColor("ItemSelected", this.selectColor, theme);
			}
		}
	}
}
