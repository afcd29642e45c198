/*
 * Implements a modal search dialog for game records, with one tab of game-data filters and one tab
 * with an editable board for position search. The presenter owns the SearchParam. On Load,
 * setValues copies it onto the controls and binds the board to the presenter's Notation. When the
 * dialog closes, or before a save, getValues copies the controls back into that same object.
 * Player names and tags come from the data-access presenter the first time a list or menu opens,
 * and are then cached. Positions move through the clipboard and through presenter calls as
 * SFEN-style strings, and the board is told to redraw after each change.
 */
namespace ShogiExplorer.Dialogs {
    using ShogiBoard.Controls;
    using ShogiExplorer.Controls;
    using ShogiExplorer.Domain;
    using ShogiExplorer.Presenters;
    using ShogiLib;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// 棋譜検索ダイアログのクラス
    /// </summary>
    public class SearchDialog : BaseDialog, ISearchDialog {
        /// <summary>
        /// プレゼンター
        /// </summary>
        private SearchDialogPresenter presenter;

        /// <summary>
        /// DataAccessプレゼンター
        /// </summary>
        private IDataAccessPresenter dataAccessPresenter;

        /// <summary>
        /// タグメニューを開いたテキストボックスを保持するフィールド
        /// </summary>
        private TextBox tagTextBox;

        /// <summary>
        /// 棋士のキャッシュ
        /// </summary>
        private IEnumerable<ShogiExplorer.Domain.IPlayerData> players_;

        /// <summary>
        /// タグのキャッシュ
        /// </summary>
        private IEnumerable<ShogiExplorer.Domain.ITagData> tags_;

        /// <summary>
        /// タグのオートコンプリートデータ
        /// </summary>
        private AutoCompleteStringCollection tags_Collection = new AutoCompleteStringCollection();

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchDialog"/> class.
        /// </summary>
        /// <param name="dataAccess">DataAccessプレゼンター</param>
        public SearchDialog(ShogiExplorer.Presenters.IDataAccessPresenter dataAccess) {
            // Controls must exist before the presenter is created, since the presenter is handed
            // this dialog and initialized right away.
            this.InitializeComponent();
            // Mono's TextBox brings its own edit menu (ContextMenu), which is shown before the
            // ContextMenuStrip: drop it so that the tag list opens.
            foreach (var box in new[] { tagTextBox1, tagTextBox2, tagTextBox3, tagTextBox4 }) {
                box.ContextMenu = null;
            }

            presenter = new SearchDialogPresenter(this);
            presenter.Initialize();

            // This must not be null: it is dereferenced without a check the first time a player
            // combo drops down or the tag menu opens.
            dataAccessPresenter = dataAccess;
        }

        /// <summary>
        /// 検索条件を取得します
        /// </summary>
        /// <value>The search parameter.</value>
        public SearchParam SearchParam {
            // The same object that getValues writes into, so after the dialog closes it holds
            // whatever the screen showed.
            get { return presenter.SearchParam; }
        }

        /// <summary>
        /// キーの処理
        /// </summary>
        /// <param name="keyData">System.Windows.Forms.Keys, 処理が必要なキー</param>
        /// <returns>If the key was processed by the control, true; otherwise, false.</returns>
        protected override bool ProcessDialogKey(Keys keyData) {
            // The base class gets the first chance at the key; anything it handles stops here.
            if (base.ProcessDialogKey(keyData)) {
                return true;
            }

            // This stays false for any key other than Ctrl+C or Ctrl+V, so those keys continue
            // through normal form processing.
            var result = false;

            // While a text box or numeric box has focus, Ctrl+C and Ctrl+V are left to that
            // control so normal text copy and paste still work.
            if (this.IsProcessKey(this.ActiveControl)) {
                // This early return also passes every other key through unhandled while a text or
                // numeric box has focus.
                return false;
            }

            // Ctrl+C and Ctrl+V are reported as handled on every tab, but they act on the board
            // only when the position tab (index 1) is selected.
            if ((keyData == (Keys.Control | Keys.C))) {
                // Index 1 is positonTabPage, because the designer adds tabPage1 first and
                // positonTabPage second.
                if (this.tabControl1.SelectedIndex == 1) {
                    this.CopyPosition();
                }

                result = true;
            } else if (keyData == (Keys.Control | Keys.V)) {
                if (this.tabControl1.SelectedIndex == 1) {
                    this.PastePosition();
                }

                result = true;
            }

            return result;
        }

        /// <summary>
        /// アクティブコントロールが数値入力かテキストボックスかどうか
        /// </summary>
        /// <param name="control">System.Windows.Forms.Control, アクティブコントロール</param>
        /// <returns>結果</returns>
        private bool IsProcessKey(Control control) {
            // The is test also matches subclasses of these two control types.
            return (control is NumericUpDown) || (control is TextBox);
        }

        /// <summary>
        /// Closeイベントのハンドラ
        /// </summary>
        /// <param name="sender">イベント発火元</param>
        /// <param name="e">イベント</param>
        private void SearchDialog_FormClosed(object sender, FormClosedEventArgs e) {
            // Screen values are written back before the presenter is torn down, so SearchParam
            // reflects the dialog for both the search and close buttons.
            getValues(presenter.SearchParam);
            // FormClosed runs on every close, whether the search button, the close button or the
            // window frame closed the dialog.
            presenter.Destory();
        }

        /// <summary>
        /// Loadイベントのハンドラ
        /// </summary>
        /// <param name="sender">イベント発火元</param>
        /// <param name="e">イベント</param>
        private void SearchDialog_Load(object sender, EventArgs e) {
            // Values are put on screen first, then the board is told about the new position so it
            // redraws.
            setValues(presenter.SearchParam);
            shogiBoardControl1.UpdateNotation(NotationEventId.PositionChangedOnly);

            tabControl1.UpdateScale();
        }

        /// <summary>
        /// パラメータテーブルを画面に表示する
        /// </summary>
        /// <param name="param">ShogiExplorer.Domain.SearchParam, パラメータテーブル</param>
        private void setValues(SearchParam param) {
            // Player names are set as free text, so a name that is not in the drop-down list still
            // shows, and getValues keeps it.
            blackComboBox.Text = param.BlackName;
            whiteComboBox.Text = param.WhiteName;

            ignoreColorCheckBox.Checked = param.IgnoreColor;

            dateGroupBox.Checked = param.EnableDate;
            dateEdit1.StartDate = param.StartDate.Date;
            dateEdit1.EndDate = param.EndDate.Date;

            // An empty tournament is shown as the "All" entry; getValues maps index 0 back to an
            // empty string.
            tournamentComboBox.Text = (param.Tournament == string.Empty) ? "All" : param.Tournament;

            opningComboBox.Text = (param.Opening == string.Empty) ? "All" : param.Opening;

            // Tag slots 0 to 3 pair with text boxes 1 to 4 and with condition combos 1 to 4 in the
            // same order.
            tagTextBox1.Text = param.GetTag(0);
            tagTextBox2.Text = param.GetTag(1);
            tagTextBox3.Text = param.GetTag(2);
            tagTextBox4.Text = param.GetTag(3);
            // The condition combo index is cast straight to and from TagCondition, so the item
            // order in these combo boxes must match the enum order.
            tagConditionComboBox1.SelectedIndex = (int)param.GetTagContidion(0);
            tagConditionComboBox2.SelectedIndex = (int)param.GetTagContidion(1);
            tagConditionComboBox3.SelectedIndex = (int)param.GetTagContidion(2);
            tagConditionComboBox4.SelectedIndex = (int)param.GetTagContidion(3);

            // Combo index 0 is "All", so the stored id is shifted by one. For example, id -1 shows
            // "All" and id 0 shows the next entry.
            handicapComboBox.SelectedIndex = param.HandicapId + 1;
            // The same order rule applies here: the eight result-condition items must follow the
            // ResultCondition enum order.
            resultConditionComboBox.SelectedIndex = (int)param.ResultCond;
            // The stored result text is shown as it is, so an empty result leaves the box blank
            // rather than showing item 0.
            resultComboBox.Text = param.Result;
            // NumericUpDown throws if Value falls outside its Minimum to Maximum range, so
            // MaxMoves must stay within that range, whose upper bound is 999.
            maxMovesNud.Value = param.MaxMoves;


            // One button ends up checked for Normal or Or. getValues reads only normalRadioButton,
            // so any other state is saved back as Or.
            normalRadioButton.Checked = (param.PositionSearchCond == PositionSearchCondition.Normal);
            orRadioButton.Checked = (param.PositionSearchCond == PositionSearchCondition.Or);
            verticalCheckBox.Checked = param.FlipVertical;
            horizontalCheckBox.Checked = param.FlipHolizontal;
            ignoreTurnCheckBox.Checked = param.IgnoreTrun;
            favoritCheckBox.Checked = param.Favorit;

            // The position is loaded into the presenter before its Notation is given to the board
            // control.
            presenter.LoadPosition(param.Position);
            shogiBoardControl1.Notation = presenter.Notation;

            // The marker is refreshed after each load because the loaded position may now be
            // non-empty.
            updatePositionTab();
        }

        /// <summary>
        /// 画面の設定をパラメータテーブルに格納する
        /// </summary>
        /// <param name="param">ShogiExplorer.Domain.SearchParam, パラメータテーブル</param>
        private void getValues(SearchParam param) {
            param.BlackName = blackComboBox.Text;
            param.WhiteName = whiteComboBox.Text;

            param.IgnoreColor = ignoreColorCheckBox.Checked;

            param.EnableDate = dateGroupBox.Checked;
            // Writes go into the Date members of the existing StartDate and EndDate objects rather
            // than replacing them.
            param.StartDate.Date = dateEdit1.StartDate;
            param.EndDate.Date = dateEdit1.EndDate;

            // Index 0 ("All") means no filter. Text typed into the box while nothing is selected
            // is kept as the filter.
            param.Tournament = (tournamentComboBox.SelectedIndex == 0) ? string.Empty : tournamentComboBox.Text;

            // Index 0 is the "All" item, the same as in the tournament combo. Any other selection,
            // or typed text, becomes the opening filter.
            param.Opening = (opningComboBox.SelectedIndex == 0) ? string.Empty : opningComboBox.Text;

            // The tag texts and conditions are passed as parallel arrays, so element i of each
            // array describes the same tag slot.
            var tags = new string[] { tagTextBox1.Text, tagTextBox2.Text, tagTextBox3.Text, tagTextBox4.Text };
            var conds = new TagCondition[] { (TagCondition)tagConditionComboBox1.SelectedIndex, (TagCondition)tagConditionComboBox2.SelectedIndex, (TagCondition)tagConditionComboBox3.SelectedIndex, (TagCondition)tagConditionComboBox4.SelectedIndex };
            param.SetTag(tags, conds);

            // Reverses the shift in setValues. If nothing is selected, the id is -1.
            param.HandicapId = (handicapComboBox.SelectedIndex >= 0) ? handicapComboBox.SelectedIndex - 1 : -1;
            // Id 0 stores an empty handicap string; every other id is converted with ToKifuString.
            if (param.HandicapId == 0) {
                // For example, selecting "平手" at index 1 gives id 0, which is stored as an empty
                // handicap string.
                param.Handicap = string.Empty;
            } else {
                // For example, index 3 gives id 2, which is converted. "All" at index 0 gives id
                // -1, which is also converted here.
                param.Handicap = ((Handicap)param.HandicapId).ToKifuString();
            }

            // The index is cast straight to the enum, which relies on the item order noted for
            // setValues.
            param.ResultCond = (ResultCondition)resultConditionComboBox.SelectedIndex;
            // This combo is editable: index 0 ("すべて") clears the filter, and any other selection
            // or typed text is kept.
            param.Result = (resultComboBox.SelectedIndex == 0) ? string.Empty : resultComboBox.Text;
            // The decimal is cast to int. This is exact while the box stays at its default of zero
            // decimal places.
            param.MaxMoves = (int)maxMovesNud.Value;


            param.PositionSearchCond = normalRadioButton.Checked ? PositionSearchCondition.Normal : PositionSearchCondition.Or;
            param.FlipVertical = verticalCheckBox.Checked;
            param.FlipHolizontal = horizontalCheckBox.Checked;
            param.IgnoreTrun = ignoreTurnCheckBox.Checked;
            param.Favorit = favoritCheckBox.Checked;

            // Argument 0 is used here and in updatePositionTab. CopyPosition uses 1.
            param.Position = presenter.GetSfen(0);
        }

        /// <summary>
        /// 局面設定タブの更新
        /// </summary>
        private void updatePositionTab() {
            // Any existing "*" is removed first so repeated calls never stack markers.
            positonTabPage.Text = positonTabPage.Text.Replace("*", string.Empty);

            //局面が平手初期局面でない時
            if ((tabControl1.SelectedTab != positonTabPage) && !string.IsNullOrEmpty(presenter.GetSfen(0))) {
                // The marker depends only on the selected tab and on whether GetSfen(0) returns a
                // non-empty string.
                positonTabPage.Text = "*" + positonTabPage.Text;
            }
        }

        /// <summary>
        /// コピー
        /// </summary>
        private void CopyPosition() { 
            // This runs from Ctrl+C on the position tab and from the copy button.
            try {
                // The "sfen " prefix is added to the copied text. Passing true keeps the data on
                // the clipboard after the application exits. Clipboard exceptions are swallowed,
                // so a failed copy gives no message.
                Clipboard.SetDataObject("sfen " + presenter.GetSfen(1), true);
            } catch {
            }
        }

        /// <summary>
        /// ペースト
        /// </summary>
        private void PastePosition() {
            // Unicode text is preferred over ANSI text. If neither format is present, the text
            // stays empty and nothing happens.
            var iData = Clipboard.GetDataObject();
            var iKifu = string.Empty;
            if (iData.GetDataPresent(DataFormats.UnicodeText)) {
                iKifu = (string)iData.GetData(DataFormats.UnicodeText);
            } else if (iData.GetDataPresent(DataFormats.Text)) {
                iKifu = (string)iData.GetData(DataFormats.Text);
            }

            if (iKifu != string.Empty) {
                // The whole clipboard text is handed to the presenter unchanged, including any
                // "sfen " prefix that CopyPosition added.
                presenter.PastePosition(iKifu);
                // Paste sends NotationChanged to the board, while the other position buttons send
                // PositionChangedOnly.
                shogiBoardControl1.UpdateNotation(NotationEventId.NotationChanged);

                // A pasted normal position switches the search mode to Normal. Otherwise the
                // current mode is kept.
                if (presenter.IsNormalPositoin()) {
                    normalRadioButton.Checked = true;
                }
            }
        }

        /// <summary>
        /// 今年クリック
        /// </summary>
        /// <param name="sender">イベント発火元</param>
        /// <param name="e">イベント</param>
        private void yearButton_Click(object sender, EventArgs e) {
            // DateTime.Now is local time, so the year follows the machine's clock and time zone.
            var today = DateTime.Now;
            // The range is the calendar year of today's date, from January 1 to December 31.
            dateEdit1.StartDate = new DateTime(today.Year, 1, 1);
            dateEdit1.EndDate = new DateTime(today.Year, 12, 31);
        }

        /// <summary>
        /// 今年度クリック
        /// </summary>
        /// <param name="sender">イベント発火元</param>
        /// <param name="e">イベント</param>
        private void nendoButton_Click(object sender, EventArgs e) {
            var today = DateTime.Now;
            // The range runs from April 1 of the fiscal year containing today to March 31 of the
            // next calendar year. For example, fiscal year Y gives Y/4/1 through (Y+1)/3/31.
            var year = (today.Month < 4) ? today.Year - 1 : today.Year;
            dateEdit1.StartDate = new DateTime(year, 4, 1);
            //9999年だったら丸める
            if (year == 9999) {
                // Year 10000 is outside DateTime's range, so new DateTime(year + 1, 3, 31) would
                // throw there. MaxValue stands in as the end.
                dateEdit1.EndDate = DateTime.MaxValue;
            } else {
                dateEdit1.EndDate = new DateTime(year + 1, 3, 31);
            }
        }

        /// <summary>
        /// 今月クリック
        /// </summary>
        /// <param name="sender">イベント発火元</param>
        /// <param name="e">イベント</param>
        private void monthButton_Click(object sender, EventArgs e) {
            var today = DateTime.Now;
            dateEdit1.StartDate = new DateTime(today.Year, today.Month, 1);
            dateEdit1.EndDate = new DateTime(today.Year, today.Month, 1);
        }

        /// <summary>
        /// リセットクリック
        /// </summary>
        /// <param name="sender">イベント発火元</param>
        /// <param name="e">イベント</param>
        private void resetButton_Click(object sender, EventArgs e) {
            // Parameters are reset in the presenter and then copied back onto every control,
            // including the board.
            presenter.ResetParam();
            // setValues also reloads the board position and refreshes the tab marker, so this
            // button resets both tabs.
            this.setValues(presenter.SearchParam);
            shogiBoardControl1.UpdateNotation(NotationEventId.PositionChangedOnly);
        }

        /// <summary>
        /// 局面リセットクリック
        /// </summary>
        /// <param name="sender">イベント発火元</param>
        /// <param name="e">イベント</param>
        private void resetPositionButton_Click(object sender, EventArgs e) {
            // A cleared board is paired with OR search.
            presenter.ResetBaord();
            shogiBoardControl1.UpdateNotation(NotationEventId.PositionChangedOnly);
            // Both radio buttons sit in groupBox1, so checking one unchecks the other
            // automatically.
            orRadioButton.Checked = true;
        }

        /// <summary>
        /// 初期局面クリック
        /// </summary>
        /// <param name="sender">イベント発火元</param>
        /// <param name="e">イベント</param>
        private void inititalButton_Click(object sender, EventArgs e) {
            // The normal starting position is paired with normal search.
            presenter.InitialBoard();
            shogiBoardControl1.UpdateNotation(NotationEventId.PositionChangedOnly);
            normalRadioButton.Checked = true;
        }

        /// <summary>
        /// 貼り付けクリック
        /// </summary>
        /// <param name="sender">イベント発火元</param>
        /// <param name="e">イベント</param>
        private void pasteButton_Click(object sender, EventArgs e) {
            // Unlike Ctrl+V, this has no tab check, because the button itself sits on the position
            // tab.
            PastePosition();
        }

        /// <summary>
        /// コピーボタン
        /// </summary>
        /// <param name="sender">イベント発火元</param>
        /// <param name="e">イベント</param>
        private void copyButton_Click(object sender, EventArgs e) {
            // This shares CopyPosition with Ctrl+C, so the "sfen " prefix and the silent failure
            // apply here as well.
            CopyPosition();
        }

        /// <summary>
        /// 手番回転クリック
        /// </summary>
        /// <param name="sender">イベント発火元</param>
        /// <param name="e">イベント</param>
        private void turnButton_Click(object sender, EventArgs e) {
            // After the side to move changes, the board must be refreshed to show it.
            presenter.TurnOpp();
            shogiBoardControl1.UpdateNotation(NotationEventId.PositionChangedOnly);
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e) {
            // Refreshes the "*" marker, which is shown only while the position tab is not
            // selected.
            updatePositionTab();
        }

        private void loadButton_Click(object sender, EventArgs e) {
            // Cancelling the file dialog leaves the parameters and the screen untouched.
            if (openFileDialog1.ShowDialog() == DialogResult.OK) {
                try {
                    // Controls and the board are updated only if Load succeeds. Any exception
                    // becomes a warning and the screen is left as it was.
                    presenter.Load(openFileDialog1.FileName);
                    setValues(presenter.SearchParam);
                    shogiBoardControl1.UpdateNotation(NotationEventId.PositionChangedOnly);

                } catch (Exception ex) {
                    // The user sees the exception's own message under the shared error title, and
                    // the dialog stays open.
                    MyMessageBox.Show(this, ex.Message, Properties.Resources.error_Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }
        }

        private void saveButton_Click(object sender, EventArgs e) {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK) {
                // The screen is copied into SearchParam before saving, so the file matches what is
                // shown even if Save then fails.
                getValues(presenter.SearchParam);
                try {
                    presenter.Save(saveFileDialog1.FileName);
                } catch (Exception ex) {
                    // A failed save reports its error the same way a failed load does, and the
                    // dialog stays open.
                    MyMessageBox.Show(this, ex.Message, Properties.Resources.error_Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void tagTextBox_MouseDown(object sender, MouseEventArgs e) {
            // A right-click on a tag text box releases mouse capture on that box.
            if (e.Button == MouseButtons.Right) {
                ((Control)sender).Capture = false;
            }
        }

        private void blackComboBox_DropDown(object sender, EventArgs e) {
            // Player names are fetched once and cached, and both combos are filled together; both
            // share this handler. A null result leaves the cache null, so the next drop-down tries
            // again.
            if (players_ == null) {
                players_ = dataAccessPresenter.GetPlayers();

                if (players_ == null) {
                    return;
                }

                // The list is filled only once, so later drop-downs add no duplicate entries.
                // Names repeated in the data are still added once per record.
                foreach (var p in players_) {
                    blackComboBox.Items.Add(p.Name);
                    whiteComboBox.Items.Add(p.Name);
                }
            }

            return;
        }

        private void tagsContextMenuStrip_Opening(object sender, CancelEventArgs e) {
            // This cast assumes the handler is attached only to a ContextMenuStrip. The designer
            // wires it to tagsContextMenuStrip alone.
            var menu = (ContextMenuStrip)sender;

            // Remembers which tag box opened the menu so ItemClicked knows where to write the
            // chosen tag.
            tagTextBox = menu.SourceControl as TextBox;

            // Tags are fetched only on the first opening. The menu items and the shared
            // autocomplete list are filled at the same time.
            if (tags_ == null) {
                tags_ = dataAccessPresenter.GetTags();
                // With no tag data the menu is cancelled and the cache stays null, so a later
                // opening retries the fetch.
                if (tags_ == null) {
                    e.Cancel = true;
                    return;
                }
                // Items go onto tagsContextMenuStrip itself, the same strip that raised this
                // event.
                foreach (var t in tags_) {
                    tagsContextMenuStrip.Items.Add(t.Text);
                    tags_Collection.Add(t.Text);
                }

                // All four boxes share one autocomplete collection, so they show the same
                // suggestions.
                tagTextBox1.AutoCompleteCustomSource = tags_Collection;
                tagTextBox2.AutoCompleteCustomSource = tags_Collection;
                tagTextBox3.AutoCompleteCustomSource = tags_Collection;
                tagTextBox4.AutoCompleteCustomSource = tags_Collection;

                // With a non-null but empty list, Cancel is left as the event supplied it. Later
                // openings skip this whole block because tags_ is no longer null.
                if (tagsContextMenuStrip.Items.Count > 0) {
                    e.Cancel = false;
                }
            }

            return;
        }

        private void tagsContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            // Nothing happens if the menu was not opened from a text box.
            if ((tagTextBox != null) && (e.ClickedItem != null)) {
                // The chosen tag replaces the box's whole text rather than being appended to it.
                tagTextBox.Text = e.ClickedItem.Text;
            }
        }

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing) {
            // components holds tagsContextMenuStrip, which the designer created with this
            // container, so the menu is disposed here.
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.tabControl1 = new ShogiExplorer.Controls.MyTabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.whiteComboBox = new System.Windows.Forms.ComboBox();
            this.blackComboBox = new System.Windows.Forms.ComboBox();
            this.favoritCheckBox = new System.Windows.Forms.CheckBox();
            this.resultConditionComboBox = new System.Windows.Forms.ComboBox();
            this.resultComboBox = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tagConditionComboBox4 = new System.Windows.Forms.ComboBox();
            this.tagConditionComboBox3 = new System.Windows.Forms.ComboBox();
            this.tagConditionComboBox2 = new System.Windows.Forms.ComboBox();
            this.tagConditionComboBox1 = new System.Windows.Forms.ComboBox();
            this.tagTextBox4 = new System.Windows.Forms.TextBox();
            this.tagsContextMenuStrip = new ShogiExplorer.Controls.MyContextMenuStrip(this.components);
            this.tagTextBox3 = new System.Windows.Forms.TextBox();
            this.tagTextBox2 = new System.Windows.Forms.TextBox();
            this.opningComboBox = new System.Windows.Forms.ComboBox();
            this.tournamentComboBox = new System.Windows.Forms.ComboBox();
            this.handicapComboBox = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tagTextBox1 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.dateGroupBox = new ShogiExplorer.Controls.MyGroupBox();
            this.nendoButton = new ShogiExplorer.Controls.StyledButton();
            this.yearButton = new ShogiExplorer.Controls.StyledButton();
            this.monthButton = new ShogiExplorer.Controls.StyledButton();
            this.dateEdit1 = new ShogiExplorer.Controls.DateEdit();
            this.ignoreColorCheckBox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.positonTabPage = new System.Windows.Forms.TabPage();
            this.turnButton = new ShogiExplorer.Controls.StyledButton();
            this.copyButton = new ShogiExplorer.Controls.StyledButton();
            this.maxMovesNud = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.ignoreTurnCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.horizontalCheckBox = new System.Windows.Forms.CheckBox();
            this.verticalCheckBox = new System.Windows.Forms.CheckBox();
            this.resetPositionButton = new ShogiExplorer.Controls.StyledButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.orRadioButton = new System.Windows.Forms.RadioButton();
            this.normalRadioButton = new System.Windows.Forms.RadioButton();
            this.pasteButton = new ShogiExplorer.Controls.StyledButton();
            this.inititalButton = new ShogiExplorer.Controls.StyledButton();
            this.shogiBoardControl1 = new ShogiBoard.Controls.ShogiBoardControl();
            this.loadButton = new ShogiExplorer.Controls.StyledButton();
            this.resetButton = new ShogiExplorer.Controls.StyledButton();
            this.button1 = new ShogiExplorer.Controls.StyledButton();
            this.okButton = new ShogiExplorer.Controls.StyledButton();
            this.saveButton = new ShogiExplorer.Controls.StyledButton();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.dateGroupBox.GroupBox.SuspendLayout();
            this.dateGroupBox.SuspendLayout();
            this.positonTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.maxMovesNud)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.positonTabPage);
            this.tabControl1.ItemSize = new System.Drawing.Size(80, 24);
            this.tabControl1.Location = new System.Drawing.Point(4, 50);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(776, 523);
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl1.TabIndex = 3;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.whiteComboBox);
            this.tabPage1.Controls.Add(this.blackComboBox);
            this.tabPage1.Controls.Add(this.favoritCheckBox);
            this.tabPage1.Controls.Add(this.resultConditionComboBox);
            this.tabPage1.Controls.Add(this.resultComboBox);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.tagConditionComboBox4);
            this.tabPage1.Controls.Add(this.tagConditionComboBox3);
            this.tabPage1.Controls.Add(this.tagConditionComboBox2);
            this.tabPage1.Controls.Add(this.tagConditionComboBox1);
            this.tabPage1.Controls.Add(this.tagTextBox4);
            this.tabPage1.Controls.Add(this.tagTextBox3);
            this.tabPage1.Controls.Add(this.tagTextBox2);
            this.tabPage1.Controls.Add(this.opningComboBox);
            this.tabPage1.Controls.Add(this.tournamentComboBox);
            this.tabPage1.Controls.Add(this.handicapComboBox);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.tagTextBox1);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.dateGroupBox);
            this.tabPage1.Controls.Add(this.ignoreColorCheckBox);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Location = new System.Drawing.Point(4, 28);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(768, 491);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "対局データ";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // whiteComboBox
            // 
            this.whiteComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.whiteComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.whiteComboBox.FormattingEnabled = true;
            this.whiteComboBox.Location = new System.Drawing.Point(82, 58);
            this.whiteComboBox.Name = "whiteComboBox";
            this.whiteComboBox.Size = new System.Drawing.Size(211, 25);
            this.whiteComboBox.TabIndex = 30;
            this.whiteComboBox.DropDown += new System.EventHandler(this.blackComboBox_DropDown);
            // 
            // blackComboBox
            // 
            this.blackComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.blackComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.blackComboBox.FormattingEnabled = true;
            this.blackComboBox.Location = new System.Drawing.Point(82, 24);
            this.blackComboBox.Name = "blackComboBox";
            this.blackComboBox.Size = new System.Drawing.Size(211, 25);
            this.blackComboBox.TabIndex = 29;
            this.blackComboBox.DropDown += new System.EventHandler(this.blackComboBox_DropDown);
            // 
            // favoritCheckBox
            // 
            this.favoritCheckBox.AutoSize = true;
            this.favoritCheckBox.Location = new System.Drawing.Point(10, 454);
            this.favoritCheckBox.Name = "favoritCheckBox";
            this.favoritCheckBox.Size = new System.Drawing.Size(103, 22);
            this.favoritCheckBox.TabIndex = 28;
            this.favoritCheckBox.Text = "お気に入り";
            this.favoritCheckBox.UseVisualStyleBackColor = true;
            // 
            // resultConditionComboBox
            // 
            this.resultConditionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.resultConditionComboBox.FormattingEnabled = true;
            this.resultConditionComboBox.Items.AddRange(new object[] {
            "すべて",
            "先手勝ち",
            "後手勝ち",
            "その他",
            "先手対局者が勝ち",
            "後手対局者が勝ち",
            "先手対局者が負け",
            "後手対局者が負け"});
            this.resultConditionComboBox.Location = new System.Drawing.Point(467, 240);
            this.resultConditionComboBox.Name = "resultConditionComboBox";
            this.resultConditionComboBox.Size = new System.Drawing.Size(211, 25);
            this.resultConditionComboBox.TabIndex = 11;
            // 
            // resultComboBox
            // 
            this.resultComboBox.FormattingEnabled = true;
            this.resultComboBox.Items.AddRange(new object[] {
            "すべて",
            "投了",
            "時間切れ",
            "反則",
            "入玉宣言",
            "詰み",
            "持将棋",
            "千日手",
            "中断"});
            this.resultComboBox.Location = new System.Drawing.Point(467, 271);
            this.resultComboBox.Name = "resultComboBox";
            this.resultComboBox.Size = new System.Drawing.Size(211, 25);
            this.resultComboBox.TabIndex = 12;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(363, 243);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(44, 18);
            this.label7.TabIndex = 24;
            this.label7.Text = "結果";
            // 
            // tagConditionComboBox4
            // 
            this.tagConditionComboBox4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tagConditionComboBox4.FormattingEnabled = true;
            this.tagConditionComboBox4.Items.AddRange(new object[] {
            "すべて",
            "先手",
            "後手",
            "先手対局者",
            "後手対局者"});
            this.tagConditionComboBox4.Location = new System.Drawing.Point(313, 410);
            this.tagConditionComboBox4.Name = "tagConditionComboBox4";
            this.tagConditionComboBox4.Size = new System.Drawing.Size(121, 25);
            this.tagConditionComboBox4.TabIndex = 27;
            // 
            // tagConditionComboBox3
            // 
            this.tagConditionComboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tagConditionComboBox3.FormattingEnabled = true;
            this.tagConditionComboBox3.Items.AddRange(new object[] {
            "すべて",
            "先手",
            "後手",
            "先手対局者",
            "後手対局者"});
            this.tagConditionComboBox3.Location = new System.Drawing.Point(313, 379);
            this.tagConditionComboBox3.Name = "tagConditionComboBox3";
            this.tagConditionComboBox3.Size = new System.Drawing.Size(121, 25);
            this.tagConditionComboBox3.TabIndex = 25;
            // 
            // tagConditionComboBox2
            // 
            this.tagConditionComboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tagConditionComboBox2.FormattingEnabled = true;
            this.tagConditionComboBox2.Items.AddRange(new object[] {
            "すべて",
            "先手",
            "後手",
            "先手対局者",
            "後手対局者"});
            this.tagConditionComboBox2.Location = new System.Drawing.Point(313, 348);
            this.tagConditionComboBox2.Name = "tagConditionComboBox2";
            this.tagConditionComboBox2.Size = new System.Drawing.Size(121, 25);
            this.tagConditionComboBox2.TabIndex = 23;
            // 
            // tagConditionComboBox1
            // 
            this.tagConditionComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tagConditionComboBox1.FormattingEnabled = true;
            this.tagConditionComboBox1.Items.AddRange(new object[] {
            "すべて",
            "先手",
            "後手",
            "先手対局者",
            "後手対局者"});
            this.tagConditionComboBox1.Location = new System.Drawing.Point(313, 317);
            this.tagConditionComboBox1.Name = "tagConditionComboBox1";
            this.tagConditionComboBox1.Size = new System.Drawing.Size(121, 25);
            this.tagConditionComboBox1.TabIndex = 21;
            // 
            // tagTextBox4
            // 
            this.tagTextBox4.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tagTextBox4.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.tagTextBox4.ContextMenuStrip = this.tagsContextMenuStrip;
            this.tagTextBox4.Location = new System.Drawing.Point(82, 410);
            this.tagTextBox4.Name = "tagTextBox4";
            this.tagTextBox4.Size = new System.Drawing.Size(211, 25);
            this.tagTextBox4.TabIndex = 26;
            this.tagTextBox4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tagTextBox_MouseDown);
            // 
            // tagsContextMenuStrip
            // 
            this.tagsContextMenuStrip.Name = "contextMenuStrip1";
            this.tagsContextMenuStrip.Size = new System.Drawing.Size(61, 4);
            this.tagsContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.tagsContextMenuStrip_Opening);
            this.tagsContextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tagsContextMenuStrip_ItemClicked);
            // 
            // tagTextBox3
            // 
            this.tagTextBox3.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tagTextBox3.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.tagTextBox3.ContextMenuStrip = this.tagsContextMenuStrip;
            this.tagTextBox3.Location = new System.Drawing.Point(82, 379);
            this.tagTextBox3.Name = "tagTextBox3";
            this.tagTextBox3.Size = new System.Drawing.Size(211, 25);
            this.tagTextBox3.TabIndex = 24;
            this.tagTextBox3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tagTextBox_MouseDown);
            // 
            // tagTextBox2
            // 
            this.tagTextBox2.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tagTextBox2.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.tagTextBox2.ContextMenuStrip = this.tagsContextMenuStrip;
            this.tagTextBox2.Location = new System.Drawing.Point(82, 348);
            this.tagTextBox2.Name = "tagTextBox2";
            this.tagTextBox2.Size = new System.Drawing.Size(211, 25);
            this.tagTextBox2.TabIndex = 22;
            this.tagTextBox2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tagTextBox_MouseDown);
            // 
            // opningComboBox
            // 
            this.opningComboBox.FormattingEnabled = true;
            this.opningComboBox.Items.AddRange(new object[] {
            "All",
            "角換わり",
            "相掛かり",
            "横歩取り",
            "矢倉",
            "中飛車",
            "三間飛車",
            "四間飛車",
            "向飛車",
            "一手損角換わり",
            "対振り飛車",
            "舟囲い急戦",
            "対ゴキ中",
            "一間飛車",
            "袖飛車",
            "右四間飛車",
            "右玉",
            "筋違角",
            "陽動振飛車",
            "嬉野流",
            "かまいたち戦法",
            "４四歩パックマン",
            "ひねり飛車 ",
            "風車",
            "鬼殺し"});
            this.opningComboBox.Location = new System.Drawing.Point(82, 243);
            this.opningComboBox.Name = "opningComboBox";
            this.opningComboBox.Size = new System.Drawing.Size(211, 25);
            this.opningComboBox.TabIndex = 9;
            // 
            // tournamentComboBox
            // 
            this.tournamentComboBox.FormattingEnabled = true;
            this.tournamentComboBox.Items.AddRange(new object[] {
            "All",
            "名人戦",
            "順位戦"});
            this.tournamentComboBox.Location = new System.Drawing.Point(82, 194);
            this.tournamentComboBox.Name = "tournamentComboBox";
            this.tournamentComboBox.Size = new System.Drawing.Size(211, 25);
            this.tournamentComboBox.TabIndex = 8;
            // 
            // handicapComboBox
            // 
            this.handicapComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.handicapComboBox.FormattingEnabled = true;
            this.handicapComboBox.Items.AddRange(new object[] {
            "All",
            "平手",
            "香落ち",
            "右香落ち",
            "角落ち",
            "飛車落ち",
            "飛香落ち",
            "二枚落ち",
            "三枚落ち",
            "四枚落ち",
            "五枚落ち",
            "左五枚落ち",
            "六枚落ち",
            "八枚落ち",
            "十枚落ち",
            "その他"});
            this.handicapComboBox.Location = new System.Drawing.Point(467, 190);
            this.handicapComboBox.Name = "handicapComboBox";
            this.handicapComboBox.Size = new System.Drawing.Size(211, 25);
            this.handicapComboBox.TabIndex = 10;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(363, 193);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 18);
            this.label6.TabIndex = 13;
            this.label6.Text = "手合割";
            // 
            // tagTextBox1
            // 
            this.tagTextBox1.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tagTextBox1.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.tagTextBox1.ContextMenuStrip = this.tagsContextMenuStrip;
            this.tagTextBox1.Location = new System.Drawing.Point(82, 317);
            this.tagTextBox1.Name = "tagTextBox1";
            this.tagTextBox1.Size = new System.Drawing.Size(211, 25);
            this.tagTextBox1.TabIndex = 20;
            this.tagTextBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tagTextBox_MouseDown);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 317);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(34, 18);
            this.label5.TabIndex = 11;
            this.label5.Text = "タグ";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 243);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(44, 18);
            this.label4.TabIndex = 9;
            this.label4.Text = "戦型";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 197);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(44, 18);
            this.label3.TabIndex = 7;
            this.label3.Text = "棋戦";
            // 
            // dateGroupBox
            // 
            this.dateGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // dateGroupBox.GroupBox
            // 
            this.dateGroupBox.GroupBox.AutoSize = true;
            this.dateGroupBox.GroupBox.Controls.Add(this.nendoButton);
            this.dateGroupBox.GroupBox.Controls.Add(this.yearButton);
            this.dateGroupBox.GroupBox.Controls.Add(this.monthButton);
            this.dateGroupBox.GroupBox.Controls.Add(this.dateEdit1);
            this.dateGroupBox.GroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dateGroupBox.GroupBox.Enabled = false;
            this.dateGroupBox.GroupBox.Location = new System.Drawing.Point(0, 0);
            this.dateGroupBox.GroupBox.Margin = new System.Windows.Forms.Padding(364, 191, 364, 191);
            this.dateGroupBox.GroupBox.Name = "GroupBox";
            this.dateGroupBox.GroupBox.Padding = new System.Windows.Forms.Padding(364, 191, 364, 191);
            this.dateGroupBox.GroupBox.Size = new System.Drawing.Size(743, 62);
            this.dateGroupBox.GroupBox.TabIndex = 0;
            this.dateGroupBox.GroupBox.TabStop = false;
            this.dateGroupBox.Location = new System.Drawing.Point(9, 102);
            this.dateGroupBox.Margin = new System.Windows.Forms.Padding(4);
            this.dateGroupBox.Name = "dateGroupBox";
            this.dateGroupBox.Size = new System.Drawing.Size(743, 62);
            this.dateGroupBox.TabIndex = 7;
            this.dateGroupBox.Text = "日付";
            // 
            // nendoButton
            // 
            this.nendoButton.Location = new System.Drawing.Point(560, 16);
            this.nendoButton.Name = "nendoButton";
            this.nendoButton.Size = new System.Drawing.Size(75, 35);
            this.nendoButton.TabIndex = 3;
            this.nendoButton.Text = "今年度";
            this.nendoButton.UseVisualStyleBackColor = true;
            this.nendoButton.Click += new System.EventHandler(this.nendoButton_Click);
            // 
            // yearButton
            // 
            this.yearButton.Location = new System.Drawing.Point(470, 16);
            this.yearButton.Name = "yearButton";
            this.yearButton.Size = new System.Drawing.Size(75, 35);
            this.yearButton.TabIndex = 2;
            this.yearButton.Text = "今年";
            this.yearButton.UseVisualStyleBackColor = true;
            this.yearButton.Click += new System.EventHandler(this.yearButton_Click);
            // 
            // monthButton
            // 
            this.monthButton.Location = new System.Drawing.Point(652, 16);
            this.monthButton.Name = "monthButton";
            this.monthButton.Size = new System.Drawing.Size(75, 35);
            this.monthButton.TabIndex = 4;
            this.monthButton.Text = "今月";
            this.monthButton.UseVisualStyleBackColor = true;
            this.monthButton.Click += new System.EventHandler(this.monthButton_Click);
            // 
            // dateEdit1
            // 
            this.dateEdit1.EndDate = new System.DateTime(9999, 12, 1, 0, 0, 0, 0);
            this.dateEdit1.Location = new System.Drawing.Point(73, 16);
            this.dateEdit1.Margin = new System.Windows.Forms.Padding(4144, 1547, 4144, 1547);
            this.dateEdit1.Name = "dateEdit1";
            this.dateEdit1.Size = new System.Drawing.Size(405, 35);
            this.dateEdit1.StartDate = new System.DateTime(1600, 1, 1, 0, 0, 0, 0);
            this.dateEdit1.TabIndex = 0;
            // 
            // ignoreColorCheckBox
            // 
            this.ignoreColorCheckBox.AutoSize = true;
            this.ignoreColorCheckBox.Location = new System.Drawing.Point(412, 27);
            this.ignoreColorCheckBox.Name = "ignoreColorCheckBox";
            this.ignoreColorCheckBox.Size = new System.Drawing.Size(135, 22);
            this.ignoreColorCheckBox.TabIndex = 6;
            this.ignoreColorCheckBox.Text = "先手後手無視";
            this.ignoreColorCheckBox.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 18);
            this.label2.TabIndex = 1;
            this.label2.Text = "後手";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 18);
            this.label1.TabIndex = 0;
            this.label1.Text = "先手";
            // 
            // positonTabPage
            // 
            this.positonTabPage.BackColor = System.Drawing.Color.Transparent;
            this.positonTabPage.Controls.Add(this.turnButton);
            this.positonTabPage.Controls.Add(this.copyButton);
            this.positonTabPage.Controls.Add(this.maxMovesNud);
            this.positonTabPage.Controls.Add(this.label8);
            this.positonTabPage.Controls.Add(this.ignoreTurnCheckBox);
            this.positonTabPage.Controls.Add(this.groupBox2);
            this.positonTabPage.Controls.Add(this.resetPositionButton);
            this.positonTabPage.Controls.Add(this.groupBox1);
            this.positonTabPage.Controls.Add(this.pasteButton);
            this.positonTabPage.Controls.Add(this.inititalButton);
            this.positonTabPage.Controls.Add(this.shogiBoardControl1);
            this.positonTabPage.ForeColor = System.Drawing.Color.Black;
            this.positonTabPage.Location = new System.Drawing.Point(4, 28);
            this.positonTabPage.Name = "positonTabPage";
            this.positonTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.positonTabPage.Size = new System.Drawing.Size(768, 491);
            this.positonTabPage.TabIndex = 1;
            this.positonTabPage.Text = "局面";
            // 
            // turnButton
            // 
            this.turnButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.turnButton.Location = new System.Drawing.Point(547, 283);
            this.turnButton.Name = "turnButton";
            this.turnButton.Size = new System.Drawing.Size(134, 31);
            this.turnButton.TabIndex = 10;
            this.turnButton.Text = "手番変更";
            this.turnButton.UseVisualStyleBackColor = true;
            this.turnButton.Click += new System.EventHandler(this.turnButton_Click);
            // 
            // copyButton
            // 
            this.copyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.copyButton.Location = new System.Drawing.Point(547, 438);
            this.copyButton.Name = "copyButton";
            this.copyButton.Size = new System.Drawing.Size(134, 31);
            this.copyButton.TabIndex = 14;
            this.copyButton.Text = "局面コピー";
            this.copyButton.UseVisualStyleBackColor = true;
            this.copyButton.Click += new System.EventHandler(this.copyButton_Click);
            // 
            // maxMovesNud
            // 
            this.maxMovesNud.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.maxMovesNud.Location = new System.Drawing.Point(642, 223);
            this.maxMovesNud.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.maxMovesNud.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.maxMovesNud.Name = "maxMovesNud";
            this.maxMovesNud.Size = new System.Drawing.Size(104, 25);
            this.maxMovesNud.TabIndex = 9;
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(543, 225);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(80, 18);
            this.label8.TabIndex = 8;
            this.label8.Text = "最大手数";
            // 
            // ignoreTurnCheckBox
            // 
            this.ignoreTurnCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ignoreTurnCheckBox.AutoSize = true;
            this.ignoreTurnCheckBox.Location = new System.Drawing.Point(547, 188);
            this.ignoreTurnCheckBox.Name = "ignoreTurnCheckBox";
            this.ignoreTurnCheckBox.Size = new System.Drawing.Size(113, 22);
            this.ignoreTurnCheckBox.TabIndex = 7;
            this.ignoreTurnCheckBox.Text = "手番を無視";
            this.ignoreTurnCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.horizontalCheckBox);
            this.groupBox2.Controls.Add(this.verticalCheckBox);
            this.groupBox2.Location = new System.Drawing.Point(546, 97);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(200, 85);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "反転";
            // 
            // horizontalCheckBox
            // 
            this.horizontalCheckBox.AutoSize = true;
            this.horizontalCheckBox.Location = new System.Drawing.Point(15, 52);
            this.horizontalCheckBox.Name = "horizontalCheckBox";
            this.horizontalCheckBox.Size = new System.Drawing.Size(99, 22);
            this.horizontalCheckBox.TabIndex = 1;
            this.horizontalCheckBox.Text = "左右反転";
            this.horizontalCheckBox.UseVisualStyleBackColor = true;
            // 
            // verticalCheckBox
            // 
            this.verticalCheckBox.AutoSize = true;
            this.verticalCheckBox.Location = new System.Drawing.Point(15, 24);
            this.verticalCheckBox.Name = "verticalCheckBox";
            this.verticalCheckBox.Size = new System.Drawing.Size(99, 22);
            this.verticalCheckBox.TabIndex = 0;
            this.verticalCheckBox.Text = "上下反転";
            this.verticalCheckBox.UseVisualStyleBackColor = true;
            // 
            // resetPositionButton
            // 
            this.resetPositionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.resetPositionButton.Location = new System.Drawing.Point(546, 318);
            this.resetPositionButton.Name = "resetPositionButton";
            this.resetPositionButton.Size = new System.Drawing.Size(134, 31);
            this.resetPositionButton.TabIndex = 11;
            this.resetPositionButton.Text = "局面リセット";
            this.resetPositionButton.UseVisualStyleBackColor = true;
            this.resetPositionButton.Click += new System.EventHandler(this.resetPositionButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.orRadioButton);
            this.groupBox1.Controls.Add(this.normalRadioButton);
            this.groupBox1.Location = new System.Drawing.Point(546, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 84);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            // 
            // orRadioButton
            // 
            this.orRadioButton.AutoSize = true;
            this.orRadioButton.Location = new System.Drawing.Point(16, 52);
            this.orRadioButton.Name = "orRadioButton";
            this.orRadioButton.Size = new System.Drawing.Size(86, 22);
            this.orRadioButton.TabIndex = 1;
            this.orRadioButton.TabStop = true;
            this.orRadioButton.Text = "OR検索";
            this.orRadioButton.UseVisualStyleBackColor = true;
            // 
            // normalRadioButton
            // 
            this.normalRadioButton.AutoSize = true;
            this.normalRadioButton.Location = new System.Drawing.Point(16, 24);
            this.normalRadioButton.Name = "normalRadioButton";
            this.normalRadioButton.Size = new System.Drawing.Size(98, 22);
            this.normalRadioButton.TabIndex = 0;
            this.normalRadioButton.TabStop = true;
            this.normalRadioButton.Text = "通常検索";
            this.normalRadioButton.UseVisualStyleBackColor = true;
            // 
            // pasteButton
            // 
            this.pasteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pasteButton.Location = new System.Drawing.Point(547, 401);
            this.pasteButton.Name = "pasteButton";
            this.pasteButton.Size = new System.Drawing.Size(134, 31);
            this.pasteButton.TabIndex = 13;
            this.pasteButton.Text = "局面貼り付け";
            this.pasteButton.UseVisualStyleBackColor = true;
            this.pasteButton.Click += new System.EventHandler(this.pasteButton_Click);
            // 
            // inititalButton
            // 
            this.inititalButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.inititalButton.Location = new System.Drawing.Point(546, 355);
            this.inititalButton.Name = "inititalButton";
            this.inititalButton.Size = new System.Drawing.Size(134, 31);
            this.inititalButton.TabIndex = 12;
            this.inititalButton.Text = "平手初期局面";
            this.inititalButton.UseVisualStyleBackColor = true;
            this.inititalButton.Click += new System.EventHandler(this.inititalButton_Click);
            // 
            // shogiBoardControl1
            // 
            this.shogiBoardControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.shogiBoardControl1.ArrowAdapter = null;
            this.shogiBoardControl1.BackColor = System.Drawing.SystemColors.Control;
            this.shogiBoardControl1.BoardMode = ShogiBoard.Controls.ShogiBoardMode.EDIT;
            this.shogiBoardControl1.Location = new System.Drawing.Point(9, 7);
            this.shogiBoardControl1.Margin = new System.Windows.Forms.Padding(4);
            this.shogiBoardControl1.Name = "shogiBoardControl1";
            this.shogiBoardControl1.Size = new System.Drawing.Size(526, 442);
            this.shogiBoardControl1.TabIndex = 0;
            this.shogiBoardControl1.VSync = false;
            // 
            // loadButton
            // 
            this.loadButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.loadButton.Location = new System.Drawing.Point(126, 579);
            this.loadButton.Name = "loadButton";
            this.loadButton.Size = new System.Drawing.Size(89, 32);
            this.loadButton.TabIndex = 31;
            this.loadButton.Text = "読み込み";
            this.loadButton.UseVisualStyleBackColor = true;
            this.loadButton.Click += new System.EventHandler(this.loadButton_Click);
            // 
            // resetButton
            // 
            this.resetButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.resetButton.Location = new System.Drawing.Point(17, 579);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(75, 32);
            this.resetButton.TabIndex = 30;
            this.resetButton.Text = "リセット";
            this.resetButton.UseVisualStyleBackColor = true;
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(681, 579);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(79, 32);
            this.button1.TabIndex = 2;
            this.button1.Text = "閉じる";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(554, 579);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 32);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "検索";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.saveButton.Location = new System.Drawing.Point(239, 579);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(89, 32);
            this.saveButton.TabIndex = 32;
            this.saveButton.Text = "保存";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "設定ファイル(*.xml)|*.xml|すべてのファイル(*.*)|*.*";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "設定ファイル(*.xml)|*.xml|すべてのファイル(*.*)|*.*";
            // 
            // SearchDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 626);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.loadButton);
            this.Controls.Add(this.resetButton);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.tabControl1);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "SearchDialog";
            this.Text = "検索";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SearchDialog_FormClosed);
            this.Load += new System.EventHandler(this.SearchDialog_Load);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Controls.SetChildIndex(this.okButton, 0);
            this.Controls.SetChildIndex(this.button1, 0);
            this.Controls.SetChildIndex(this.resetButton, 0);
            this.Controls.SetChildIndex(this.loadButton, 0);
            this.Controls.SetChildIndex(this.saveButton, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.dateGroupBox.GroupBox.ResumeLayout(false);
            this.dateGroupBox.ResumeLayout(false);
            this.dateGroupBox.PerformLayout();
            this.positonTabPage.ResumeLayout(false);
            this.positonTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.maxMovesNud)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// This is the container that the context menu strip registers with, and Dispose releases
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Tab order matters here: tabPage1 is index 0 and positonTabPage is index 1, and
        /// ProcessDialogKey tests for index 1.
        /// </summary>
        private ShogiExplorer.Controls.MyTabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.CheckBox ignoreColorCheckBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Its Text gains or loses a leading "*" in updatePositionTab, so code must not rely on
        /// this title staying fixed.
        /// </summary>
        private System.Windows.Forms.TabPage positonTabPage;
        private ShogiExplorer.Controls.MyGroupBox dateGroupBox;
        /// <summary>
        /// This is a DropDownList whose item 0 is "All". Each index minus one gives HandicapId.
        /// </summary>
        private System.Windows.Forms.ComboBox handicapComboBox;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// All four tag boxes share tagsContextMenuStrip and one autocomplete collection, which is
        /// filled on the menu's first opening.
        /// </summary>
        private System.Windows.Forms.TextBox tagTextBox1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox ignoreTurnCheckBox;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox horizontalCheckBox;
        private System.Windows.Forms.CheckBox verticalCheckBox;
        private ShogiExplorer.Controls.StyledButton resetPositionButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton orRadioButton;
        /// <summary>
        /// getValues reads only this button to choose between Normal and Or search.
        /// </summary>
        private System.Windows.Forms.RadioButton normalRadioButton;
        private ShogiExplorer.Controls.StyledButton pasteButton;
        private ShogiExplorer.Controls.StyledButton inititalButton;
        /// <summary>
        /// The board is set to EDIT mode in the designer. setValues replaces its Notation with the
        /// presenter's Notation on each load or reset.
        /// </summary>
        private ShogiBoard.Controls.ShogiBoardControl shogiBoardControl1;
        private ShogiExplorer.Controls.StyledButton loadButton;
        private ShogiExplorer.Controls.StyledButton resetButton;
        /// <summary>
        /// This button's DialogResult is Cancel, and FormClosed still copies the screen into
        /// SearchParam when it closes the dialog.
        /// </summary>
        private ShogiExplorer.Controls.StyledButton button1;
        /// <summary>
        /// This is the search button. Its DialogResult is OK, which closes the dialog and leads to
        /// getValues in FormClosed.
        /// </summary>
        private ShogiExplorer.Controls.StyledButton okButton;
        private ShogiExplorer.Controls.StyledButton saveButton;
        /// <summary>
        /// The designer defaults of 1600/1/1 to 9999/12/1 apply only until setValues overwrites
        /// them on Load.
        /// </summary>
        private ShogiExplorer.Controls.DateEdit dateEdit1;
        private ShogiExplorer.Controls.StyledButton nendoButton;
        private ShogiExplorer.Controls.StyledButton yearButton;
        private ShogiExplorer.Controls.StyledButton monthButton;
        private System.Windows.Forms.TextBox tagTextBox2;
        private System.Windows.Forms.ComboBox opningComboBox;
        private System.Windows.Forms.ComboBox tournamentComboBox;
        private System.Windows.Forms.TextBox tagTextBox4;
        private System.Windows.Forms.TextBox tagTextBox3;
        /// <summary>
        /// Each of the four condition combos lists five items, whose order must match TagCondition
        /// because the index is cast directly.
        /// </summary>
        private System.Windows.Forms.ComboBox tagConditionComboBox1;
        private System.Windows.Forms.ComboBox tagConditionComboBox4;
        private System.Windows.Forms.ComboBox tagConditionComboBox3;
        private System.Windows.Forms.ComboBox tagConditionComboBox2;
        /// <summary>
        /// This is a DropDownList of eight items, cast directly to and from ResultCondition.
        /// </summary>
        private System.Windows.Forms.ComboBox resultConditionComboBox;
        /// <summary>
        /// This combo is editable: item 0 means no filter, and typed text is kept as the result
        /// filter.
        /// </summary>
        private System.Windows.Forms.ComboBox resultComboBox;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// Its range is fixed by the designer, with an upper bound of 999, and setValues must pass
        /// a value inside that range.
        /// </summary>
        private System.Windows.Forms.NumericUpDown maxMovesNud;
        private System.Windows.Forms.Label label8;
        private ShogiExplorer.Controls.StyledButton copyButton;
        private ShogiExplorer.Controls.StyledButton turnButton;
        private System.Windows.Forms.CheckBox favoritCheckBox;
        /// <summary>
        /// Both file dialogs use the same filter, offering XML settings files first and then all
        /// files.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        /// <summary>
        /// Both player combos start empty and are filled together on the first drop-down that gets
        /// a non-null list.
        /// </summary>
        private System.Windows.Forms.ComboBox blackComboBox;
        private System.Windows.Forms.ComboBox whiteComboBox;
        /// <summary>
        /// Its items are added only at runtime, on the first successful opening.
        /// </summary>
        private ShogiExplorer.Controls.MyContextMenuStrip tagsContextMenuStrip;
    }
}
