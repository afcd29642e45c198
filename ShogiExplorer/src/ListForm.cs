/*
 * Shows the kifu records held by a ListPresenter in a list, with an optional preview made of a
 * board and a moves list, and passes user actions to the presenter, which calls back through the
 * IListForm methods. The constructor order matters: designer controls first, then command tags and
 * the map, then the presenter is opened, and only then is the adapter bound to presenter.KifuData.
 * Buttons and menu items carry a CmdNo or KifuSort value in Tag. Click handlers pass these to
 * MenuUtil with the CommandMap, and opening handlers use the Can* predicates. Long operations show
 * a modal ProcessingDialog, held in a field shared by NotifyProcessingStart, NotifyProcessing and
 * NotifyProcessingEnd.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using ShogiBoard;
using ShogiBoard.Controls;
using ShogiExplorer.Controls;
using ShogiExplorer.Dialogs;
using ShogiExplorer.Domain;
using ShogiExplorer.Presenters;
using ShogiExplorer.Properties;
using ShogiExplorer.Setting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using ShogiLib;

namespace ShogiExplorer
{
    public partial class ListForm : BaseForm, IListForm
    {
        /// <summary>
        /// Created in the constructor with this form as its view; every list, preview and file
        /// operation goes through it.
        /// </summary>
        private ListPresenter presenter;

        /// <summary>
        /// Bound to kifuListView. NotifyChangeData rebinds it with SetData, while UpdateKifuList
        /// only asks it to refresh the data it already holds.
        /// </summary>
        private KifuListViewAdapter kifuListViewAdapter;

        /// <summary>
        /// Non-null only between NotifyProcessingStart and NotifyProcessingEnd; NotifyProcessing
        /// writes progress to it only while it is set.
        /// </summary>
        private ProcessingDialog processingDialog;

        /// <summary>
        /// Filled once by InitializeCommandMap; button_Click, menuItem_Click and
        /// contextMenuStrip_Opening all look commands up here.
        /// </summary>
        private CommandMap commands = new CommandMap();


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="file"></param>
        public ListForm(object file)
        {
            // Must run first, because InitializeCommandMap writes Tag values onto the controls
            // created here.
            InitializeComponent();

            InitializeCommandMap();

            // The presenter is opened before the adapter exists, so that KifuData and Progress are
            // ready for the first SetData and UpdateStatusBar below.
            presenter = new ListPresenter(this);
            presenter.Initialize();
            presenter.Open(file);

            // The adapter takes the mark setting from presenter.CanMark before it receives the
            // data.
            kifuListViewAdapter = new KifuListViewAdapter();
            kifuListView.Adapter = kifuListViewAdapter;
            kifuListViewAdapter.EnableMark = presenter.CanMark;
            kifuListViewAdapter.SetData(presenter.KifuData);
            UpdateStatusBar(presenter.Progress);

            ((Control)shogiBoard).MouseWheel += ShogiBoard_MouseWheel;
            // The title shows only the file name part, while UpdateStatusBar puts the full
            // presenter.FileName in the path label.
            this.Text = System.IO.Path.GetFileName(presenter.FileName);
        }

        /// <summary>
        /// スタイルの適用
        /// </summary>
        /// <param name="style"></param>
        /// <param name="themeComp"></param>
        public override void ApplyStyle(MyStyle style, Theme themeComp)
        {
            base.ApplyStyle(style, themeComp);

            // The sort menu is opened by sortButton_Click and is not assigned to any control, so
            // it is given the same style and theme here.
            sortContextMenuStrip.ApplyStyle(style, themeComp);
        }

        #region IListForm interface

        /// <summary>
        /// 一ファイル読み込み完了イベント
        /// </summary>
        public void UpdateKifuList(int progress)
        {
            // Called as loading goes on; it refreshes the rows already bound instead of rebinding
            // as NotifyChangeData does.
            kifuListViewAdapter.NotifyDataSetUpdate();
            UpdateStatusBar(progress);
        }

        /// <summary>
        /// 棋譜リスト更新イベント
        /// </summary>
        public void NotifyChangeData()
        {
            // Rebinds to the presenter's current KifuData, then refreshes the status bar and the
            // cancel button, which tracks presenter.IsSearch.
            kifuListViewAdapter.SetData(presenter.KifuData);
            UpdateStatusBar(presenter.Progress);
            UpdateCancelButton();
        }

        /// <summary>
        /// 棋譜イベント
        /// </summary>
        /// <param name="id"></param>
        public void NotifyUpdateNotation(NotationEventId id)
        {
            // While the preview is off, every notation event is dropped; DispPreview(true) later
            // hands the current notation to both views.
            if (Settings.AppSettings.DispPreview)
            {
                // On Initilize or NewNode, both views get presenter.Notation before the event is
                // passed on, so they update against the new notation object.
                if (id == NotationEventId.Initilize || id == NotationEventId.NewNode)
                {
                    shogiBoard.Notation = presenter.Notation;
                    movesListView1.Notation = presenter.Notation;
                }

                // Modified is never passed to the views. All other ids, including the two above,
                // go to both UpdateNotation and UpdateNotaiton.
                if (id != NotationEventId.Modified)
                {
                    shogiBoard.UpdateNotation(id);
                    movesListView1.UpdateNotaiton(id);
                }
            }
        }

        /// <summary>
        /// 再生状態変更イベント
        /// </summary>
        public void NotifyPlayStateChanged()
        {
            // Copies the presenter's play state to the control panel.
            controlPanel1.Play = presenter.Play;
        }

        /// <summary>
        /// エラーイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void NotifyError(object sender, ErrorMessageEventArgs e)
        {
            // Presenter errors appear as warning boxes owned by this form.
            MyMessageBox.Show(this, e.Message, Resources.error_Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// 処理開始
        /// </summary>
        public void NotifyProcessingStart(MainFormProcessingType type)
        {
            // The local copy is what gets disposed, because NotifyProcessingEnd sets the field to
            // null. ShowDialog blocks here while NotifyProcessing updates the dialog through the
            // field.
            var dialog = processingDialog = new ProcessingDialog();
            try
            {
                // The title depends on the operation type; any other type keeps the dialog's
                // default text.
                if(type == MainFormProcessingType.Import)
                {
                    processingDialog.Text = Resources.addfile_Text;                    
                }
                else if (type == MainFormProcessingType.Remove)
                {
                    processingDialog.Text = Resources.removeFile_Text;                   
                }
                else if(type == MainFormProcessingType.Export)
                {
                    processingDialog.Text = Resources.exportFile_Text;
                }

                processingDialog.Init();
                processingDialog.UpdateStyle(Style, ThemeComponent);              
                // Any result other than OK, such as the user closing the dialog, asks the
                // presenter to cancel the running operation.
                if (processingDialog.ShowDialog(this) != DialogResult.OK)
                {
                    presenter.ProcessCancel();                    
                }
            }
            finally
            {
                dialog?.Dispose();
            }           
        }

        /// <summary>
        /// 処理経過
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="numerator"></param>
        /// <param name="total"></param>
        public void NotifyProcessing(int progress, int numerator, int total)
        {
            // Progress that arrives when no processing dialog is open is ignored.
            if (processingDialog != null)
            {
                processingDialog.Progress = progress;
                processingDialog.Numerator = numerator;
                processingDialog.Total = total;
            }
        }

        /// <summary>
        /// 処理終了
        /// </summary>
        public void NotifyProcessingEnd(MainFormProcessingType type, int processedCount, int total)
        {
            if (processingDialog != null)
            {
                // Ends the processing dialog, then shows a summary only when total is not zero.
                // For example, 3 processed of 5 gives a dialog with 3 and 5, while a total of 0
                // shows nothing.
                processingDialog.ProcessEnd();
                if (total != 0)
                {
                    using (var dlg = new ProcessedDialog())
                    {
                        dlg.ProcessedCount = processedCount;
                        dlg.Total = total;
                        // Casts the enum directly, so it depends on MainFormProcessingType and
                        // ProcessedDialog.DialogType having matching underlying values.
                        dlg.Type = (ProcessedDialog.DialogType)type;                    
                        dlg.UpdateStyle(Style, ThemeComponent);
                        dlg.ShowDialog(this);
                    }
                }
                // Cleared so later NotifyProcessing calls are ignored and the next start creates a
                // new dialog.
                processingDialog = null;
            }     
        }

        #endregion

        /// <summary>
        /// ステータスバーの更新
        /// </summary>
        public void UpdateStatusBar(int progress)
        {
            // The path label is updated even when the list is empty.
            pathStatusLabel.Text = presenter.FileName;

            // With no kifu at all, the count text is cleared and the bar is hidden, whatever
            // progress says.
            if (presenter.Count == 0)
            {
                statusLabel.Text = string.Empty;
                statusProgressBar.Visible = false;
                return;
            }

            // For example, 42 kifu at progress 60 show the files text with "42" and a visible bar
            // at 60. At 100 or more the bar hides. The bar keeps its default 0 to 100 range, so
            // progress must not be negative here.
            statusLabel.Text = Resources.files_Text + " " + presenter.Count.ToString();
            if(progress < 100)
            {
                statusProgressBar.Value = progress;
                statusProgressBar.Visible = true;
            }
            else
            {
                statusProgressBar.Visible = false;
            }
        }

        /// <summary>
        /// キャンセルボタンの更新
        /// </summary>
        private void UpdateCancelButton()
        {
            // The cancel ("解除") button shows only while the presenter reports a search; clicking
            // it calls presenter.Refresh.
            if (presenter.IsSearch)
            {
                cancelButton.Visible = true;
            }
            else
            {
                cancelButton.Visible = false;
            }
        }
      
        /// <summary>
        /// コマンドマップの初期化
        /// </summary>
        private void InitializeCommandMap()
        {
            // Sort keys are stored in Tag as int, the same form the Opened handler passes to
            // MenuUtil. The click handlers unbox them straight to KifuSort, which the runtime
            // allows for an int-based enum.
            sortNoneToolStripMenuItem.Tag = (int)KifuSort.None;
            sortNumberToolStripMenuItem.Tag = (int)KifuSort.Number;
            sortDateToolStripMenuItem.Tag = (int)KifuSort.Date;
            sortBlackNameToolStripMenuItem.Tag = (int)KifuSort.Blackname;
            sortWhiteNameToolStripMenuItem.Tag = (int)KifuSort.Whitename;
            sortOpningToolStripMenuItem.Tag = (int)KifuSort.Opning;

            // Ascending and descending use the same KifuSort enum, but they reach setKifuSortOrder
            // rather than setKifuSort.
            ascendingOrderToolStripMenuItem.Tag = (int)KifuSort.Ascending;
            descendingOrderToolStripMenuItem.Tag = (int)KifuSort.Descending;

            // These Tags hold boxed CmdNo values. button_Click matches them with "is CmdNo", and
            // menu clicks pass the item to MenuUtil.Execute.
            statsButton.Tag = CmdNo.Stats;
            findButton.Tag = CmdNo.Search;
            refreshButton.Tag = CmdNo.CmdRefresh;
            deleteToolStripMenuItem.Tag = CmdNo.KifuRemove;
            exportToolStripMenuItem.Tag = CmdNo.KifuExport;
            kifuOpenToolStripMenuItem.Tag = CmdNo.KifuOpen;
            kifuCopyToolStripMenuItem.Tag = CmdNo.KifuCopy;
            kifCopyMenuItem.Tag = CmdNo.KifCopy;
            ki2CopyMenuItem.Tag = CmdNo.Ki2Copy;
            usiCopyMenuItem.Tag = CmdNo.UsiCopy;
            bodCopyMenuItem.Tag = CmdNo.BodCopy;
            sfenCopyMenuItem.Tag = CmdNo.SfenCopy;

            // Commands registered with a null predicate have no enable check in the map. The board
            // menu sets its items' enabled state itself through CanKifCopy.
            commands.Add(CmdNo.Stats, cmdDispStats, CanDispStats);
            commands.Add(CmdNo.Search, cmdShowSearchDialog, CanShowSearchDialog);
            commands.Add(CmdNo.CmdRefresh, cmdRefresh, null);
            commands.Add(CmdNo.KifuRemove, cmdKifuRemove, CanKifuRemove);
            commands.Add(CmdNo.KifuExport, cmdExportFiles, CanExport);
            commands.Add(CmdNo.KifuOpen, cmdKifuOpen, CanKifuOpen);
            commands.Add(CmdNo.KifuCopy, cmdKifuCopy, CanKifuCopy);
            commands.Add(CmdNo.KifCopy, cmdKifCopy, null);
            commands.Add(CmdNo.Ki2Copy, cmdKi2Copy, null);
            commands.Add(CmdNo.UsiCopy, cmdUsiCopy, null);
            commands.Add(CmdNo.BodCopy, cmdBodCopy, null);
            commands.Add(CmdNo.SfenCopy, cmdSfenCopy, null);
        }

        /// <summary>
        /// 棋譜ソート順
        /// </summary>
        /// <param name="order"></param>
        private void setKifuSortOrder(KifuSort order)
        {
            // Sorting runs only when the order actually changes, so picking the current order
            // again does nothing.
            if (presenter.ListFormSettings.KifuSortOrder != order)
            {
                presenter.ListFormSettings.KifuSortOrder = order;
                presenter.Sort();
            }
        }

        /// <summary>
        /// 棋譜ソート条件
        /// </summary>
        /// <param name="sort"></param>
        private void setKifuSort(KifuSort sort)
        {
            // Same rule for the sort key: the presenter sorts only when the setting differs.
            if (presenter.ListFormSettings.KifuSort != sort)
            {
                presenter.ListFormSettings.KifuSort = sort;
                presenter.Sort();
            }
        }

        /// <summary>
        /// プレビューの切り替え
        /// </summary>
        /// <param name="disp"></param>
        private void DispPreview(bool disp)
        {
            // Panel2Collapsed and Panel2.Visible are set together. When the preview is shown, both
            // views receive the current notation, because NotifyUpdateNotation skipped them while
            // it was off.
            splitContainer1.Panel2Collapsed = !disp;
            splitContainer1.Panel2.Visible = disp;
            if (disp)
            {
                shogiBoard.Notation = presenter.Notation;
                movesListView1.Notation = presenter.Notation;
            }
        }

        /// <summary>
        /// 統計表示のグレーアウト制御
        /// </summary>
        /// <returns></returns>
        private bool CanDispStats()
        {
            // Always true, so the stats command is never grayed out.
            return true;
        }

        /// <summary>
        /// 統計表示
        /// </summary>
        private void cmdDispStats()
        {
            // Stats are refused with a notice while the presenter reports an operation in
            // progress.
            if (presenter.IsProcessing())
            {
                MyMessageBox.Show(this, Resources.fileProcessing_Text, Resources.notice_Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            using (var dlg = new StatsDialog())
            {
                // The dialog is given the presenter's full KifuData list.
                dlg.Data = presenter.KifuData;
                dlg.UpdateStyle(Style, ThemeComponent);
                dlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// 検索ダイアログ表示のグレーアウト制御
        /// </summary>
        /// <returns></returns>
        private bool CanShowSearchDialog()
        {
            // Always true, so search is never grayed out.
            return true;
        }

        /// <summary>
        /// 検索ダイアログ表示
        /// </summary>
        private void cmdShowSearchDialog()
        {
            // Same in-progress guard as cmdDispStats.
            if (presenter.IsProcessing())
            {
                MyMessageBox.Show(this, Resources.fileProcessing_Text, Resources.notice_Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The dialog receives the presenter itself; presenter.Search runs only when the dialog
            // returns OK.
            using (var dlg = new SearchDialog(presenter))
            {
                dlg.UpdateStyle(Style, ThemeComponent);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    presenter.Search(dlg.SearchParam);
                }
            }
        }


        /// <summary>
        /// 棋譜削除
        /// </summary>
        private void cmdKifuRemove()
        {
            // Does nothing with no selection. The confirmation text includes the selected count,
            // and items are fetched from the adapter only after the user confirms.
            if (kifuListView.SelectedIndices.Count == 0) return;

            using (var dlg = new MyMessageBox(string.Format(Resources.confirmDelete_Text, kifuListView.SelectedIndices.Count), Resources.confirm_Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation))
            {
                dlg.OkButtonText = Resources.delete_Text;
                dlg.UpdateStyle(Style, ThemeComponent);
                if (dlg.ShowDialog(this) != DialogResult.OK) return;

                var selectedItems = kifuListViewAdapter.GetItems(kifuListView.SelectedIndices);
                presenter.KifuRemoves(selectedItems);
            }
        }

        /// <summary>
        /// エクスポート
        /// </summary>
        private void cmdExportFiles()
        {
            // One selection opens a save dialog prefilled with that kifu's FileName. Two or more
            // open a folder picker, and all selected items are exported into the chosen folder.
            if (kifuListView.SelectedIndices.Count == 0) return;

            if (kifuListView.SelectedIndices.Count == 1)
            {
                var data = kifuListViewAdapter.GetItem(kifuListView.SelectedIndices[0]) as IKifuData;
                kifuSaveFileDialog.FileName = data.FileName;
                if (kifuSaveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    presenter.KifuExports(kifuSaveFileDialog.FileName, data);
                }
            }
            else
            {
                // The Windows API Code Pack dialog is used as a folder picker; any result other
                // than Ok aborts without exporting.
                using (var ofd = new CommonOpenFileDialog(Resources.folderPicker_Text))
                {
                    ofd.IsFolderPicker = true;
                    if(ofd.ShowDialog(Handle) != CommonFileDialogResult.Ok)
                    {
                        return;
                    }

                    var selectedItems = kifuListViewAdapter.GetItems(kifuListView.SelectedIndices);
                    presenter.KifuExports(ofd.FileName, selectedItems);                   
                }
            }
        }

        /// <summary>
        /// エクスポートグレーアウト制御
        /// </summary>
        /// <returns></returns>
        private bool CanExport()
        {
            // Export is enabled whenever at least one row is selected.
            if (kifuListView.SelectedIndices.Count == 0)
                return false;
            return true;
        }

        /// <summary>
        /// 棋譜を開く
        /// </summary>
        private void cmdKifuOpen()
        {
            // Only the first selected index is opened, even when several rows are selected; items
            // that are not IKifuData are skipped.
            if (kifuListView.SelectedIndices.Count == 0) return;

            int index = kifuListView.SelectedIndices[0];
            
            if (kifuListViewAdapter.GetItem(index) is IKifuData kifuData)
            {
                presenter.KifuOpen(kifuData);
            }
        }

        /// <summary>
        /// 棋譜を開くのグレーアウト制御
        /// </summary>
        /// <returns></returns>
        private bool CanKifuOpen()
        {
            // Enabled whenever at least one row is selected.
            if (kifuListView.SelectedIndices.Count != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 棋譜のコピー
        /// </summary>
        private void cmdKifuCopy()
        {
            // Copies only the first selected kifu. Null or empty text is never passed to
            // Clipboard.SetText, which throws on it.
            if (kifuListView.SelectedIndices.Count == 0) return;

            int index = kifuListView.SelectedIndices[0];

            if (kifuListViewAdapter.GetItem(index) is IKifuData kifuData)
            {
                try
                {                   
                    var text = presenter.KifuCopy(kifuData);
                    if (!string.IsNullOrEmpty(text))
                    {
                        System.Windows.Forms.Clipboard.SetText(text);
                    }
                }
                catch (Exception e)
                {
                    // Errors from the presenter or the clipboard are shown in a plain system
                    // message box, not MyMessageBox.
                    MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// 棋譜のコピーのグレーアウト制御
        /// </summary>
        /// <returns></returns>
        private bool CanKifuCopy()
        {
            // Enabled whenever at least one row is selected.
            if (kifuListView.SelectedIndices.Count != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 棋譜削除のグレーアウト制御
        /// </summary>
        /// <returns></returns>
        private bool CanKifuRemove()
        {
            // Removal needs at least one selected row.
            if (kifuListView.SelectedIndices.Count == 0)
                return false;
            return true;
        }

        /// <summary>
        /// 再検索
        /// </summary>
        private void cmdRefresh()
        {
            // Also reached by F5 in ListForm_MyKeyDown and by refreshButton; cancelButton_Click
            // calls presenter.Refresh directly.
            presenter.Refresh();
        }


        /// <summary>
        /// Board menu copy: the presenter's KIF text goes to the clipboard. Any exception,
        /// including one from Clipboard.SetText on a null or empty string, becomes an error box.
        /// </summary>
        private void cmdKifCopy()
        {
            try
            {
                System.Windows.Forms.Clipboard.SetText(presenter.KifCopy());
            }
            catch (Exception e)
            {
                MyMessageBox.Show(this, e.Message, Resources.error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Always true; boardMenuStrip_Opening applies it to every top-level board menu item.
        /// </summary>
        private bool CanKifCopy()
        {
            return true;
        }

        /// <summary>
        /// Same pattern as cmdKifCopy, for KI2 text.
        /// </summary>
        private void cmdKi2Copy()
        {
            try
            {
                System.Windows.Forms.Clipboard.SetText(presenter.Ki2Copy());
            }
            catch (Exception e)
            {
                MyMessageBox.Show(this, e.Message, Resources.error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same pattern, for USI text.
        /// </summary>
        private void cmdUsiCopy()
        {
            try
            {
                System.Windows.Forms.Clipboard.SetText(presenter.UsiCopy());
            }
            catch (Exception e)
            {
                MyMessageBox.Show(this, e.Message, Resources.error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        /// <summary>
        /// Same pattern, for the BOD position text.
        /// </summary>
        private void cmdBodCopy()
        {
            try
            {
                System.Windows.Forms.Clipboard.SetText(presenter.BodCopy());
            }
            catch (Exception e)
            {
                MyMessageBox.Show(this, e.Message, Resources.error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same pattern, for the SFEN position text.
        /// </summary>
        private void cmdSfenCopy()
        {
            try
            {
                System.Windows.Forms.Clipboard.SetText(presenter.SfenCopy());
            }
            catch (Exception e)
            {
                MyMessageBox.Show(this, e.Message, Resources.error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region フォームイベント

        /// <summary>
        /// フォームが閉じれらた時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Lets the presenter release its resources when the form closes.
            presenter.Destory();
        }

        /// <summary>
        /// フォームロード時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListForm_Load(object sender, EventArgs e)
        {
            // Starts from the owner's width when owned, otherwise from the saved width, then
            // subtracts VSplitterDistance. For example, 1200 − 300 gives 900. The size is applied
            // only when that result and the saved height are both positive; otherwise the designer
            // size stays.
            int width = Owner != null ? Owner.Width : Settings.AppSettings.WindowWidth;
            width -= Settings.AppSettings.VSplitterDistance;
            if (width > 0 && Settings.AppSettings.WindowHeight > 0)
            {
                Width = width;
                Height = Settings.AppSettings.WindowHeight;
            }

            // Saved splitter distances are restored only when positive, so 0 keeps the designer
            // values of 258 and 171.
            if (Settings.AppSettings.RightSplitterDistance > 0)
            {
                splitContainer1.SplitterDistance = Settings.AppSettings.RightSplitterDistance;
            }
            if (Settings.AppSettings.PreviewSplitterDistance > 0)
            {
                previewSplitter.SplitterDistance = Settings.AppSettings.PreviewSplitterDistance;
            }

            // Applied after the splitters are restored. This also loads the current notation into
            // the preview when it is enabled.
            DispPreview(Settings.AppSettings.DispPreview);
            // Index 0 exists because the designer adds one entry to SplitterPosition.
            if (Settings.AppSettings.KifuListViewSplitterPosition > 0)
            {
                kifuListView.SplitterPosition[0] = Settings.AppSettings.KifuListViewSplitterPosition;
            }
        }
        #endregion

        #region メニュー・ボタンクリック

        /// <summary>
        /// ソートボタンクリック時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sortButton_Click(object sender, EventArgs e)
        {
            // Opens the menu just under the button's bottom-left corner.
            sortContextMenuStrip.Show(sortButton, 0, sortButton.Height);
        }

        /// <summary>
        /// ソートメニュー表示時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sortContextMenuStrip_Opened(object sender, EventArgs e)
        {
            // Check marks are rebuilt from the current settings each time the menu opens, so they
            // always reflect the last sort.
            MenuUtil.RadioCheck(sortContextMenuStrip.Items, (int)presenter.ListFormSettings.KifuSort);
            MenuUtil.MultiCheck(sortContextMenuStrip.Items, (int)presenter.ListFormSettings.KifuSortOrder);
        }
       
        /// <summary>
        /// 昇順・降順メニュークリック時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ascendingOrderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shared by the ascending and descending items; the Tag holds the order.
            var mi = (ToolStripMenuItem)sender;
            setKifuSortOrder((KifuSort)mi.Tag);
        }
       
        /// <summary>
        /// 並べ替え条件メニュークリック時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sortNoneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shared by all six sort-key items; each item's Tag holds its key.
            var mi = (ToolStripMenuItem)sender;
            setKifuSort((KifuSort)mi.Tag);
        }
      

        #endregion


        #region KifuListView

        /// <summary>
        /// 項目クリック時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void kifuListView_ItemClick(object sender, CustomListViewItemClickArgs e)
        {
            // チェックボタンをクリックした時のみ
            if (e.AreaNo == KifuInfoControl.KifuInfoControlMarkId && kifuListViewAdapter.GetItem(e.No) is IKifuData kifuData)
            {
                // Flips the mark: a marked kifu becomes unmarked and the other way round.
                presenter.Mark(kifuData, !kifuData.Mark);
            }
        }
        private void kifuListView_ItemSelectionChanged(object sender, CustomListViewItemSelectionChangedEventArgs e)
        {
            // Loads the notation for the new row; the preview is updated later through
            // NotifyUpdateNotation.
            presenter.LoadNotation(e.ItemIndex);

        }
    
        /// <summary>
        /// コントロールパネルコマンド時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void controlPanel1_ControlEvent(object sender, ControlPanelEventArgs e)
        {
            // First and Last both use ToHead, with 0 and −1. Rewind and Forward step 10 moves;
            // Prev and Next step one. Reverse only flips the board here, without the presenter.
            switch (e.Command)
            {
                case ControlPanelCommand.First:
                    presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.ToHead, 0));
                    break;
                case ControlPanelCommand.Rewind:
                    presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.Prev, 10));
                    break;
                case ControlPanelCommand.Prev:
                    presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.Prev));
                    break;
                case ControlPanelCommand.Next:
                    presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.Next));
                    break;
                case ControlPanelCommand.Forward:
                    presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.Next, 10));
                    break;
                case ControlPanelCommand.Last:
                    presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.ToHead, -1));
                    break;
                case ControlPanelCommand.Reverse:
                    shogiBoard.Reverse = !shogiBoard.Reverse;
                    break;
                case ControlPanelCommand.Play:
                    // Play toggles playback. The presenter reports the new state through
                    // NotifyPlayStateChanged.
                    presenter.PlayStartStop();
                    break;
            }
        }       

        private void movesListView1_Resize(object sender, EventArgs e)
        {
            // Keeps the moves column as wide as the list's client area.
            movesListView1.MoveColumnWidth = movesListView1.ClientSize.Width;
        }
        
        private void movesListView1_NotationEdit(object sender, NotationEditEventArgs e)
        {
            // Edits made in the moves list go to the presenter unchanged.
            presenter.NotationEdit(e);
        }


        /// <summary>
        /// ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Click(object sender, EventArgs e)
        {
            // Clicks are ignored unless the sender is a Button whose Tag holds a CmdNo.
            var btn = sender as Button;
            if (btn != null && btn.Tag is CmdNo cmd)
            {
                MenuUtil.Execute(commands, cmd);
            }
        }


        /// <summary>
        /// メニューストリップ表示時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // The menu does not open when MenuUtil.Grayout returns false.
            e.Cancel = !MenuUtil.Grayout((ContextMenuStrip)sender, commands);
        }

        /// <summary>
        /// メニュー項目クリック時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItem_Click(object sender, EventArgs e)
        {
            // The clicked item itself is passed with the command map to MenuUtil.Execute.
            MenuUtil.Execute(commands, (ToolStripMenuItem)sender);
        }

        private void kifuListView_DragEnter(object sender, DragEventArgs e)
        {
            // Only file-list drops are accepted, and they are shown as a copy.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void kifuListView_DragDrop(object sender, DragEventArgs e)
        {
            // The dropped paths are added only after a confirmation that names this list's file
            // and the number of files.
            var files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            var flName = System.IO.Path.GetFileName(presenter.FileName);
            using (var dlg = new MyMessageBox(string.Format(Resources.addconfirm_Text, flName, files.Length), Resources.confirm_Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation))
            {
                dlg.OkButtonText = Resources.add_Text;
                dlg.UpdateStyle(Style, ThemeComponent);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    presenter.DatabaseAdd(files);
                }
            }
        }


        #endregion


        private void ListForm_MyKeyDown(object sender, MyKeyEventArgs e)
        {
            // Auto-repeated key presses are ignored, so holding F5 refreshes only once.
            if (!e.IsKeyRepeat)
            {
                switch (e.KeyData)
                {
                    case Keys.F5:
                        e.Handled = true;
                        cmdRefresh();
                        break;
                }
            }
        }

        private void kifuListView_ItemDoubleClick(object sender, CustomListViewItemClickArgs e)
        {
            // Double-clicking opens the row at e.No directly, whatever the selection.
            if (kifuListViewAdapter.GetItem(e.No) is IKifuData kifuData)
            {
                presenter.KifuOpen(kifuData);
            }
        }

        /// <summary>
        /// マウスホイール操作時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShogiBoard_MouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel down moves one step forward and wheel up one step back, whatever the size of
            // Delta; a Delta of 0 does nothing.
            if (e.Delta < 0)
            {
                presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.Next));
            }
            else if (e.Delta > 0)
            {
                presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.Prev));
            }
        }

        private void shogiBoard_MouseEnter(object sender, EventArgs e)
        {
            // The board takes focus on hover only while this form is active, so its arrow-key
            // handling works without a click.
            if (Form.ActiveForm == this)
            {
                ((Control)shogiBoard).Focus();
            }
        }

        private void shogiBoard_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Left and Up go back one move; Right and Down go forward one move.
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Up)
            {
                presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.Prev));
            }
            else if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Down)
            {
                presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.Next));
            }
        }       

        private void boardMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            var menu = (ContextMenuStrip)sender;
            foreach (var item in menu.Items)
            {
                // Only top-level ToolStripMenuItems are set here; their dropdown children keep
                // their own state.
                if (item is ToolStripMenuItem mi)
                    mi.Enabled = CanKifCopy();
            }
        }

        private void previewSplitter_Panel2_Resize(object sender, EventArgs e)
        {
            // Puts the moves list under the control panel and fills the rest of the panel. For
            // example, a panel 313 high with a control panel 32 high gives Top 32 and Height 281.
            movesListView1.Top = controlPanel1.Height;
            movesListView1.Width = previewSplitter.Panel2.Width;
            movesListView1.Height = previewSplitter.Panel2.Height - movesListView1.Top;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Clearing a search reuses presenter.Refresh.
            presenter.Refresh();
        }
    }
}
