/*
 * Lists the moves of an SNotation, one row per move node, with row 0 for the initial position.
 * Code throughout assumes a row index equals MoveNode.Number. The owner forwards notation changes
 * to UpdateNotaiton, which picks a full rebuild, a single appended row, a cursor move or an
 * in-place row rewrite. Key presses and user selection do not touch the notation; they raise
 * NotationEdit, and the owner applies the change and reports back. BeginUpdate/EndUpdate suppress
 * all rebuilding in between and then refresh columns and rows once. Rows are owner-drawn, with
 * colors taken from the MoveInfo stored in each row's Tag.
 */
using ShogiLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiBoard.Controls
{
	public class MovesListView : ListView
	{
		SNotation notation;
		private bool dispEval = false;
		private bool disableDispThinkInfo = false;
		private bool edit = true;
		private bool dispTime = true;
		/// <summary>
		/// Row index last selected by code. Selection handlers compare against it to tell user
		/// clicks apart from programmatic selection.
		/// </summary>
		private int lastSelectIndex = -1;
		private MoveStyle moveStyle;
		/// <summary>
		/// Set between BeginUpdate and EndUpdate. While set, property changes, notation events and
		/// column rebuilds are skipped.
		/// </summary>
		private bool beginUpdate = false;

		private IContainer components = null;
		private ColumnHeader moveColHeader;
		private ColumnHeader timeColHeader;
		private ColumnHeader evColHeader;

		[DefaultValue(typeof(Color), "Yellow")]
		public Color BranchColor { get; set; } = Color.Yellow;

		[DefaultValue(typeof(Color), "LightBlue")]
		public Color CurrentColor { get; set; } = Color.LightBlue;

		[DefaultValue(typeof(Color), "230, 230, 230")]
		public Color BlackBackColor { get; set; } = Color.FromArgb(230,230,230);

		public Color WhiteBackColor { get; set; } = Color.Empty;

		public MovesListView()
		{
			InitializeComponent();
			if (!DesignMode)
			{
				UpdateColumnHeader();
			}

			DoubleBuffered = true;
		}

		public event EventHandler<NotationEditEventArgs> NotationEdit;
		public SNotation Notation
		{
			set
			{
				notation = value;
				UpdateAll();
			}
		}
		[DefaultValue(120)]
		public int MoveColumnWidth
		{
			get { return moveColHeader.Width; }
			set { moveColHeader.Width = value; }
		}
		[DefaultValue(120)]
		public int TimeColumnWidth
		{
			get { return timeColHeader.Width; }
			set { timeColHeader.Width = value; }
		}

		[DefaultValue(true)]
		public bool DispTime
		{
			get { return dispTime; }
			set
			{
				if(dispTime != value)
				{
					dispTime = value;
					if (!beginUpdate)
					{
						UpdateColumnHeader();
						UpdateAll();
					}
				}
			}
		}
		[DefaultValue(false)]
		public bool DispEval
		{
			get { return dispEval; }
			set
			{
				if(dispEval != value)
				{
					dispEval = value;
					if (!beginUpdate)
					{
						UpdateColumnHeader();
						UpdateAll();
					}
				}
			}
		}
		/// <summary>
		/// Uses the disable flag directly: setting it to true removes the evaluation column even
		/// when DispEval is on.
		/// </summary>
		[Browsable(false)]
		public bool DispThinkInfo
		{
			get { return disableDispThinkInfo; }
			set
			{
				if(disableDispThinkInfo != value)
				{
					disableDispThinkInfo = value;
					UpdateColumnHeader();
				}
			}
		}
		/// <summary>
		/// Per-row data kept in ListViewItem.Tag and read by MovesListView_DrawSubItem to choose
		/// the background color.
		/// </summary>
		internal class MoveInfo
		{
			public bool HasBranch { get; set; }
			public PlayerColor Color { get; set; }
		}
		[DefaultValue(true)]
		public bool Edit
		{
			get { return edit; }
			set
			{
				if (edit != value)
				{
					edit = value;
					if (edit)
					{
						Cursor = Cursors.Default;
					}
					else
					{
						Cursor = Cursors.No;
					}
				}
			}
		}
		[DefaultValue(default(MoveStyle))]
		public MoveStyle MoveStyle
		{
			get { return moveStyle; }
			set
			{
				moveStyle = value;
				UpdateAll();
			}
		}

		/// <summary>
		/// WhiteBackColor defaults to Color.Empty, which DefaultValue cannot express. This pair
		/// tells the designer when the value is the default and how to reset it.
		/// </summary>
		public bool ShouldSerializeWhiteBackColor()
		{
			return WhiteBackColor != Color.Empty;
		}

		public void ResetWhiteBackColor()
		{
			WhiteBackColor = Color.Empty;
		}

		public void UpdateNotaiton(NotationEventId eventid)
		{
			if (beginUpdate)
			{
				return;
			}

			switch (eventid)
			{
				case NotationEventId.MoveAdd:
					// A new branch changes the branch marks on existing rows, so the whole list is
					// rebuilt.
					if(notation.MovePrev != null && notation.MovePrev.Children.Count > 1)
					{
						UpdateAll();
					}
					else if(Items.Count == notation.MoveCurrent.Number)
					{
						// The new move's number equals the row count, so it belongs right after
						// the last row and is appended.
						UpdateMoveListLast();
					}
					else
					{
						// A row for this number already exists, so only the selection moves.
						UpdateCursor(notation.MoveCurrent.Number);
					}
					break;
				case NotationEventId.MoveToBack:
				case NotationEventId.MoveToNext:
				case NotationEventId.MoveToForward:
					UpdateCursor(notation.MoveCurrent.Number);
					break;
				case NotationEventId.MoveEdit:
					UpdateCurrent();
					break;
				case NotationEventId.Init:
				case NotationEventId.MoveInsert:
					UpdateAll(true);
					break;
				default:
					UpdateAll();
					break;
			}
		}

		public new void BeginUpdate()
		{
			base.BeginUpdate();
			beginUpdate = true;
		}

		public new void EndUpdate()
		{
			// The flag is cleared before the calls below, because both UpdateColumnHeader and
			// UpdateAll return early while it is set.
			beginUpdate = false;
			UpdateColumnHeader();
			base.EndUpdate();
			UpdateAll();
		}

		protected virtual void OnNotationEdit(NotationEditEventArgs e)
		{
			if(NotationEdit != null)
			{
				NotationEdit(this, e);
			}
		}

		#region メソッド
		private void UpdateColumnHeader()
		{
			if (beginUpdate)
			{
				return;
			}

			// Rebuilds from scratch so the column order stays move, time, evaluation whatever
			// toggles are on.
			Columns.Clear();
			Columns.Add(moveColHeader);
			if (dispTime)
			{
				Columns.Add(timeColHeader);
			}
			if (dispEval && !disableDispThinkInfo)
			{
				Columns.Add(evColHeader);
			}
		}
		private void UpdateAll(bool init = false)
		{
			if (beginUpdate || notation == null)
			{
				return;
			}

			int top = 0;
			int bottom = 0;
			// Records the visible range before Items.Clear, so the view can be put back after the
			// rebuild.
			if (TopItem != null)
			{
				top = TopItem.Index;
				bottom = BottomItem().Index;
			}

			base.BeginUpdate();
			Items.Clear();
			// Reset so ChangeBackColorOfMoveListView always records and selects the current row.
			lastSelectIndex = -1;
			MoveNode prev = null;
			foreach (var info in notation.MoveNodes)
			{
				AddMoveListViewItem(info, prev);

				prev = info;
			}
			ChangeBackColorOfMoveListView(notation.MoveCurrent.Number);

			// The selected row was on screen before the rebuild. Scrolling to the last row and
			// then back to the old top brings the old top row back to the top edge. An init
			// rebuild or an off-screen selection scrolls to the selection instead.
			if (top < Items.Count && !init && lastSelectIndex >= top && lastSelectIndex <= bottom)
			{
				// 同じ視点を保つようにスクロールする
				EnsureVisible(Items.Count - 1);
				EnsureVisible(top);
			}
			else
			{
				EnsureVisible(lastSelectIndex);
			}

			// 先頭にフォーカスがある状態でキー入力したら表示がおかしいので
			if (lastSelectIndex >= 0 && lastSelectIndex < Items.Count)
			{
				if (!Items[lastSelectIndex].Selected)
				{
					Items[lastSelectIndex].Selected = true;
					Items[lastSelectIndex].Focused = true;
				}
			}
			base.EndUpdate();
		}
		/// <summary>
		/// 新しく追加された局面を棋譜に反映する
		/// </summary>
		private void UpdateMoveListLast()
		{
			if(notation == null)
			{
				return;
			}

			base.BeginUpdate();
			var prev = notation.MovePrev;
			var info = notation.MoveCurrent;
			AddMoveListViewItem(info, prev);
			ChangeBackColorOfMoveListView(notation.MoveCurrent.Number);

			if (lastSelectIndex >= 0 && lastSelectIndex < Items.Count)
			{
				EnsureVisible(lastSelectIndex);
			}
			base.EndUpdate();
		}
		private void UpdateCursor(int index)
		{
			ChangeBackColorOfMoveListView(index);
			if (lastSelectIndex >= 0 && lastSelectIndex < Items.Count)
			{
				EnsureVisible(lastSelectIndex);
			}
			// Indexes Items directly, so index must already be a valid row.
			if (!Items[index].Selected)
			{
				Items[index].Selected = true;
				Items[index].Focused = true;
			}
		}

		private void UpdateCurrent()
		{
			var number = notation.MoveCurrent.Number;
			if (number < Items.Count)
			{
				// Rewrites the row in place, keeping its Tag and its position.
				Items[number].SubItems.Clear();
				Items[number].Text = MoveToStringFirst(notation.MoveCurrent, notation.MovePrev);
				AddSubItems(Items[number], notation.MoveCurrent, notation.MovePrev);

				ChangeBackColorOfMoveListView(number);
			}
		}

		private void AddMoveListViewItem(MoveNode info, MoveNode prev)
		{
			ListViewItem item;
			var firsttext = MoveToStringFirst(info, prev);
			item = Items.Add(new ListViewItem(firsttext));
			// Row 0 is the initial position and has no time or evaluation cells.
			if (info.Number != 0)
			{
				AddSubItems(item, info, prev);
			}
			// HasBranch comes from prev.GetChildIndex() being nonzero and gives the row
			// BranchColor. The initial row gets PlayerColor.None, so no side color applies to it.
			var movedata = new MoveInfo
			{
				HasBranch = (prev != null && prev.GetChildIndex() != 0),
				Color = (info.MoveType == MoveType.Initial ? PlayerColor.None : info.Turn)
			};
			item.Tag = movedata;
		}

		private void AddSubItems(ListViewItem item, MoveNode current, MoveNode prev)
		{
			if (dispTime)
			{
				var timedata = Kifu.GetMoveTimeString(current);
				item.SubItems.Add(timedata);
			}

			if (dispEval && !disableDispThinkInfo)
			{
				var data = string.Format("{0,5}/{1,5}", current.Eval.ToEvalString(moveStyle), current.Score.ToEvalString(moveStyle));
				item.SubItems.Add(data);
			}
		}

		private string MoveToStringFirst(MoveNode current, MoveNode prev)
		{
			string moveString;
			char commentarrow = ' ';
			char thinkingarrow = ' ';
			if (current.CommentCount != 0)
			{
				commentarrow = '*';
			}
			if (current.ThinkInfoCount != 0)
			{
				thinkingarrow = 'i';
			}
			if (current.Number == 0)
			{
				moveString = string.Format("{0}==={1}{2} ===", commentarrow, thinkingarrow, moveStyle.InitialPosition());
			}
			else
			{
				char branchmark = ' ';
				char turncolor = '▲';
				if (prev.Children.Count > 1)
				{
					branchmark = '+';
				}
				if (current.Turn == PlayerColor.White)
				{
					turncolor = '△';
				}
				var str = current.ToString(moveStyle);
				// 表示で使っているフォントに依存して無駄にスペースを挿入しないように(使用フォントは等幅フォントだが普通の半角記号が半角英字の倍の幅)
				var adjust = str.Length - CountAlphabet(str);
				// The built format is "{0}{1,3}{5}{2}{3,w} {4}": comment mark, move number
				// right-aligned in 3 characters, thinking mark, side triangle, padded move text, a
				// space, then the branch mark.
				moveString = string.Format(string.Format("{{0}}{{1,3}}{{5}}{{2}}{{3,{0}}} {{4}}", -10 + adjust), commentarrow, current.Number, turncolor, current.ToString(moveStyle), branchmark, thinkingarrow);
			}

			return moveString;
		}

		private int CountAlphabet(string str)
		{
			var count = 0;
			foreach (var ch in str)
			{
				// Counts every char below 256, not only letters; digits and ASCII symbols count
				// too.
				if (ch < 256) count++;
			}
			return count;
		}

		/// <summary>
		/// Returns the last fully visible row below TopItem, stopping at the first row that extends
		/// past the client area. Callers must make sure TopItem is not null.
		/// </summary>
		private ListViewItem BottomItem()
		{
			var last = TopItem;
			for (int i = TopItem.Index + 1; i < Items.Count; i++)
			{
				if (ClientRectangle.Top > Items[i].Bounds.Top)
				{
					break;
				}
				if (Items[i].Bounds.Bottom > ClientRectangle.Bottom)
				{
					break;
				}
				last = Items[i];
			}
			return last;
		}

		/// <summary>
		/// lastSelectIndex is updated before the selection changes. The SelectedIndexChanged that
		/// this selection raises then sees a matching index and sends no MoveToPort event back to
		/// the owner.
		/// </summary>
		private void ChangeBackColorOfMoveListView(int index)
		{
			if (lastSelectIndex != index)
			{
				lastSelectIndex = index;
				if (index >= Items.Count)
				{
					AppDebug.Log.Error("おかしくね？");
				}
				else
				{
					if (!Items[index].Selected)
					{
						Items[index].Selected = true;
						Items[index].Focused = true;
					}
				}
			}
		}

		/// <summary>
		/// 違和感あるがプレビューキーダウンを使っていないと矢印キーが効かない
		/// </summary>
		private void MovesListView_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
					e.IsInputKey = true;
					break;
			}
		}
		private void MovesListView_MouseEnter(object sender, EventArgs e)
		{
			// Takes focus on hover only when this control's form is active, so hovering never
			// pulls focus from another window.
			if (Form.ActiveForm == FindForm())
			{
				Focus();
			}
		}

		private void MovesListView_Enter(object sender, EventArgs e)
		{
			// Restores the tracked selection when the control gains focus.
			if (lastSelectIndex >= 0 && lastSelectIndex < Items.Count)
			{
				if (!Items[lastSelectIndex].Selected)
				{
					Items[lastSelectIndex].Selected = true;
					Items[lastSelectIndex].Focused = true;
				}
			}
		}

		private void MovesListView_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Up:
					if (notation != null)
					{
						OnNotationEdit(new NotationEditEventArgs(NotationEventId.MoveToForward));
					}
					// Marked handled so the ListView does not move its own selection; the
					// highlight moves only after the owner applies the move and calls
					// UpdateNotaiton.
					e.Handled = true;
					break;
				case Keys.Down:
					if (notation != null)
					{
						OnNotationEdit(new NotationEditEventArgs(NotationEventId.MoveToNext));
					}
					e.Handled = true;
					break;
			}
		}

		private void MovesListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
		{
			var movedata = e.Item.Tag as MoveInfo;
			var backcolor = BackColor;
			// Priority is selected, then branch, then side color. An empty side color falls back
			// to BackColor.
			if (e.Item.Selected)
			{
				backcolor = CurrentColor;
			}
			else if(movedata != null)
			{
				if(movedata.HasBranch == true)
				{
					backcolor = BranchColor;
				}
				else if(movedata.Color == PlayerColor.Black)
				{
					if(!BlackBackColor.IsEmpty)
					{
						backcolor = BlackBackColor;
					}
				}
				else if (movedata.Color == PlayerColor.White)
				{
					if (!WhiteBackColor.IsEmpty)
					{
						backcolor = WhiteBackColor;
					}
				}
			}

			var text = e.SubItem.Text;
			if(ForeColor.R > 200)	// 明るい前景色(後)暗い背景色のときは、先後記号を反転する
			{
				// Swaps the two triangles through a temporary character; replacing them directly
				// would leave every mark as the same symbol.
				text = text.Replace('△', '★');
				text = text.Replace('▲', '△');
				text = text.Replace('★', '▲');
			}
			using (Brush back = new SolidBrush(backcolor))
			{
				e.Graphics.FillRectangle(back, e.Bounds);
				TextRenderer.DrawText(e.Graphics, text, Font, e.Bounds, ForeColor, TextFormatFlags.VerticalCenter);
			}
		}

		private void MovesListView_DrawItem(object sender, DrawListViewItemEventArgs e)
		{
		}

		protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
		{
			// Column headers keep default system drawing even though OwnerDraw is on.
			e.DrawDefault = true;
			base.OnDrawColumnHeader(e);
		}

		private void MovesListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
		{
		}

		private void MovesListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (SelectedIndices.Count > 0)
			{
				var index = SelectedIndices[0];
				if (lastSelectIndex != index)
				{
					// Only a selection that differs from the one code last set counts as a user
					// jump, and it is sent with the target row index.
					OnNotationEdit(new NotationEditEventArgs(NotationEventId.MoveToPort, index));
				}
			}
		}

		private void MovesListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			if (!edit)
			{
				// 編集しないモードでは選択が無効になる
				if (e.IsSelected)
				{
					// Also undoes selections made by the update methods, so no row stays
					// highlighted as selected while Edit is off.
					e.Item.Selected = false;
				}
			}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Adds all three columns; the constructor then calls UpdateColumnHeader, which drops the
		/// ones that are turned off.
		/// </summary>
		private void InitializeComponent()
		{
			this.moveColHeader = new ColumnHeader();
			this.timeColHeader = new ColumnHeader();
			this.evColHeader = new ColumnHeader();
			this.SuspendLayout();
			// 
			// moveColHeader
			// 
			this.moveColHeader.Text = "指し手";
			this.moveColHeader.Width = 120;
			// 
			// timeColHeader
			// 
			this.timeColHeader.Text = "消費時間";
			this.timeColHeader.Width = 120;
			// 
			// evColHeader
			// 
			this.evColHeader.Text = "評価値";
			// 
			// MovesListView
			// 
			this.BorderStyle = BorderStyle.FixedSingle;
			this.Columns.AddRange(new ColumnHeader[] {
				this.moveColHeader,
				this.timeColHeader,
				this.evColHeader});
			this.Font = new Font("ＭＳ ゴシック", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			this.FullRowSelect = true;
			this.MultiSelect = false;
			this.OwnerDraw = true;
			this.View = View.Details;
			this.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(this.MovesListView_DrawColumnHeader);
			this.DrawItem += new DrawListViewItemEventHandler(this.MovesListView_DrawItem);
			this.DrawSubItem += new DrawListViewSubItemEventHandler(this.MovesListView_DrawSubItem);
			this.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.MovesListView_ItemSelectionChanged);
			this.SelectedIndexChanged += new EventHandler(this.MovesListView_SelectedIndexChanged);
			this.Enter += new EventHandler(this.MovesListView_Enter);
			this.KeyDown += new KeyEventHandler(this.MovesListView_KeyDown);
			this.MouseEnter += new EventHandler(this.MovesListView_MouseEnter);
			this.PreviewKeyDown += new PreviewKeyDownEventHandler(this.MovesListView_PreviewKeyDown);
			this.ResumeLayout(false);
		}
	}
}
