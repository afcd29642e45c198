/*
 * Runs the search, statistics and option features through the presenters and dialogs, using the
 * three sample games under Data. The constructor installs ctx as the synchronization context, so
 * work the presenters post to it runs while a test waits in ctx.RunUntil. Searches run with the
 * same two conditions on a folder through MainPresenter and on a .kdb built from the same files
 * through ListPresenter. Dialog tests close or accept the dialog from its Shown event and then
 * check the settings it left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ShogiExplorer.Controls;
using ShogiExplorer.Dialogs;
using ShogiExplorer.Domain;
using ShogiExplorer.Presenters;
using ShogiExplorer.Properties;
using ShogiExplorer.Setting;
using Xunit;

namespace ShogiExplorer.Tests
{
    /// <summary>
    /// Search, statistics and options, through the presenters as the dialogs join them.
    /// tests/data/data: game1 山田太郎-鈴木花子 (後手勝ち, ７六歩 ３四歩), game2 佐藤一郎-山田太郎 (先手勝ち, ２六歩 …),
    /// game3 田中次郎-佐藤一郎 (先手勝ち, ７六歩 ３四歩 ２六歩).
    /// </summary>
    public class DialogTests : ScratchTest
    {
        /// <summary>
        /// xUnit builds a new instance per test, so every test starts with ctx installed on its
        /// thread.
        /// </summary>
        public DialogTests()
        {
            SynchronizationContext.SetSynchronizationContext(ctx);
        }

        [Fact]
        public void SearchFindsAPlayerAndAPositionInAFolderAndADatabase()
        {
            // the position after ７六歩 ３四歩, as the dialog takes it: pasted, then read back from its board
            var dialog = new SearchDialogPresenter(null);
            dialog.Initialize();
            dialog.PastePosition("sfen lnsgkgsnl/1r5b1/pppppp1pp/6p2/9/2P6/PP1PPPPPP/1B5R1/LNSGKGSNL b - 3");
            // GetSfen(0) reads the position back from the dialog's board, so the search uses the
            // SFEN as the dialog produces it rather than the pasted text.
            var position = new SearchParam { Position = dialog.GetSfen(0), PositionSearchCond = PositionSearchCondition.Normal };
            // IgnoreColor lets the name match on either side: game1 matches with that player as
            // Black and game2 with that player as White.
            var player = new SearchParam { BlackName = "山田太郎", IgnoreColor = true };

            var main = new MainPresenter(new TestView());
            main.Initialize();
            main.SetAddress(Data);
            // Waits until the folder is fully read and all three games are listed.
            ctx.RunUntil(() => main.FileMange.Progress == 100 && main.FileMange.KifuList.Count == 3);
            Assert.Contains("鈴木花子", main.GetPlayers().Select(p => p.Name));
            main.Search(player);
            // Names are sorted ordinally before comparing, so only the set of hits is asserted,
            // not their order.
            ctx.RunUntil(() => !main.IsProcessing());
            Assert.Equal(new[] { "佐藤一郎", "山田太郎" }, main.FileMange.KifuList.Select(k => k.BlackName).OrderBy(n => n, StringComparer.Ordinal));
            main.Search(position);
            ctx.RunUntil(() => !main.IsProcessing());
            // game1 and game3 both open ７六歩 ３四歩 and game2 opens ２六歩, so game2 drops out. Each hit
            // carries Number 2, the move at which the position is reached.
            Assert.Equal(new[] { "山田太郎", "田中次郎" }, main.FileMange.KifuList.Select(k => k.BlackName).OrderBy(n => n, StringComparer.Ordinal));
            Assert.All(main.FileMange.KifuList, k => Assert.Equal(2, k.Number));
            // the window's cancel button brings the whole list back
            main.Refresh();
            ctx.RunUntil(() => !main.IsProcessing() && main.FileMange.KifuList.Count == 3);
            // The folder presenter is finished before the .kdb half starts.
            main.Destory();

            var kdb = Path.Combine(dir, "search.kdb");
            new DatabaseNew().Excecute(new DatabaseNewParam(kdb, true, true, false, ""));
            var view = new TestView();
            var list = new ListPresenter(view);
            list.Initialize();
            list.Open(kdb);
            list.DatabaseAdd(Directory.GetFiles(Data));
            // TestView.Ended counts finished jobs; the add is the first.
            ctx.RunUntil(() => view.Ended == 1);
            // a .kdb reports its progress only to the window
            list.Search(player);
            // TestView.Selected counts finished searches, so the second search waits for 2.
            // Results for a .kdb come in list.KifuData, not in FileMange.
            ctx.RunUntil(() => view.Selected == 1);
            Assert.Equal(new[] { "佐藤一郎", "山田太郎" }, list.KifuData.Select(k => k.BlackName).OrderBy(n => n, StringComparer.Ordinal));
            list.Search(position);
            ctx.RunUntil(() => view.Selected == 2);
            Assert.Equal(new[] { "山田太郎", "田中次郎" }, list.KifuData.Select(k => k.BlackName).OrderBy(n => n, StringComparer.Ordinal));
            Assert.All(list.KifuData, k => Assert.Equal(2, k.Number));
            list.Destory();
        }

        [Fact]
        public void LoadingAFileThatIsNoSavedSearchKeepsTheConditions()
        {
            var dialog = new SearchDialogPresenter(null);
            dialog.Initialize();
            var before = dialog.SearchParam;
            // The loader throws InvalidDataException with the resource text for a read error.
            Assert.Equal(Resources.errorFileRead_Text, Assert.Throws<InvalidDataException>(() => dialog.Load(Path.Combine(Data, "game1.kif"))).Message);
            // Assert.Same requires the very same object, so a failed load must not replace
            // SearchParam at all.
            Assert.Same(before, dialog.SearchParam);
        }

        [Fact]
        public void SearchDialogClosedWithHandicapAllKeepsItsConditionsInSearchXml()
        {
            using (var dlg = new SearchDialog(null))
            {
                dlg.Shown += (s, e) => dlg.Close();
                // Closing from Shown makes ShowDialog return with no input, so only the dialog's
                // own closing path stores the conditions.
                dlg.ShowDialog();
                // handicap "All" (-1) has no text; the next dialog starts from what this one left
                Assert.Equal(-1, dlg.SearchParam.HandicapId);
                Assert.Equal(string.Empty, dlg.SearchParam.Handicap);
            }
            // LoadDefault reads back what the closed dialog stored: -1, not a handicap with text.
            Assert.Equal(-1, SearchParam.LoadDefault().HandicapId);
            Assert.True(File.Exists(Path.Combine(dir, "ShogiExplorer", "search.xml")));
        }

        [Fact]
        public void StatisticsCountAPlayersWinsAndLosses()
        {
            var main = new MainPresenter(new TestView());
            main.Initialize();
            main.SetAddress(Data);
            ctx.RunUntil(() => main.FileMange.Progress == 100 && main.FileMange.KifuList.Count == 3);

            // what the statistics window aggregates from the list it is given
            var stats = new Stats();
            // Stats is fed the folder's list directly, as the statistics window receives it.
            stats.Add(main.FileMange.KifuList);
            var yamada = stats.Players["山田太郎"];
            var sato = stats.Players["佐藤一郎"];
            // Traced: that player loses game1 as Black (後手勝ち) and game2 as White (先手勝ち), giving 2
            // games, 0 wins and 2 losses. The other player wins game2 as Black and loses game3 as
            // White, giving 2, 1 and 1.
            Assert.Equal(new[] { 2, 0, 2 }, new[] { yamada.Games, yamada.Win, yamada.Loss });
            Assert.Equal(new[] { 2, 1, 1 }, new[] { sato.Games, sato.Win, sato.Loss });
            // 1 win in 2 games is written with three decimals.
            Assert.Equal("0.500", sato.WinRateStr);
            main.Destory();
        }

        [Fact]
        public void OptionChangedInTheDialogIsWrittenToTheSettings()
        {
            // Nullable, so the assert can tell an event never raised (null) from one that was.
            MyStyle? style = null;
            using (var dlg = new OptionDialog())
            {
                dlg.OptionStyleChanged += (s, e) => style = e.Style;
                dlg.Shown += (s, e) =>
                {
                    // Single throws unless there is exactly one VStackPanel and, below, exactly
                    // one IntControl among the rows.
                    var rows = dlg.Controls.OfType<VStackPanel>().Single().Controls.OfType<OptionControlBase>().ToList();
                    rows.OfType<ComboControl>().Single(r => r.Option.Title == Resources.style_Text).SelectedIndex = 1;
                    rows.OfType<IntControl>().Single().Controls.OfType<NumericUpDown>().Single().Value = 1500;
                    // The accept button closes the dialog with OK, and the style event fires
                    // before ShowDialog returns.
                    dlg.AcceptButton.PerformClick();
                };
                Assert.Equal(DialogResult.OK, dlg.ShowDialog());
            }
            Assert.Equal(MyStyle.Dark, style);
            // Index 1 of the style combo ends up as the Dark theme in the stored settings.
            Assert.Equal(ThemeStyle.Dark, Settings.AppSettings.Style);
            Assert.Equal(1500, Settings.AppSettings.PlayInterval);
        }
    }
}
