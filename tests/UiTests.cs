/*
 * Drives the list view, theming and dialogs through real WinForms controls shown on screen.
 * ShowList builds a list on a form, binds the adapter and fills it with numbered games. Click
 * raises a row's mouse-click handler directly. Each test then checks what the list, its rows or a
 * dialog report. Modal dialogs are closed from inside their own message loop, by a timer or a
 * Shown handler, so that ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ShogiExplorer.Controls;
using ShogiExplorer.Data.Database;
using ShogiExplorer.Dialogs;
using ShogiExplorer.Domain;
using Xunit;

namespace ShogiExplorer.Tests
{
    /// <summary>
    /// The user-interface layer through the first commit's list, rows and styling (run under Xvfb).
    /// </summary>
    public class UiTests
    {
        /// <summary>
        /// The adapter is attached before SetData, so the list sees the data change and builds its
        /// rows. Game i gets the file "game{i}.kif" and the player names "先手{i}" and "後手{i}", which
        /// later asserts match against.
        /// </summary>
        private static KifuListView ShowList(Form form, KifuListViewAdapter adapter, int rows)
        {
            var list = new KifuListView { Dock = DockStyle.Fill };
            form.Controls.Add(list);
            list.Adapter = adapter;
            adapter.SetData(Enumerable.Range(0, rows).Select(i => (IKifuData)new KifuData(i, "game" + i + ".kif") { BlackName = "先手" + i, WhiteName = "後手" + i }).ToList());
            form.Show();
            return list;
        }

        private static void Click(Control row)
        {
            // OnMouseClick is protected, so reflection is used to reach it. This sends a left
            // click at the row's centre through the same handler a real click uses, without
            // needing a pointer on the display.
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(row, new object[] { new MouseEventArgs(MouseButtons.Left, 1, row.Width / 2, row.Height / 2, 0) });
        }

        [Fact]
        public void ClickedRowIsReportedThroughSelectedIndices()
        {
            using (var form = new BaseForm { Width = 600, Height = 400 })
            {
                var adapter = new KifuListViewAdapter();
                var list = ShowList(form, adapter, 4);
                // The rows are ordered by their Top position, so rows[2] is the third row shown on
                // screen, whatever order the controls collection holds them in.
                var rows = list.Controls.OfType<KifuInfoControl>().OrderBy(r => r.Top).ToList();
                // -2 cannot be a real row index, so the event can be seen to have fired with the
                // right index.
                int changed = -2;
                list.ItemSelectionChanged += (s, e) => changed = e.ItemIndex;

                Click(rows[2]);

                Assert.Equal(new[] { 2 }, list.SelectedIndices.ToArray());
                Assert.Equal(2, changed);
                Assert.True(rows[2].Selected);
                Assert.Equal("先手2", adapter.GetItems(list.SelectedIndices).Single().BlackName);

                // A click on another row moves the selection and the old row is drawn unselected.
                Click(rows[0]);
                Assert.Equal(new[] { 0 }, list.SelectedIndices.ToArray());
                Assert.False(rows[2].Selected);
            }
        }

        [Fact]
        public void NewDataStartsAtTheTopWithTheFocusOnARowLeft()
        {
            using (var form = new BaseForm { Width = 600, Height = 400 })
            {
                var adapter = new KifuListViewAdapter();
                var list = ShowList(form, adapter, 50);
                var bar = list.Controls.OfType<VScrollBar>().Single();
                // The bar is moved away from 0 first, so a reset by the next SetData can be seen.
                bar.Value = 10;
                adapter.SetData(Enumerable.Range(0, 40).Select(i => (IKifuData)new KifuData(i, "new" + i + ".kif")).ToList());
                Assert.Equal(0, bar.Value);

                // Fewer rows than are shown, with the focus on a row that goes away.
                var rows = list.Controls.OfType<KifuInfoControl>().OrderBy(r => r.Top).ToList();
                // Focus only returns true when the row can take focus, which needs the form to be
                // shown.
                Assert.True(rows.Last().Focus());
                adapter.SetData(Enumerable.Range(0, 2).Select(i => (IKifuData)new KifuData(i, "new" + i + ".kif")).ToList());
                // Two games need two row controls, so the other rows must be removed from the
                // list.
                Assert.Equal(2, list.Controls.OfType<KifuInfoControl>().Count());
                Assert.True(list.Controls.OfType<KifuInfoControl>().OrderBy(r => r.Top).First().Focused);
            }
        }

        [Fact]
        public void DarkStyleAndThemeReachTheListAndItsRows()
        {
            // A GUID in the name keeps parallel or repeated runs from sharing the file.
            string file = Path.Combine(Path.GetTempPath(), "ui-theme-" + Guid.NewGuid() + ".xml");
            // The background is a hex colour and the foreground is a name from the light colour
            // table, so the test covers both ways of writing a colour.
            File.WriteAllText(file, "<Theme><ListView><BackColor>#102030</BackColor><ForeColor>LightShade0</ForeColor></ListView></Theme>");
            try
            {
                using (var form = new BaseForm { Width = 600, Height = 400 })
                using (var themeComp = new ThemeComponent())
                {
                    var list = ShowList(form, new KifuListViewAdapter(), 2);
                    // The form's light background is stored before any style change, so the return
                    // to Light can be compared against it.
                    var lightBack = form.BackColor;

                    form.UpdateStyle(MyStyle.Dark, themeComp);
                    Assert.Equal(ThemeColor.Dark.BackColor, list.BackColor);
                    Assert.Equal(ThemeColor.Dark.BackColor, form.BackColor);
                    Assert.All(list.Controls.OfType<KifuInfoControl>(), r => Assert.Equal(ThemeColor.Dark.ControlForeColor, r.ForeColor));

                    // A theme file overrides the style's colours, also with a colour named from the light table.
                    // A row selected meanwhile goes back to the rows' colour once it is no longer selected.
                    var rows = list.Controls.OfType<KifuInfoControl>().OrderBy(r => r.Top).ToList();
                    // Row 0 is selected before the theme changes. Clicking row 1 afterwards
                    // unselects it, and it must then take the new list colour rather than an old
                    // one.
                    Click(rows[0]);
                    themeComp.ThemeXML = file;
                    form.UpdateStyle();
                    Click(rows[1]);
                    Assert.False(rows[0].Selected);
                    Assert.Equal(list.BackColor, rows[0].BackColor);
                    // ToArgb compares only the colour value. Color equality would also compare the
                    // name and known-colour state, which can differ for a colour parsed from the
                    // file.
                    Assert.Equal(System.Drawing.Color.FromArgb(0x10, 0x20, 0x30).ToArgb(), list.BackColor.ToArgb());
                    Assert.Equal(ThemeColor.LightShade0, list.ForeColor);

                    // Back to Light without a theme gives the form its first colours again.
                    themeComp.ThemeXML = string.Empty;
                    // Setting Style, not calling UpdateStyle, is expected to reapply the colours
                    // by itself.
                    form.Style = MyStyle.Light;
                    Assert.Equal(lightBack, form.BackColor);
                    Assert.Equal(ThemeColor.Light.BackColor, list.BackColor);
                }
            }
            finally
            {
                // The temporary file is deleted even when an assertion fails.
                File.Delete(file);
            }
        }

        [Fact]
        public void MessageBoxOpensWithTheOwnersStyleAndReturnsTheButton()
        {
            using (var owner = new BaseForm())
            using (var timer = new Timer { Interval = 100 })
            {
                owner.Show();
                owner.Style = MyStyle.Dark;
                MyMessageBox shown = null;
                // MyMessageBox.Show blocks in a modal loop on this thread. The timer's ticks run
                // inside that loop, so the handler finds the open box and cancels it.
                timer.Tick += (s, e) =>
                {
                    shown = Application.OpenForms.OfType<MyMessageBox>().FirstOrDefault();
                    if (shown != null)
                    {
                        // The timer is stopped first so it does not tick again after the box has
                        // closed.
                        timer.Stop();
                        ((Button)shown.CancelButton).PerformClick();
                    }
                };
                timer.Start();
                Assert.Equal(DialogResult.Cancel, MyMessageBox.Show(owner, "本文", "確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Question));
                // The box is captured in the handler so its style can be checked after Show
                // returns.
                Assert.Equal(MyStyle.Dark, shown.Style);
                Assert.Equal(ThemeColor.Dark.BackColor, shown.BackColor);
            }
            using (var box = new MyMessageBox("本文", "確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
            {
                // The OK button is renamed before the box is shown. The caption must survive
                // showing, and the button must still return OK.
                box.OkButtonText = "除外";
                box.Shown += (s, e) => ((Button)box.AcceptButton).PerformClick();
                Assert.Equal(DialogResult.OK, box.ShowDialog());
                Assert.Equal("除外", ((Button)box.AcceptButton).Text);
            }
        }

        [Fact]
        public void ProcessingDialogClosesWithOkOnlyAtTheEnd()
        {
            // The end may come before the dialog is shown; it still closes with OK.
            using (var dlg = new ProcessingDialog())
            {
                // ProcessEnd is called before ShowDialog, when no dialog is visible yet. The
                // dialog is still expected to close by itself with OK.
                dlg.Init();
                dlg.ProcessEnd();
                Assert.Equal(DialogResult.OK, dlg.ShowDialog());
            }
            using (var dlg = new ProcessingDialog())
            {
                dlg.Init();
                // Without ProcessEnd, closing through the cancel button must give Cancel.
                dlg.Shown += (s, e) => ((Button)dlg.CancelButton).PerformClick();
                Assert.Equal(DialogResult.Cancel, dlg.ShowDialog());
            }
        }
    }
}
