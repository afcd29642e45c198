/*
 * The main window of a browser for shogi game-record (kifu) collections. It shows a folder tree, a
 * file list, the records in the selected file, and a board preview with a move list. User events
 * flow one way into MainPresenter through calls such as SetCurrent, SetCurrentFile, LoadNotation
 * and NotationEdit, and results come back through the IMainForm Notify methods, which re-read
 * presenter.FileMange (CurrentNode, KifuList, Progress) and redraw. The presenter is built in the
 * constructor, before Load and before any Notify call can read FileMange. Window bounds,
 * splitters, column widths and view toggles live in Settings.AppSettings: they are read once on
 * Load and written back on each move or resize after Loaded, and on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ShogiExplorer.Controls;
using ShogiExplorer.Domain;
using ShogiExplorer.Dialogs;
using ShogiExplorer.Presenters;
using System.Xml.Serialization;
using ShogiExplorer.Setting;
using ShogiLib;
using Microsoft.WindowsAPICodePack.Dialogs;
using ShogiExplorer.Properties;
using ShogiBoard.Controls;
using ShogiExplorer.Data;
using ShogiExplorer.Data.Database;

namespace ShogiExplorer
{
    public partial class MainForm : BaseForm, IMainForm
    {
        /// <summary>
        /// Maps command ids to actions; menu items and buttons run through MenuUtil with this map,
        /// which is also used to grey out entries before a menu opens.
        /// </summary>
        private CommandMap commands = new CommandMap();

        /// <summary>
        /// Forms opened from this window; ApplyStyle restyles them and FormClosed shuts them all
        /// with CloseAll.
        /// </summary>
        private WindowManage childWindow=new WindowManage();

        /// <summary>
        /// Created in the constructor with this form as its view; almost every handler forwards to
        /// it, and it answers through the Notify methods.
        /// </summary>
        private MainPresenter presenter;

        /// <summary>
        /// Feeds kifuListView: SetData swaps in a list, NotifyDataSetUpdate redraws the same list
        /// after it has grown in place.
        /// </summary>
        private KifuListViewAdapter kifuListViewAdapter;

        /// <summary>
        /// Set by NotifyProcessingStart and cleared by NotifyProcessingEnd; NotifyProcessing and
        /// NotifyProcessingEnd do nothing while it is null, so progress reported outside a run is
        /// dropped.
        /// </summary>
        private ProcessingDialog processingDialog = null;

        public MainForm()
        {
            InitializeComponent();
            // The adapter is attached before the presenter exists, so any Notify call made during
            // presenter.Initialize already finds it set.
            this.kifuListView.Adapter=kifuListViewAdapter = new KifuListViewAdapter();
            this.presenter = new MainPresenter(this);
            this.presenter.Initialize();
            this.InitializeCommandMap();
            // Wheel turns over the board step through moves; see ShoigBoard_MouseWheel.
            ShoigBoard.MouseWheel += ShoigBoard_MouseWheel;
        }
        /// <summary>
        /// Extends the base styling to the main and sort popup menus shown by this class and to
        /// forms tracked in childWindow, which receive the form's current Style and ThemeComponent.
        /// </summary>
        public override void ApplyStyle(MyStyle style, Theme theme)
        {
            base.ApplyStyle(style, theme);

            this.mainMenuStrip.ApplyStyle(style, theme);
            this.sortContextMenuStrip.ApplyStyle(style, theme);
            foreach (var itm in childWindow.Forms)
            {
                if (itm is BaseForm)
                {
                    ((BaseForm)itm).UpdateStyle(this.Style, this.ThemeComponent);
                    continue;
                }
                ThemeControlExtensions.UpdateStyle(this, this.Style, theme);
            }
        }
        /// <summary>
        /// Resyncs every view after the current folder changes: tree selection, path box, title,
        /// file list, drop permission, favourite star, record list, status bar and cancel button.
        /// </summary>
        private void ChangeCurrent(object sender, IFileSystemItem node)
        {
            // When the tree itself raised the change it already shows the node; otherwise the tree
            // is told to select it.
            if(sender!=this.folderViewControl)
            {
                this.folderViewControl.SetCurrent(node);
            }
            this.pathTextBox.Text = node.MakeFullPath();
            // Dropping focus fires pathTextBox_Leave, so the box keeps the full path instead of
            // switching to the raw Path shown while editing.
            if(this.pathTextBox.Focused)
            {
                ActiveControl = null;
            }
            this.Text = pathTextBox.Text;
            this.fileViewControl.SetFolder(node);
            // Drag reordering in the file view is allowed only inside the Favorite node, where
            // fileViewControl_DragDropEvnet hands drops to FavoriteMove.
            if(node == presenter.FileMange.Favorite)
            {
                this.fileViewControl.AllowDrop = true;
            }
            else
            {
                this.fileViewControl.AllowDrop = false;
            }
            UpdateFavolitButton(node);
            // Marking can differ per folder, so it is re-read from the presenter before the new
            // list is bound.
            kifuListViewAdapter.EnableMark = presenter.CanMark();
            kifuListViewAdapter.SetData(presenter.FileMange.KifuList);
            UpdateStatusBar(presenter.FileMange.Progress);
            UpdateTietle();
            UpdateCancelButton();
        }
        /// <summary>
        /// The same list, status and button refresh as ChangeCurrent, without touching the tree,
        /// path box or file view; used when only the selected file changes.
        /// </summary>
        private void SelectFile()
        {
            kifuListViewAdapter.EnableMark = presenter.CanMark();
            kifuListViewAdapter.SetData(presenter.FileMange.KifuList);
            UpdateStatusBar(presenter.FileMange.Progress);
            UpdateTietle();
            UpdateCancelButton();
        }
       /// <summary>
       /// With an empty record list everything is cleared and the bar hidden, whatever the progress
       /// value.
       /// </summary>
       private void UpdateStatusBar(int progress)
        {
            if(presenter.FileMange.KifuList.Count==0)
            {
                statusLabel.Text = string.Empty;
                statusProgressBar.Visible = false;
                pathStatusLabel.Text = string.Empty;
                return;
            }
            // Shows the resource label followed by the count, for example the label then " 250"
            // for 250 records.
            statusLabel.Text = Resources.files_Text + " " + presenter.FileMange.KifuList.Count.ToString();
            pathStatusLabel.Text = presenter.FileMange.CurrentPath;
            // Progress below 100 keeps the bar visible: 40 shows it at 40, and 100 hides it. The
            // bar keeps its default 0..100 range, so values outside it are rejected by the
            // control.
            if(progress<100)
            {
                statusProgressBar.Value = progress;
                statusProgressBar.Visible = true;
            }
            else
            {
                statusProgressBar.Visible = false;
            }
        }
        private void UpdateTietle()
        {
        }
        /// <summary>
        /// One button both adds and removes: star2 with the remove tooltip for a favourite, star
        /// with the add tooltip otherwise.
        /// </summary>
        private void UpdateFavolitButton(IFileSystemItem node)
        {
            if(presenter.IsFavorite(node))
            {
                favoritButton.BackgroundImage = Resources.star2;
                toolTip1.SetToolTip(favoritButton, Resources.favoritRemove_Text);
            }
            else
            {
                favoritButton.BackgroundImage = Resources.star;
                toolTip1.SetToolTip(favoritButton, Resources.favoritAdd_Text);
            }
        }
        private void UpdateCancelButton()
        {
            // The cancel button is shown only while FileMange reports a search result.
            if(presenter.FileMange.IsSearch)
            {
                cancelButton.Visible = true;
            }
            else
            {
                cancelButton.Visible = false;
            }
        }
        /// <summary>
        /// Called as records load: the adapter keeps its current list and just redraws, while the
        /// status bar follows the new progress.
        /// </summary>
        public void UpdateKifuList(int progress)
        {
            kifuListViewAdapter.NotifyDataSetUpdate();
            UpdateStatusBar(progress);
        }
        /// <summary>
        /// Rebinds the record list after the presenter replaces the data; unlike SelectFile it
        /// leaves EnableMark as it was.
        /// </summary>
        public void NotifyChangeData()
        {
            kifuListViewAdapter.SetData(presenter.FileMange.KifuList);
            UpdateStatusBar(presenter.FileMange.Progress);
            UpdateTietle();
            UpdateCancelButton();
        }
        public void NotifyError(object sender, ErrorMessageEventArgs e)
        {
            MyMessageBox.Show(this,e.Message, Resources.error_Text, MessageBoxButtons.OK,MessageBoxIcon.Warning);
        }
        /// <summary>
        /// A null sender makes ChangeCurrent also move the tree selection to the presenter's node.
        /// </summary>
        public void NotifyChangeCurrent()
        {
            ChangeCurrent(null, presenter.FileMange.CurrentNode);
        }
        public void NotifyChangeCurrentFile()
        {
            this.SelectFile();
        }
        /// <summary>
        /// ShowDialog blocks here until the dialog closes; meanwhile NotifyProcessing and
        /// NotifyProcessingEnd reach the open dialog through the field. Any result other than OK
        /// asks the presenter to cancel the run. A type other than the three listed leaves the
        /// dialog's default caption.
        /// </summary>
        public void NotifyProcessingStart(MainFormProcessingType type)
        {
            using (processingDialog = new ProcessingDialog())
            {
                if (type == MainFormProcessingType.Add)
                {
                    processingDialog.Text = Resources.addfile_Text;
                }
                else if (type == MainFormProcessingType.Remove)
                {
                    processingDialog.Text = Resources.removeFile_Text;
                }
                else if (type == MainFormProcessingType.Export)
                {
                    processingDialog.Text = Resources.exportFile_Text;
                }
                processingDialog.Init();
                processingDialog.UpdateStyle(this.Style, this.ThemeComponent);
                if (processingDialog.ShowDialog(this) != DialogResult.OK)
                {
                    this.presenter.ProcessCancel();
                }
            }
        }
        /// <summary>
        /// Copies the three values unchanged, for example 30 percent, item 3 of 10.
        /// </summary>
        public void NotifyProcessing(int progress,int numerator,int total)
        {
            if(processingDialog!=null)
            {
                processingDialog.Progress = progress;
                processingDialog.Numerator = numerator;
                processingDialog.Total = total;
            }
        }
        /// <summary>
        /// Ends the progress dialog. A summary dialog appears only when total is non-zero, so an
        /// empty run closes silently.
        /// </summary>
        public void NotifyProcessingEnd(MainFormProcessingType type,int processedCount,int total)
        {
             if(processingDialog!=null)
            {
                processingDialog.ProcessEnd();
                if(total!=0)
                {
                    using (ProcessedDialog dlg = new ProcessedDialog())
                    {
                        dlg.ProcessedCount = processedCount;
                        dlg.Total = total;
                        // The cast relies on MainFormProcessingType and ProcessedDialog.DialogType
                        // sharing numeric values.
                        dlg.Type =(ProcessedDialog.DialogType) type;
                        dlg.UpdateStyle(this.Style, ThemeComponent);
                        dlg.ShowDialog(this);
                    }
                }
                processingDialog = null;
            }
        }
        /// <summary>
        /// Ignored entirely while the preview is hidden; DispPreview rebinds Notation when the
        /// preview is shown again, so skipped events leave no stale state.
        /// </summary>
        public void NotifyUpdateNotation(NotationEventId id)
        {
            if (!Settings.AppSettings.DispPreview)
            {
                return;
            }
            // Adding or removing a record replaces the notation object, so both views are rebound
            // before the event is forwarded.
            if (id == NotationEventId.AddNotation || id == NotationEventId.RemoveNotation)
            {
                ShoigBoard.Notation = presenter.Notation;
                movesListView1.Notation = presenter.Notation;
            }
            // StartUpdate is not forwarded; every other id is passed to the board and the move
            // list.
            if (id != NotationEventId.StartUpdate)
            {
                ShoigBoard.UpdateNotation(id);
                movesListView1.UpdateNotaiton(id);
            }
        }
        public void NotifyPlayStateChanged()
        {
            this.controlPanel1.Play = presenter.Play;
        }
        public void UpdateFileInfo()
        {
            this.fileViewControl.UpdateFileInfo();
        }
        /// <summary>
        /// Only top-level entries whose type is exactly ToolStripMenuItem are passed on; separators
        /// and subclasses are skipped, and MenuUtil.Grayout handles each entry with commands.
        /// </summary>
        private void MenuGrayout()
        {
            foreach(var itm in mainMenuStrip.Items)
            {
                if(itm.GetType()==typeof(ToolStripMenuItem))
                {
                    MenuUtil.Grayout((ToolStripMenuItem)itm, commands);
                }
            }
        }
        private void LoadWindwPosition()
        {
            // A 10x10 box at the saved corner must touch the working area of this form's screen.
            // For example, a saved X of -3000 from a monitor that is no longer present fails the
            // test and the default position stays.
            Rectangle rect = new Rectangle(Settings.AppSettings.WindowX, Settings.AppSettings.WindowY, 10, 10);
            if (Screen.GetWorkingArea(this).IntersectsWith(rect))
            {
                this.Left = Settings.AppSettings.WindowX;
                this.Top = Settings.AppSettings.WindowY;
            }
            // Zero or negative sizes mean nothing was saved, so the designer size stays; the
            // splitter checks below follow the same rule.
            if (Settings.AppSettings.WindowWidth > 0 && Settings.AppSettings.WindowHeight > 0)
            {
                this.Width = Settings.AppSettings.WindowWidth;
                this.Height = Settings.AppSettings.WindowHeight;
            }
            // Maximized is applied after the normal bounds are set, so restoring the window
            // returns to the saved size.
            if (Settings.AppSettings.Maximized)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            if (Settings.AppSettings.VSplitterDistance > 0)
            {
                this.verticalSplitContainer.SplitterDistance = Settings.AppSettings.VSplitterDistance;
            }
            if (Settings.AppSettings.HSplitterDistance > 0)
            {
                this.horizontalSplitContainer.SplitterDistance = Settings.AppSettings.HSplitterDistance;
            }
            if (Settings.AppSettings.RightSplitterDistance > 0)
            {
                this.rightSplitContainer.SplitterDistance = Settings.AppSettings.RightSplitterDistance;
            }
            if (Settings.AppSettings.PreviewSplitterDistance > 0)
            {
                this.previewSplitContainer.SplitterDistance = Settings.AppSettings.PreviewSplitterDistance;
            }
            DispTreeView(Settings.AppSettings.DispTreeView);
            DispPreview(Settings.AppSettings.DispPreview);
            this.fileViewControl.FileNameWidth = Settings.AppSettings.FileViewNameWidth;
            this.fileViewControl.DateWidth = Settings.AppSettings.FileViewDateWidth;
            this.fileViewControl.SizeWidth = Settings.AppSettings.FileViewSizeWidth;
            this.fileViewControl.CountWidth = Settings.AppSettings.FileViewCountWidth;
            this.fileViewControl.DescriptionWidth = Settings.AppSettings.FileViewDescWidth;
            if (Settings.AppSettings.KifuListViewSplitterPosition > 0)
            {
                // Only the first splitter position is stored and restored.
                this.kifuListView.SplitterPosition[0] = Settings.AppSettings.KifuListViewSplitterPosition;
            }
        }
        private void SaveWindowPosition()
        {
            // Bounds are stored only in the normal state, so a maximized window keeps the last
            // normal bounds for the next start.
            if (this.MinMaxState == FormWindowState.Normal)
            {
                Settings.AppSettings.WindowX = this.Left;
                Settings.AppSettings.WindowY = this.Top;
                Settings.AppSettings.WindowWidth = this.Width;
                Settings.AppSettings.WindowHeight = this.Height;
                Settings.AppSettings.Maximized = false;
            }
            else
            {
                Settings.AppSettings.Maximized = true;
            }
            // Splitter distances and column widths are saved in every window state.
            Settings.AppSettings.VSplitterDistance = this.verticalSplitContainer.SplitterDistance;
            Settings.AppSettings.HSplitterDistance = this.horizontalSplitContainer.SplitterDistance;
            Settings.AppSettings.RightSplitterDistance = this.rightSplitContainer.SplitterDistance;
            Settings.AppSettings.PreviewSplitterDistance = this.previewSplitContainer.SplitterDistance;
            Settings.AppSettings.FileViewNameWidth = this.fileViewControl.FileNameWidth;
            Settings.AppSettings.FileViewDateWidth = this.fileViewControl.DateWidth;
            Settings.AppSettings.FileViewSizeWidth = this.fileViewControl.SizeWidth;
            Settings.AppSettings.FileViewCountWidth = this.fileViewControl.CountWidth;
            Settings.AppSettings.FileViewDescWidth = this.fileViewControl.DescriptionWidth;
            Settings.AppSettings.KifuListViewSplitterPosition = this.kifuListView.SplitterPosition[0];
        }
        private void DispTreeView(bool disp)
        {
            // Collapsing and hiding the panel lets Panel2 take the full width.
            this.verticalSplitContainer.Panel1Collapsed = !disp;
            this.verticalSplitContainer.Panel1.Visible = disp;
        }
        private void DispPreview(bool disp)
        {
            this.rightSplitContainer.Panel2Collapsed = !disp;
            this.rightSplitContainer.Panel2.Visible = disp;
            // Rebinding when shown catches up on notation events that NotifyUpdateNotation ignored
            // while the preview was hidden.
            if (disp)
            {
                ShoigBoard.Notation = presenter.Notation;
                movesListView1.Notation = presenter.Notation;
            }
        }
        private void MainForm_Load(object sender, EventArgs e)
        {
            this.folderViewControl.UpdateScale();
            // The tree needs its root before ChangeCurrent can select the current node in it.
            this.folderViewControl.AddRoot(presenter.FileMange.RootNode);
            // Passing this as sender makes ChangeCurrent also select the node in the tree.
            ChangeCurrent(this, presenter.FileMange.CurrentNode);
            LoadWindwPosition();
            UpdateSettings();
            this.Style = (MyStyle)Settings.AppSettings.Style;
            this.themeComp1.ThemeXML = Settings.AppSettings.ThemeFile;
            // The default Light style with an empty theme needs no restyling, so the call is
            // skipped.
            if (this.Style != MyStyle.Light || !ThemeComponent.IsEmpty(this.ThemeComponent))
            {
                UpdateStyle();
            }
        }
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Settings are written before the child windows close and the presenter is torn down.
            SaveWindowPosition();
            childWindow.CloseAll();
            presenter.Destory();
        }
        private void folderViewControl_ExpandEvent(object sender, TreeViewExpandEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            // Subfolders load synchronously under a wait cursor; expansion is cancelled when
            // LoadSubFolder reports failure.
            e.Cancel = !presenter.LoadSubFolder(e.Node);
            this.Cursor = Cursors.Default;
        }
        private void folderViewControl_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // IsSetCurrent is true while ChangeCurrent selects a node in code, which stops that
            // selection from calling back into the presenter; nodes without a Tag are ignored.
            if (!this.folderViewControl.IsSetCurrent && e.Node.Tag != null)
            {
                this.Cursor = Cursors.WaitCursor;
                presenter.SetCurrent((IFileSystemItem)e.Node.Tag);
                this.Cursor = Cursors.Default;
            }
        }
        private void fileViewControl_ItemActivate(object sender, EventArgs e)
        {
            if (this.fileViewControl.SelectedItems.Count == 0)
            {
                return;
            }
            this.Cursor = Cursors.WaitCursor;
            // Multi-select is off in the designer, so the first selected item is the activated
            // one.
            ListViewItem item = this.fileViewControl.SelectedItems[0];
            IFileSystemItem fsi = item.Tag as IFileSystemItem;
            if (fsi != null)
            {
                // Files open in a separate list window; folders become the current folder.
                if (fsi.IsFile)
                {
                    this.ShowListForm(fsi.Path);
                }
                else
                {
                    presenter.SetCurrent((IFileSystemItem)item.Tag);
                }
            }
            this.Cursor = Cursors.Default;
        }
        private void upButton_Click(object sender, EventArgs e)
        {
            presenter.MoveParentFolder();
        }
        private void MainForm_Move(object sender, EventArgs e)
        {
            // Loaded keeps the move and resize events raised during construction from overwriting
            // saved settings with designer values.
            if (this.Loaded)
            {
                SaveWindowPosition();
            }
        }
        private void MainForm_Resize(object sender, EventArgs e)
        {
            // Keeps the custom control box against the right edge of the client area.
            this.controlBox1.Left = this.ClientRectangle.Right - this.controlBox1.Width;
            if (this.Loaded)
            {
                SaveWindowPosition();
            }
        }
        private void horizontalSplitContainer_Panel1_Resize(object sender, EventArgs e)
        {
            // Lays out the path row by hand. With a 731-pixel panel and a 25-pixel refresh button,
            // refresh sits at 706, a path box starting at 35 gets width 670, and the 21-pixel
            // favourite button lands at 684.
            this.refreshButton.Left = this.horizontalSplitContainer.Panel1.ClientRectangle.Right - this.refreshButton.Width;
            this.pathTextBox.Width = this.refreshButton.Left - this.pathTextBox.Left - 1;
            // RightPadding reserves room so the path text does not run under the favourite button,
            // which overlaps the box's right end.
            this.pathTextBox.RightPadding = this.favoritButton.Width;
            this.favoritButton.Left = this.pathTextBox.Right - this.favoritButton.Width;
            if (this.pathTextBox.Height != this.refreshButton.Height)
            {
                this.pathTextBox.Height = this.refreshButton.Height;
            }
            // The file view fills the rest of the panel below the path row, less its margins.
            this.fileViewControl.Width = this.horizontalSplitContainer.Panel1.ClientSize.Width - this.fileViewControl.Left - this.fileViewControl.Margin.Right;
            this.fileViewControl.Height = this.horizontalSplitContainer.Panel1.ClientSize.Height - this.fileViewControl.Top - this.fileViewControl.Margin.Bottom;
        }
        private void horizontalSplitContainer_Panel2_Resize(object sender, EventArgs e)
        {
            this.kifuListView.Width = this.horizontalSplitContainer.Panel2.ClientSize.Width - this.kifuListView.Left - this.kifuListView.Margin.Right;
            this.kifuListView.Height = this.horizontalSplitContainer.Panel2.ClientSize.Height - this.kifuListView.Top - this.kifuListView.Margin.Bottom;
        }
        private void previewSplitContainer_Panel2_Resize(object sender, EventArgs e)
        {
            // Puts the move list directly below the control panel and lets it fill the remaining
            // height.
            this.movesListView1.Top = this.controlPanel1.Height;
            this.movesListView1.Width = this.previewSplitContainer.Panel2.Width;
            this.movesListView1.Height = this.previewSplitContainer.Panel2.Height - this.movesListView1.Top;
        }
        private void menuItem_Click(object sender, EventArgs e)
        {
            // Every designer menu item wired here runs through the command map, so menu behaviour
            // lives in commands and not in separate click handlers.
            MenuUtil.Execute(commands, (ToolStripMenuItem)sender);
        }
        private void fileViewControl_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Moving the selection fires a deselect and then a select, so the presenter briefly
            // gets null before the new file.
            if (e.IsSelected)
            {
                presenter.SetCurrentFile((IFileSystemItem)e.Item.Tag);
            }
            else
            {
                presenter.SetCurrentFile(null);
            }
        }
        private void versionMenuItem_Click(object sender, EventArgs e)
        {
            using (VersionDialog dlg = new VersionDialog())
            {
                dlg.UpdateStyle(this.Style, ThemeComponent);
                dlg.ShowDialog(this);
            }
        }
        private void layoutMenuItem_DropDownOpened(object sender, EventArgs e)
        {
            // Checks the layout entry whose position matches the numeric value of the saved
            // FileViewLayout.
            MenuUtil.RadioCheck(layoutMenuItem.DropDownItems, (int)Settings.AppSettings.FileViewLayout);
        }
        private void largeIconMenuItem_Click(object sender, EventArgs e)
        {
            // Shared by the three layout items; each item's Tag must hold its FileViewLayout
            // value, or the cast throws.
            setFileViewLayout((FileViewLayout)((ToolStripMenuItem)sender).Tag);
        }
        /// <summary>
        /// Reachable only from the debug submenu, which the designer sets invisible.
        /// </summary>
        private void debugDialogTestToolStripMenuIte_Click(object sender, EventArgs e)
        {
            using (Form dlg = new TestDialog())
            {
                dlg.ShowDialog(this);
            }
        }
        private void optionMenuItem_Click(object sender, EventArgs e)
        {
            using (OptionDialog dlg = new OptionDialog())
            {
                dlg.UpdateStyle(this.Style, ThemeComponent);
                // Style and theme changes apply while the dialog is still open, through these two
                // events.
                dlg.OptionStyleChanged += Form_OptionStyleChanged;
                dlg.OptionThemeChanged += Form_OptionThemeChanged;
                dlg.ShowDialog(this);
                // Settings are re-read after the dialog closes, whatever its result, both here and
                // in the presenter.
                UpdateSettings();
                presenter.UpdateSettings();
            }
        }
        /// <summary>
        /// Keeps the open options dialog in the same style as the main window.
        /// </summary>
        private void Form_OptionStyleChanged(object sender, OptionStyleChangeeEventArgs e)
        {
            BaseDialog dlg = sender as BaseDialog;
            this.Style = e.Style;
            if (dlg != null)
            {
                dlg.Style = e.Style;
            }
        }
        /// <summary>
        /// Loads the chosen theme file, restyles this form, then restyles the dialog with the extra
        /// true argument.
        /// </summary>
        private void Form_OptionThemeChanged(object sender, OptionThemeChangeeEventArgs e)
        {
            BaseDialog dlg = sender as BaseDialog;
            this.ThemeComponent.ThemeXML = e.Filename;
            UpdateStyle();
            if (dlg != null)
            {
                dlg.UpdateStyle(this.Style, ThemeComponent, true);
            }
        }
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // The menu does not open when MenuUtil.Grayout returns false.
            e.Cancel = !MenuUtil.Grayout((ContextMenuStrip)sender, commands);
        }
        /// <summary>
        /// Drops the main menu down directly below the menu button.
        /// </summary>
        private void menuButton_Click(object sender, EventArgs e)
        {
            mainMenuStrip.Show(menuButton, 0, menuButton.Height);
        }
        private void mainMenuStrip_Opened(object sender, EventArgs e)
        {
            MenuGrayout();
        }
        private void button_Click(object sender, EventArgs e)
        {
            Button button = sender as Button;
            // Only buttons whose Tag is a CmdNo run a command; any other button is ignored.
            if (button != null && button.Tag is CmdNo)
            {
                MenuUtil.Execute(commands, (CmdNo)button.Tag);
            }
        }
        /// <summary>
        /// KeyPreview is on in the designer, so F5 reaches the form from any focused control.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.F5)
            {
                e.Handled = true;
                cmdRefresh();
            }
        }
        private void pathTextBox_Enter(object sender, EventArgs e)
        {
            // While editing, the box holds the raw Path; ChangeCurrent and Leave show the full
            // path instead.
            this.pathTextBox.Text = presenter.FileMange.CurrentNode.Path;
        }
        private void pathTextBox_Leave(object sender, EventArgs e)
        {
            this.pathTextBox.Text = presenter.FileMange.CurrentNode.MakeFullPath();
        }
        private void pathTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // The box is multiline in the designer; suppressing the key keeps Enter from
                // inserting a line break before navigation.
                e.SuppressKeyPress = true;
                e.Handled = true;
                presenter.SetAddress(this.pathTextBox.Text);
            }
        }
        private void kifuListView_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted; any other data shows the no-drop effect.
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
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // The confirmation names the current file and the number of dropped files; files are
            // added only after OK.
            string name = Path.GetFileName(presenter.FileMange.CurrentPath);
            using (MyMessageBox dlg = new MyMessageBox(string.Format(Resources.addconfirm_Text, name, files.Length), Resources.confirm_Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
            {
                dlg.OkButtonText = Resources.add_Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    presenter.DatabaseAdd(files);
                }
            }
        }
        /// <summary>
        /// The moved item and its new index go to FavoriteMove; the tree's favourite branch is
        /// redrawn only when the move succeeds.
        /// </summary>
        private void fileViewControl_DragDropEvnet(object sender, FileViewDragDropEventArgs e)
        {
            IFileSystemItem fsi = e.MoveItem.Tag as IFileSystemItem;
            if (presenter.FavoriteMove(fsi, e.Index))
            {
                this.folderViewControl.UpdateFavorite(presenter.FileMange.Favorite);
            }
        }
        private void viewToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
        {
            // Check marks come from the settings at open time, so they always match the latest
            // toggles.
            treeViewToolStripMenuItem.Checked = Settings.AppSettings.DispTreeView;
            previewToolStripMenuItem.Checked = Settings.AppSettings.DispPreview;
        }
        private void treeViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.AppSettings.DispTreeView = !Settings.AppSettings.DispTreeView;
            DispTreeView(Settings.AppSettings.DispTreeView);
            // The tree is rebuilt from the root when it is shown again.
            if (Settings.AppSettings.DispTreeView)
            {
                this.folderViewControl.UpdateTree(presenter.FileMange.RootNode);
            }
        }
        private void previewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.AppSettings.DispPreview = !Settings.AppSettings.DispPreview;
            DispPreview(Settings.AppSettings.DispPreview);
        }
        private void kifuListView_ItemSelectionChanged(object sender, CustomListViewItemSelectionChangedEventArgs e)
        {
            // The list's row index selects which record's notation the presenter loads.
            presenter.LoadNotation(e.ItemIndex);
        }
        private void movesListView1_NotationEdit(object sender, NotationEditEventArgs e)
        {
            presenter.NotationEdit(e);
        }
        /// <summary>
        /// Every navigation command goes through presenter.NotationEdit; Rewind and Forward move 10
        /// steps, and Reverse only flips the board, without the presenter.
        /// </summary>
        private void controlPanel1_ControlEvent(object sender, ControlPanelEventArgs e)
        {
            switch (e.Command)
            {
                case ControlPanelCommand.First:
                    // A jump to 0 goes to the first move, and Last below jumps to -1, the last move.
                    presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.Jump, 0));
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
                    presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.Jump, -1));
                    break;
                case ControlPanelCommand.Reverse:
                    ShoigBoard.Reverse = !ShoigBoard.Reverse;
                    break;
                case ControlPanelCommand.Play:
                    presenter.PlayStartStop();
                    break;
            }
        }
        private void movesListView1_Resize(object sender, EventArgs e)
        {
            // The move list has a single column stretched to the client width.
            this.movesListView1.MoveColumnWidth = this.movesListView1.ClientSize.Width;
        }
        private void ShoigBoard_MouseEnter(object sender, EventArgs e)
        {
            // Focus is taken only while this form is active, so hovering does not pull focus from
            // other windows; the board needs it for wheel and arrow keys.
            if (Form.ActiveForm == this)
            {
                ShoigBoard.Focus();
            }
        }
        private void ShoigBoard_MouseWheel(object sender, MouseEventArgs e)
        {
            // A negative delta (wheel toward the user) goes to the next move; zero does nothing.
            // Each event moves one step whatever its size, so a delta of -240 is still one move.
            if (e.Delta < 0)
            {
                presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.Next));
            }
            else if (e.Delta > 0)
            {
                presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.Prev));
            }
        }
        private void ShoigBoard_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // The arrows are input keys of the board, so the form does not move the focus away
            // and the next press reaches the board too.
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Up)
            {
                e.IsInputKey = true;
                presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.Prev));
            }
            else if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Down)
            {
                e.IsInputKey = true;
                presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.Next));
            }
        }
        /// <summary>
        /// Debug-only item; the form is shown modeless and is not disposed here.
        /// </summary>
        private void テストフォームToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TestDialog form = new TestDialog();
            form.Show();
        }
        private void sortButton_Click(object sender, EventArgs e)
        {
            sortContextMenuStrip.Show(sortButton, 0, sortButton.Height);
        }
        private void sortMenuItem_Opened(object sender, EventArgs e)
        {
            // The radio mark follows the saved sort key, and the order items are checked from the
            // saved order value.
            MenuUtil.RadioCheck(sortContextMenuStrip.Items, (int)Settings.AppSettings.KifuSort);
            MenuUtil.MultiCheck(sortContextMenuStrip.Items, (int)Settings.AppSettings.KifuSortOrder);
        }
        private void sortToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shared by the sort-key items; each item's Tag must hold its KifuSort value.
            setKifuSort((KifuSort)((ToolStripMenuItem)sender).Tag);
        }
        private void ascendingOrderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shared by the ascending and descending items; each Tag is cast to KifuSort.
            setKifuSortOrder((KifuSort)((ToolStripMenuItem)sender).Tag);
        }
        private void favoritButton_Click(object sender, EventArgs e)
        {
            if (presenter.IsFavorite(null))
            {
                cmdFavoriteDelete();
            }
            else
            {
                cmdFavoriteAdd();
            }
        }
        private void kifuListView_ItemClick(object sender, CustomListViewItemClickArgs e)
        {
            // Only clicks inside the mark area of a row toggle its mark; clicks elsewhere are left
            // to selection.
            if (e.AreaNo != KifuInfoControl.KifuInfoControlMarkId)
            {
                return;
            }
            // GetItem may return something other than IKifuData, which is then ignored.
            IKifuData kifu = kifuListViewAdapter.GetItem(e.No) as IKifuData;
            if (kifu != null)
            {
                presenter.Mark(kifu, !kifu.Mark);
            }
        }
        private void boardMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // All top-level items are enabled or disabled together from one CanKifCopy check;
            // their copy submenus follow.
            foreach (var itm in ((ContextMenuStrip)sender).Items)
            {
                ToolStripMenuItem menuItem = itm as ToolStripMenuItem;
                if (menuItem != null)
                {
                    menuItem.Enabled = CanKifCopy();
                }
            }
        }
        private void kifuListView_ItemDoubleClick(object sender, CustomListViewItemClickArgs e)
        {
            // Double-clicking a row opens that record through the presenter.
            IKifuData kifu = kifuListViewAdapter.GetItem(e.No) as IKifuData;
            if (kifu != null)
            {
                presenter.KifuOpen(kifu);
            }
        }
        /// <summary>
        /// Debug-only item; shows statistics over the record list currently loaded.
        /// </summary>
        private void テストリストビューToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (StatsDialog dlg = new StatsDialog())
            {
                dlg.UpdateStyle(this.Style, ThemeComponent);
                dlg.Data = presenter.FileMange.KifuList;
                dlg.ShowDialog(this);
            }
        }
        private void darkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Flips between the Light and Dark styles only.
            if (this.Style == MyStyle.Light)
            {
                this.Style = MyStyle.Dark;
            }
            else
            {
                this.Style = MyStyle.Light;
            }
        }
        /// <summary>
        /// Debug-only item; shows the three message box variants in turn.
        /// </summary>
        private void toolStripMenuItem13_Click(object sender, EventArgs e)
        {
            MyMessageBox.Show(this, "エラーメッセージ", Resources.error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            MyMessageBox.Show(this, "確認メッセージ", Resources.confirm_Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            MyMessageBox.Show(this, "question", Resources.confirm_Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }
        /// <summary>
        /// Debug-only item; shows the progress dialog fixed at 50 and then a summary for 99 of 100.
        /// </summary>
        private void 処理中ダイアログToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (processingDialog = new ProcessingDialog())
            {
                processingDialog.Init();
                processingDialog.UpdateStyle(this.Style, this.ThemeComponent);
                processingDialog.Progress = 50;
                processingDialog.ShowDialog(this);
            }
            using (ProcessedDialog dlg = new ProcessedDialog())
            {
                dlg.ProcessedCount = 99;
                dlg.Total = 100;
                dlg.Type = ProcessedDialog.DialogType.Add;
                dlg.UpdateStyle(this.Style, ThemeComponent);
                dlg.ShowDialog(this);
            }
        }
        private void MainForm_FontChanged(object sender, EventArgs e)
        {
            // A font change can rescale the form, so the control box is pinned to the right edge
            // again.
            this.controlBox1.Left = this.ClientRectangle.Right - this.controlBox1.Width;
        }
        private void pathTextBox_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // A file drop shows the link effect; for other data the effect is left as it was.
                e.Effect = DragDropEffects.Link;
            }
        }
        private void pathTextBox_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first dropped path is used; it navigates the same way as typing it and
            // pressing Enter.
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            if (files.Length == 0)
            {
                return;
            }
            this.pathTextBox.Text = files[0];
            presenter.SetAddress(this.pathTextBox.Text);
        }
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Visible only during a search (see UpdateCancelButton); it calls presenter.Refresh.
            presenter.Refresh();
        }
        private void ファイルシステムベンチToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Debug-only item; runs FolderBase.Bench on a fixed folder.
            FolderBase.Bench("C:\\develop\\projects\\ShogiGUI\\ShogiGUITest\\csa1出力");
        }
    }
}
