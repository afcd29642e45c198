/*
 * Part of the main form: it maps command numbers to handlers and enable checks, and holds those
 * handlers. InitializeCommandMap puts a CmdNo in the Tag of each menu item and toolbar button and
 * registers an execute delegate, plus an optional enable callback, in the shared CommandMap. When
 * a menu opens, MenuUtil.Grayout asks the callbacks which items can run. A click then reaches
 * MenuUtil.Execute, which calls the matching cmd method. Most commands read the selection in the
 * file view or the game list, ask the presenter to do the work, and open dialogs styled with this
 * form's Style and ThemeComponent. Dialog folders, layout and sort choices are kept in
 * Settings.AppSettings, so they carry over between uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Windows.Forms.VisualStyles;
using ShogiExplorer.Domain;
using ShogiExplorer.Dialogs;
using ShogiExplorer.Setting;
using Microsoft.WindowsAPICodePack.Dialogs;
using ShogiExplorer.Data.Database;
using ShogiExplorer.Controls;
using ShogiLib;
using ShogiExplorer.Data;
using ShogiExplorer.Properties;
using ShogiExplorer.Presenters;

namespace ShogiExplorer
{
    partial class MainForm
    {
        /// <summary>
        /// Links menu items and toolbar buttons to commands through their Tag values. MenuUtil and
        /// button_Click use the Tag to find the command, so an item with no Tag does nothing.
        /// </summary>
        private void InitializeCommandMap()
        {
            // A menu item and a toolbar button get the same CmdNo when they should run the same
            // handler, as DatabaseNew and DatabaseOpen do again below for newDBButton and
            // openDBButton.
            newToolStripMenuItem.Tag = CmdNo.DatabaseNew;
            openToolStripMenuItem.Tag = CmdNo.DatabaseOpen;

            exitToolStripMenuItem.Tag = CmdNo.Exit;

            // Explorer is in the folder tree's context menu and works on the node selected in the
            // tree.
            exploerToolStripMenuItem.Tag = CmdNo.Explorer;

            // FavoritDelete sits in the folder tree's menu and removes the current folder.
            // FavoritDelete2 sits in the file view's menu and removes the selected item. They need
            // separate numbers because their enable checks look at different selections.
            favoriteDelToolStripMenuItem.Tag=CmdNo.FavoritDelete;
            filecmFavoriteDeleteToolStripMenuItem.Tag = CmdNo.FavoritDelete2;

            // Commands ending in 2 belong to the file view's context menu. They act on the
            // selected item, or pass null to the presenter when nothing is selected.
            fileCmExplorerToolStripMenuItem.Tag = CmdNo.Explorer2;
            fileCmOpenToolStripMenuItem.Tag = CmdNo.DatabaseOpen2;

            // These four items are in the game list's context menu and act on the rows selected in
            // kifuListView.
            deleteToolStripMenuItem.Tag = CmdNo.KifuRemove;
            exportToolStripMenuItem.Tag = CmdNo.KifuExport;
            kifuOpenToolStripMenuItem.Tag = CmdNo.KifuOpen;
            // The board menu's copy items get their text from the presenter without a row index.
            // KifuCopy below copies the first selected row of the list instead.
            kifCopyMenuItem.Tag= CmdNo.KifCopy;
            ki2CopyMenuItem.Tag = CmdNo.Ki2Copy;
            usiCopyMenuItem.Tag = CmdNo.UsiCopy;
            bodCopyMenuItem.Tag = CmdNo.BodCopy;
            sfenCopyMenuItem.Tag = CmdNo.SfenCopy;
            propertyToolStripMenuItem.Tag = CmdNo.DatabaseProperty;
            kifuCopyToolStripMenuItem.Tag = CmdNo.KifuCopy;
            
            // The layout Tags are cast back to FileViewLayout in largeIconMenuItem_Click.
            layoutLargeIconMenuItem.Tag = (int)FileViewLayout.LargeIcon;
            layoutSmallIconMenuItem.Tag = (int)FileViewLayout.SmallIcon;
            layoutDetailsMenuItem.Tag = (int)FileViewLayout.Details;

            // The sort Tags are cast back to KifuSort. The order items' values start at 100 so
            // that one enum can hold sort keys and sort directions apart, which lets
            // MenuUtil.MultiCheck tell the two groups apart.
            sortNoneToolStripMenuItem.Tag = (int)KifuSort.None;
            sortNumberToolStripMenuItem.Tag = (int)KifuSort.Number;
            sortDateToolStripMenuItem.Tag = (int)KifuSort.Date;
            sortBlackNameToolStripMenuItem.Tag = (int)KifuSort.BlackName;
            sortWhiteNameToolStripMenuItem.Tag = (int)KifuSort.WhiteName;
            sortOpningToolStripMenuItem.Tag = (int)KifuSort.Opning;
            ascendingOrderToolStripMenuItem.Tag = (int)KifuSort.AscendingOrder;
            descendingOrderToolStripMenuItem.Tag = (int)KifuSort.DescendingOrder;

            // button_Click hands these Tags straight to MenuUtil.Execute, so a button runs the
            // same handler as the menu item with the same CmdNo.
            newDBButton.Tag=CmdNo.DatabaseNew;
            openDBButton.Tag=CmdNo.DatabaseOpen;
            // The refresh button maps to cmdRefresh, the same method the F5 handler calls
            // directly.
            refreshButton.Tag=CmdNo.CmdRefresh;
            statsButton.Tag=CmdNo.Stats;
            findButton.Tag = CmdNo.Search;

            // A null callback means the command is always enabled.
            commands.Add(CmdNo.Exit, new CommandMap.OnExecute(cmdExit), null);

            // canExplorer checks the tree's selected node, while canExplorer2 checks the file
            // view's selected item or null.
            commands.Add(CmdNo.Explorer, new CommandMap.OnExecute(cmdExplorer), new CommandMap.IsEnableCallback(canExplorer));
            commands.Add(CmdNo.Explorer2, new CommandMap.OnExecute(cmdExplorer2), new CommandMap.IsEnableCallback(canExplorer2));

            // New and Open have no enable check because they start with their own dialogs and do
            // not depend on a selection.
            commands.Add(CmdNo.DatabaseNew, new CommandMap.OnExecute(cmdDataBaseNew), null);
            commands.Add(CmdNo.DatabaseOpen, new CommandMap.OnExecute(cmdDataBaseOpen), null);
            // DatabaseOpen2 and DatabaseProperty are enabled by the same CanOpenFile test on the
            // same selection, through two callbacks with identical logic.
            commands.Add(CmdNo.DatabaseOpen2, new CommandMap.OnExecute(cmdDataBaseOpen2), new CommandMap.IsEnableCallback(CanDatabaseOpen2));

            commands.Add(CmdNo.DatabaseProperty, new CommandMap.OnExecute(cmdDataBaseProperty),new CommandMap.IsEnableCallback(canDataBaseProperty));

            commands.Add(CmdNo.CmdRefresh, new CommandMap.OnExecute(cmdRefresh), null);

            // FavoritAdd has no enable check. The star button picks add or delete itself from
            // IsFavorite(null).
            commands.Add(CmdNo.FavoritAdd, new CommandMap.OnExecute(cmdFavoriteAdd), null);
            commands.Add(CmdNo.FavoritDelete, new CommandMap.OnExecute(cmdFavoriteDelete), new CommandMap.IsEnableCallback(CanFavoriteDelete));
            commands.Add(CmdNo.FavoritDelete2, new CommandMap.OnExecute(cmdFavoriteDelete2), new CommandMap.IsEnableCallback(CanFavoriteDelete2));

            // Remove, export, open and copy of games are each enabled whenever at least one row is
            // selected in the game list.
            commands.Add(CmdNo.KifuRemove, new CommandMap.OnExecute(cmdKifuRemove), new CommandMap.IsEnableCallback(CanKifuRemove));
            commands.Add(CmdNo.KifuExport, new CommandMap.OnExecute(cmdExportFiles), new CommandMap.IsEnableCallback(CanExport));
            commands.Add(CmdNo.KifuOpen, new CommandMap.OnExecute(cmdKifuOpen), new CommandMap.IsEnableCallback(CanKifuOpen));
            commands.Add(CmdNo.KifuCopy, new CommandMap.OnExecute(cmdKifuCopy), new CommandMap.IsEnableCallback(CanKifuCopy));

            // Both callbacks always return true. The busy check happens inside the command, which
            // shows a notice instead of leaving the button greyed out.
            commands.Add(CmdNo.Stats, new CommandMap.OnExecute(cmdDispStats), new CommandMap.IsEnableCallback(CanDispStats));
            commands.Add(CmdNo.Search,new CommandMap.OnExecute(cmdShowSearchDialog), new CommandMap.IsEnableCallback(CanShowSearchDialog));

            // The five board copy commands have null callbacks. The board menu's own Opening
            // handler enables its top items by whether a list row is selected.
            commands.Add(CmdNo.KifCopy, new CommandMap.OnExecute(cmdKifCopy), null);
            commands.Add(CmdNo.Ki2Copy, new CommandMap.OnExecute(cmdKi2Copy), null);
            commands.Add(CmdNo.UsiCopy, new CommandMap.OnExecute(cmdUsiCopy), null);
            commands.Add(CmdNo.BodCopy, new CommandMap.OnExecute(cmdBodCopy), null);
            commands.Add(CmdNo.SfenCopy, new CommandMap.OnExecute(cmdSfenCopy), null);

        }
        /// <summary>
        /// Applies settings that can change in the options dialog. It runs at load and again after
        /// the dialog closes.
        /// </summary>
        private void UpdateSettings()
        {
            // The layout is applied directly rather than through setFileViewLayout. The designer
            // starts the view in Details, so the stored layout must be forced even when it matches
            // the saved setting.
            updateFileViewLayout(Settings.AppSettings.FileViewLayout);

            // The animation speed setting is passed straight to the board, with no range check
            // here.
            ShoigBoard.PieceMoveSpeed = Settings.AppSettings.AnimationSpeed;
        }

        private void cmdExit()
        {
            // Close raises FormClosed, which saves the window position, closes the child windows
            // and calls presenter.Destory.
            this.Close();

        }
        private void cmdExplorer()
        {
            // The tree's selected node is used, not the presenter's current node. With no node
            // selected, the command does nothing.
            if (this.folderViewControl.SelectedNode != null)
            {
                try
                {
                    // Any exception from ShowFolder is shown in an error box, so a path that can't
                    // be opened does not end the program.
                    presenter.ShowFolder(this.folderViewControl.SelectedNode.Tag);
                }
                catch(Exception ex)
                {
                    MyMessageBox.Show(this,ex.Message, Resources.error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }
        private bool canExplorer()
        {
            bool enable= false;
            // The command is disabled when no node is selected, and also when the selected node's
            // Tag is null, so the presenter never gets a null tag from this check.
            if (this.folderViewControl.SelectedNode != null)
            {
                if(this.folderViewControl.SelectedNode.Tag!=null)
                {
                    enable=presenter.CanShowExplorer(this.folderViewControl.SelectedNode.Tag);
                }
            }
            return enable;
        }
        /// <summary>
        /// With no file selected, the tag is null and the presenter decides what to open.
        /// canExplorer2 builds the same tag, so the enabled state and the action always agree.
        /// </summary>
        private void cmdExplorer2()
        {
            object tag=null;
            if (this.fileViewControl.SelectedItems.Count != 0)
            {
                tag = this.fileViewControl.SelectedItems[0].Tag;
            }
            try
            {
                // ShowFolder may get null here, matching the null that canExplorer2 passes when
                // nothing is selected.
                presenter.ShowFolder(tag);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(this,ex.Message, Resources.error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private bool canExplorer2()
        {
            object tag = null;
            if (this.fileViewControl.SelectedItems.Count != 0)
            {
                tag = this.fileViewControl.SelectedItems[0].Tag;
            }            
            return presenter.CanShowExplorer(tag);
        }
        /// <summary>
        /// Stores the new layout and applies it only when it changes, so choosing the current
        /// layout does nothing.
        /// </summary>
        private void setFileViewLayout(FileViewLayout layout)
        {
            if(Settings.AppSettings.FileViewLayout!=layout)
            {
                Settings.AppSettings.FileViewLayout = layout;
                this.updateFileViewLayout(layout);
            }
        }
        private void updateFileViewLayout(FileViewLayout layout)
        {
            switch(layout)
            {
                case FileViewLayout.SmallIcon:
                    this.fileViewControl.View = View.SmallIcon;
                    break;
                case FileViewLayout.Details:
                    this.fileViewControl.View = View.Details;
                    break;
                // Any unknown stored value falls back to large icons.
                case FileViewLayout.LargeIcon:
                default:
                    this.fileViewControl.View = View.LargeIcon;
                    break;
            }
            // The name header is resized after every layout switch, whichever case was taken.
            this.fileViewControl.AutoResizeNameHeader();
        }
        /// <summary>
        /// The options dialog comes first and the save dialog second. Cancelling the options dialog
        /// stops before the file dialog opens. The folder last used is remembered even if creating
        /// the database then fails.
        /// </summary>
        private void cmdDataBaseNew()
        {
            // The initial folder is set before the options dialog appears, so the save dialog that
            // follows starts in the folder last used for a new database.
            this.saveFileDialog1.InitialDirectory = Settings.AppSettings.SaveDialogPath;

            // param is filled in two stages: the options from the first dialog, then FileName from
            // the save dialog.
            DatabaseNewParam param = new DatabaseNewParam();
            using (NewDatabaseFileDialog dlg = new NewDatabaseFileDialog())
            {
                dlg.UpdateStyle(this.Style, ThemeComponent);
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                param.SaveOriginalData = dlg.SaveOriginalData;
                param.SavePositionData = dlg.SavePosition;

                param.RelativeFilename = dlg.RelativeFilename;
                param.Description = dlg.Description;

            }
            // Cancelling the save dialog discards param, and no database is created.
            if (this.saveFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                Settings.AppSettings.SaveDialogPath = Path.GetDirectoryName(this.saveFileDialog1.FileName);

                param.FileName = this.saveFileDialog1.FileName;

                // The list window opens only when DatabaseNew reports success. It gets the path
                // string, as cmdDataBaseOpen does.
                if (presenter.DatabaseNew(param))
                {
                    this.ShowListForm(this.saveFileDialog1.FileName);
                }
            }
        }
        private void cmdDataBaseOpen()
        {
            // The open dialog remembers its own folder, separate from the folder used for creating
            // new databases.
            this.openFileDialog1.InitialDirectory = Settings.AppSettings.OpenDialogPath;
            if (this.openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                Settings.AppSettings.OpenDialogPath = Path.GetDirectoryName(this.openFileDialog1.FileName);

                // Each open creates a new ListForm, so opening the same file twice gives two
                // windows.
                this.ShowListForm(this.openFileDialog1.FileName);
            }
        }
        /// <summary>
        /// With nothing selected, the presenter is asked with null, which covers the file that is
        /// already current.
        /// </summary>
        private void cmdDataBaseOpen2()
        {
            object file = null;
            if (this.fileViewControl.SelectedItems.Count == 0)
            {
                // GetFileObject can return null, and then no window opens.
                file = presenter.GetFileObject(null);
            }
            else
            {
                ListViewItem item = this.fileViewControl.SelectedItems[0];
                // The raw Tag is passed here, while CanDatabaseOpen2 casts it to IFileSystemItem
                // first.
                file = presenter.GetFileObject(item.Tag);
            }
            if (file != null)
            {
                this.ShowListForm(file);
            }
        }
        private bool CanDatabaseOpen2()
        {
            bool enable= false;
            if (this.fileViewControl.SelectedItems.Count == 0)
            {
                enable =presenter.CanOpenFile(null);
            }
            else
            {
                ListViewItem item = this.fileViewControl.SelectedItems[0];
                // A Tag that is not an IFileSystemItem becomes null, so it is checked the same way
                // as having no selection.
                enable =presenter.CanOpenFile(item.Tag as IFileSystemItem);
            }
            return enable;
        }
        /// <summary>
        /// Unlike Open2, the raw Tag of the selected item is passed to the presenter without
        /// GetFileObject. Its enabled check is the same CanOpenFile test.
        /// </summary>
        private void cmdDataBaseProperty()
        {            
            object file = null;
            if (this.fileViewControl.SelectedItems.Count == 0)
            {
                file = presenter.GetFileObject(null);
            }
            else
            {
                file = this.fileViewControl.SelectedItems[0].Tag;
            }
            if (file != null)
            {
                using(DescDialog dlg=new DescDialog())
                {
                    dlg.UpdateStyle(this.Style, ThemeComponent);
                    // The property info is fetched after the dialog is styled and before it is
                    // shown, so the dialog opens already filled.
                    FilePropertyInfo info=presenter.GetFileProperty(file);
                    dlg.SetInfo(info);
                    // The description is saved only on OK. UpdateFileInfo then redraws the file
                    // view so the new text appears there.
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        presenter.UpdateDescription(file, dlg.Description);
                        UpdateFileInfo();
                    }
                }
            }
        }
        private bool canDataBaseProperty()
        {
            // Same test as CanDatabaseOpen2, kept separate so each command has its own callback.
            bool enable;
            if (this.fileViewControl.SelectedItems.Count == 0)
            {
                enable = presenter.CanOpenFile(null);
            }
            else
            {
                ListViewItem item = this.fileViewControl.SelectedItems[0];
                enable = presenter.CanOpenFile(item.Tag as IFileSystemItem);
            }
            return enable;
        }

        private void cmdKifuRemove()
        {
            // This guard repeats CanKifuRemove, so the command does nothing if it is run with no
            // rows selected.
            if (this.kifuListView.SelectedIndices.Count == 0)
            {
                return;
            }
            // The selection count is read before the prompt for the confirmation text. The items
            // are collected only after OK, so the rows removed are the ones selected when the user
            // confirmed.
            using (MyMessageBox dlg = new MyMessageBox(string.Format(Resources.confirmDelete_Text, this.kifuListView.SelectedIndices.Count), Resources.confirm_Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
            {
                dlg.OkButtonText = Resources.delete_Text;
                dlg.UpdateStyle(this.Style, ThemeComponent);
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                IList<IKifuData> list = kifuListViewAdapter.GetItems(kifuListView.SelectedIndices);
                // The removal itself is handed to the presenter with the collected items, not with
                // the row indices.
                presenter.KifuRemoves(list);
            }
        }
        private bool CanKifuRemove()
        {
            if(this.kifuListView.SelectedIndices.Count == 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// The window is registered with childWindow before it is shown, so later style changes
        /// reach it and it closes together with this form.
        /// </summary>
        private void ShowListForm(object file)
        {
            // file may be a path string or an object from GetFileObject. ListForm takes either as
            // an object.
            ListForm dlg = new ListForm(file);
            this.childWindow.Add(dlg);
            dlg.UpdateStyle(this.Style, ThemeComponent);
            dlg.Show();
        }

        private void cmdRefresh()
        {
            // The presenter reloads the game list first, and then the file view reloads its
            // entries separately.
            presenter.Refresh();
            fileViewControl.Reload();
        }
        private void cmdFavoriteAdd()
        {
            // FavoriteAdd returns whether it added the folder. Only then are the tree rebuilt from
            // the root and the star updated for the current folder.
            if(presenter.FavoriteAdd())
            {
                this.folderViewControl.UpdateTree(presenter.FileMange.RootNode);
                UpdateFavolitButton(presenter.FileMange.CurrentNode);
            }
        }
        /// <summary>
        /// Removes the current folder from favourites after confirmation. Passing null makes the
        /// presenter act on the current folder. The tree and the star are refreshed only if the
        /// removal succeeds.
        /// </summary>
        private void cmdFavoriteDelete()
        {
            // The prompt names the current folder by its DisplayName, the same folder that
            // FavoriteDelete(null) removes below.
            using (MyMessageBox dlg = new MyMessageBox(string.Format(Resources.confirmFavoriteDelete_Text, presenter.FileMange.CurrentNode.DisplayName), Resources.confirm_Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
            {
                dlg.OkButtonText = Resources.exclude_Text;
                dlg.UpdateStyle(this.Style, ThemeComponent);
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
            }
            if (presenter.FavoriteDelete(null))
            {
                this.folderViewControl.UpdateTree(presenter.FileMange.RootNode);
                UpdateFavolitButton(presenter.FileMange.CurrentNode);
            }
        }
        private bool CanFavoriteDelete()
        {
            bool enable= false;
            // null asks about the current folder, the same folder the delete acts on.
            if (this.presenter.IsFavorite(null))
            {
                enable = true;
            }
            return enable;
        }

        /// <summary>
        /// Removes the item selected in the file view from favourites. The file view is reloaded
        /// too, because it is the favourites listing that just lost an entry.
        /// </summary>
        private void cmdFavoriteDelete2()
        {
            // Nothing happens without a selection or when the selected Tag is not an
            // IFileSystemItem.
            if (this.fileViewControl.SelectedItems.Count != 0)
            {
                IFileSystemItem fsi = this.fileViewControl.SelectedItems[0].Tag as IFileSystemItem;
                if (fsi != null)
                {
                    using (MyMessageBox dlg = new MyMessageBox(string.Format(Resources.confirmFavoriteDelete_Text, fsi.DisplayName), Resources.confirm_Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                    {
                        dlg.OkButtonText = Resources.exclude_Text;
                        dlg.UpdateStyle(this.Style, ThemeComponent);
                        if (dlg.ShowDialog(this) != DialogResult.OK)
                        {
                            return;
                        }
                    }
                    if (presenter.FavoriteDelete(fsi))
                    {
                        this.folderViewControl.UpdateTree(presenter.FileMange.RootNode);
                        UpdateFavolitButton(presenter.FileMange.CurrentNode);
                        fileViewControl.Reload();
                    }
                }
            }
        }
        private bool CanFavoriteDelete2()
        {
            if (this.fileViewControl.SelectedItems.Count != 0)
            {
                IFileSystemItem fsi = this.fileViewControl.SelectedItems[0].Tag as IFileSystemItem;
                if (fsi != null)
                {
                    // Enabled only when the selected item is itself a favourite, which in practice
                    // means the file view is listing favourites.
                    return presenter.IsFavorite(fsi);
                }
            }
            return false;
        }
        private void cmdExportFiles()
        {
            if (this.kifuListView.SelectedIndices.Count == 0)
            {
                return;
            }
            // A single game is saved under a file name the user picks, starting from the game's
            // own name. Several games are exported into a folder the user picks.
            if (this.kifuListView.SelectedIndices.Count == 1)
            {
                IKifuData kifu = kifuListViewAdapter.GetItem(kifuListView.SelectedIndices[0])as IKifuData;
                kifuSaveFileDialog.FileName = kifu.FileName;
                if (kifuSaveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The single-game overload takes the chosen file name and the one game.
                    presenter.KifuExports(kifuSaveFileDialog.FileName,kifu);
                }
            }
            else
            {
                // The Windows API Code Pack dialog is used in folder-picker mode. It takes the
                // owner's window handle instead of the form.
                using (CommonOpenFileDialog dlg = new CommonOpenFileDialog(Resources.folderPicker_Text))
                {
                    dlg.IsFolderPicker = true;
                    if(dlg.ShowDialog(this.Handle) != CommonFileDialogResult.Ok)
                    {
                        return;
                    }
                    // Rows are collected only after a folder is chosen. Cancelling returns before
                    // any items are read.
                    IList<IKifuData> list=kifuListViewAdapter.GetItems(kifuListView.SelectedIndices);
                    // In folder-picker mode, FileName holds the chosen folder path.
                    presenter.KifuExports(dlg.FileName, list);
                }
            }
        }
        private bool CanExport()
        {
            if (this.kifuListView.SelectedIndices.Count == 0)
            {
                return false;
            }
            return true;
        }
        private void cmdKifuOpen()
        {
            if (this.kifuListView.SelectedIndices.Count == 0)
            {
                return;
            }
            // Only the first selected row opens, the same path that a double-click on a row takes.
            int index = this.kifuListView.SelectedIndices[0];
            IKifuData kifu = kifuListViewAdapter.GetItem(index) as IKifuData;
            if (kifu != null)
            {
                presenter.KifuOpen(kifu);
            }
        }
        private bool CanKifuOpen()
        {
            if (this.kifuListView.SelectedIndices.Count == 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Copies only the first selected game. An empty result leaves the clipboard as it was.
        /// </summary>
        private void cmdKifuCopy()
        {
            if (this.kifuListView.SelectedIndices.Count == 0)
            {
                return;
            }
            int index = this.kifuListView.SelectedIndices[0];
            IKifuData kifu = kifuListViewAdapter.GetItem(index) as IKifuData;

            if (kifu != null)
            {
                try
                {
                    string str = presenter.KifuCopy(kifu);
                    if (!string.IsNullOrEmpty(str))
                    {
                        // Clipboard.SetText throws on null or empty text, which this check avoids.
                        Clipboard.SetText(str);
                    }
                }
                catch (Exception ex)
                {
                    // Failures here are shown in a standard message box with a fixed "Error"
                    // caption.
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        private bool CanKifuCopy()
        {
            if (this.kifuListView.SelectedIndices.Count == 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Changing the sort key or the sort order re-sorts only when the value actually changes.
        /// </summary>
        private void setKifuSort(KifuSort sort)
        {
            // The new key is stored before Sort is called, because Sort takes no key of its own.
            if(Settings.AppSettings.KifuSort!=sort)
            {
                Settings.AppSettings.KifuSort = sort;
                presenter.Sort();
            }
        }
        private void setKifuSortOrder(KifuSort order)
        {
            // The direction uses the same KifuSort enum, with the AscendingOrder and
            // DescendingOrder values set in the Tags above.
            if(Settings.AppSettings.KifuSortOrder!=order)
            {
                Settings.AppSettings.KifuSortOrder = order;
                presenter.Sort();
            }
        }
        private bool CanDispStats()
        {
            return true;
        }
        /// <summary>
        /// Statistics and search are refused while the presenter is still processing, so they do
        /// not work on a list that is only partly loaded.
        /// </summary>
        private void cmdDispStats()
        {
            // While the presenter reports it is processing, the user gets a notice and the dialog
            // does not open.
            if(presenter.IsProcessing())
            {
                MyMessageBox.Show(this,Resources.fileProcessing_Text, Resources.notice_Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            using(StatsDialog dlg=new StatsDialog())
            {
                dlg.UpdateStyle(this.Style, ThemeComponent);
                dlg.Data = presenter.FileMange.KifuList;
                dlg.ShowDialog(this);
            }
        }
        private bool CanShowSearchDialog()
        {
            return true;
        }
        private void cmdShowSearchDialog()
        {
            if (presenter.IsProcessing())
            {
                MyMessageBox.Show(this, Resources.fileProcessing_Text, Resources.notice_Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The search dialog receives the presenter. The search runs only on OK, with the
            // parameters the dialog collected.
            using(SearchDialog dlg=new SearchDialog(presenter))
            {
                dlg.UpdateStyle(this.Style, ThemeComponent);
                if(dlg.ShowDialog(this)==DialogResult.OK)
                {
                    presenter.Search(dlg.SearchParam);
                }
            }
        }
        /// <summary>
        /// Each format copy builds the text through the presenter, and a failure is shown as an
        /// error instead of ending the program.
        /// </summary>
        private void cmdKifCopy()
        {
            try
            {
                // Clipboard.SetText throws when the text is null or empty, so an empty result ends
                // in the error box below, not in an empty clipboard.
                Clipboard.SetText(presenter.KifCopy());
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(this, ex.Message, Resources.error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private bool CanKifCopy()
        {
            return true;
        }
        private void cmdKi2Copy()
        {
            try
            {
                // Same pattern as cmdKifCopy, using the presenter's KI2 text.
                Clipboard.SetText(presenter.Ki2Copy());
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(this, ex.Message, Resources.error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void cmdUsiCopy()
        {
            try
            {
                // Same pattern, using the presenter's USI text. KIF, KI2 and USI sit together in
                // the board menu's first copy submenu.
                Clipboard.SetText(presenter.UsiCopy());
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(this, ex.Message, Resources.error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void cmdBodCopy()
        {
            try
            {
                // BOD and SFEN make up the board menu's second copy submenu. Errors are handled as
                // in the other copy commands.
                Clipboard.SetText(presenter.BodCopy());
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(this, ex.Message, Resources.error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void cmdSfenCopy()
        {
            try
            {
                // Same pattern as the other board copies, using the presenter's SFEN text.
                Clipboard.SetText(presenter.SfenCopy());
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(this, ex.Message, Resources.error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
