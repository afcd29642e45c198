/*
 * Exercises the main window with a real MainForm, reaching its private presenter, controls and
 * handlers by reflection through Get and Invoke. The constructor copies the sample games into a
 * games folder in the scratch directory, so tests may add, delete or sort files there. xUnit
 * builds a new instance per test, so each test gets its own copy and its own form, which Dispose
 * closes. OpenGames points the presenter at that folder; Wait pumps the message loop until reading
 * reaches 100 and the test's own condition holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ShogiExplorer.Controls;
using ShogiExplorer.Domain;
using ShogiExplorer.Domain.FileMng;
using ShogiExplorer.Presenters;
using ShogiExplorer.Setting;
using ShogiLib;
using Xunit;

namespace ShogiExplorer.Tests
{
    /// <summary>
    /// The main window's jobs through MainPresenter as MainForm joins it (MainForm shown under Xvfb).
    /// tests/data/data holds game1.kif (2 moves), game2.ki2 and game3.csa.
    /// </summary>
    public class MainTests : ScratchTest
    {
        private readonly string games;
        private readonly MainForm form;
        private readonly MainPresenter presenter;

        public MainTests()
        {
            games = Path.Combine(dir, "games");
            Directory.CreateDirectory(games);
            foreach (string file in Directory.GetFiles(Data))
            {
                // Copies, not the shared Data folder, are what tests change or delete.
                File.Copy(file, Path.Combine(games, Path.GetFileName(file)));
            }
            form = new MainForm();
            form.Show();
            // Read after Show, from the form's private field.
            presenter = Get<MainPresenter>("presenter");
        }

        public override void Dispose()
        {
            // The form is closed and disposed before the base class's own Dispose runs.
            form.Close();
            form.Dispose();
            base.Dispose();
        }

        [Fact]
        public void ExternalProgramGetsAPathWithASpaceAsOneArgument()
        {
            // The folder name holds a space, which is the point of the test.
            var game = Path.Combine(dir, "my games", "game1.kif");
            Directory.CreateDirectory(Path.GetDirectoryName(game));
            File.Copy(Path.Combine(Data, "game1.kif"), game);
            var program = Path.Combine(dir, "viewer");
            var received = Path.Combine(dir, "received.txt");
            // The script writes its argument count and first argument to a .part file and renames
            // it, so received.txt appears only once it is complete.
            File.WriteAllText(program, "#!/bin/sh\nprintf '%s\\n' \"$#\" \"$1\" > " + received + ".part && mv " + received + ".part " + received + "\n");
            // Waits for chmod, so the script is executable before the presenter starts it.
            System.Diagnostics.Process.Start("chmod", "+x " + program).WaitForExit();
            Settings.AppSettings.ExternalGUIPath = program;
            // With no extra argument setting, the game path is the only thing passed.
            Settings.AppSettings.ExternalGUIArgument = string.Empty;

            presenter.ExceExteranlGUI(game);

            ctx.RunUntil(() => File.Exists(received));
            // "1" shows the path arrived as a single argument despite the space.
            Assert.Equal(new[] { "1", game }, File.ReadAllLines(received));
        }

        [Fact]
        public void SelectingAFolderListsItsGames()
        {
            OpenGames();
            var list = Get<KifuListView>("kifuListView");
            Assert.Equal(3, list.Adapter.Count);
            Assert.Equal(new[] { "山田太郎", "佐藤一郎", "田中次郎" }, presenter.FileMange.KifuList.Select(k => k.BlackName));
            // The status label ends with the game count.
            Assert.EndsWith(" 3", Get<ToolStripStatusLabel>("statusLabel").Text);
        }

        [Fact]
        public void NextMovesThePreview()
        {
            OpenGames();
            presenter.LoadNotation(0);
            // game1 is index 0; one Next puts the preview at move 1.
            presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.Next));
            Assert.Equal(1, presenter.Notation.MoveCurrent.Number);
            // an arrow key on the board steps too, and stays the board's so the next press reaches it
            var key = new PreviewKeyDownEventArgs(Keys.Right);
            // The private handler is called with a null sender; it sets IsInputKey and steps the
            // notation to move 2.
            Invoke("ShoigBoard_PreviewKeyDown", null, key);
            Assert.True(key.IsInputKey);
            Assert.Equal(2, presenter.Notation.MoveCurrent.Number);
            // the First button of the control panel goes back to the start
            Invoke("controlPanel1_ControlEvent", null, new ShogiBoard.Controls.ControlPanelEventArgs((int)ShogiBoard.Controls.ControlPanelCommand.First));
            Assert.Equal(0, presenter.Notation.MoveCurrent.Number);
        }

        [Fact]
        public void CopyCommandsGiveThePreviewedGame()
        {
            OpenGames();
            presenter.LoadNotation(0);
            presenter.NotationEdit(new NotationEditEventArgs(NotationEventId.Next));
            Assert.Contains("７六歩(77)", presenter.KifCopy());
            Assert.Contains("▲７六歩", presenter.Ki2Copy());
            Assert.Contains("7g7f 3c3d", presenter.UsiCopy());
            Assert.Contains("後手の持駒", presenter.BodCopy());
            // After 7g7f it is White's turn at move 2.
            Assert.Contains("lnsgkgsnl/1r5b1/ppppppppp/9/9/2P6/PP1PPPPPP/1B5R1/LNSGKGSNL w - 2", presenter.SfenCopy());
        }

        [Fact]
        public void AddedFavouriteShowsInTheFavouritesNode()
        {
            OpenGames();
            Invoke("cmdFavoriteAdd");
            // With null, IsFavorite is asked about the presenter's current folder.
            Assert.True(presenter.IsFavorite(null));
            // The favourites node is the folder view's first root node.
            TreeNode favourites = Get<FolderViewControl>("folderViewControl").Nodes[0];
            Assert.Contains("games", favourites.Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void RefreshReadsTheFolderAgain()
        {
            OpenGames();
            File.Copy(Path.Combine(games, "game1.kif"), Path.Combine(games, "game4.kif"));
            new DatabaseNew().Excecute(new DatabaseNewParam(Path.Combine(games, "new.kdb"), true, false, false, ""));
            Invoke("cmdRefresh");
            // Four games: game4 is counted, new.kdb is not a game, but the file view lists it.
            Wait(() => presenter.FileMange.KifuList.Count == 4);
            Assert.Contains("new.kdb", Get<FileViewControl>("fileViewControl").Items.Cast<ListViewItem>().Select(i => i.Text));
        }

        [Fact]
        public void RemovedGamesLeaveTheSortedList()
        {
            // Set before OpenGames so the folder is listed already sorted by Black's name.
            Settings.AppSettings.KifuSort = KifuSort.BlackName;
            OpenGames();
            var fm = (FileManage)presenter.FileMange;
            // That name sorts first, so index 0 is game2.
            Assert.Equal("佐藤一郎", fm.KifuList[0].BlackName);
            fm.DatabaseRemove(new List<IKifuData> { fm.KifuList[0] });
            Wait(() => fm.KifuList.Count == 2);
            Assert.Equal(new[] { "山田太郎", "田中次郎" }, fm.KifuList.Select(k => k.BlackName));
            // DatabaseRemove deletes the file from disk as well as from the list; only the copy in
            // games is affected.
            Assert.False(File.Exists(Path.Combine(games, "game2.ki2")));
        }

        private void OpenGames()
        {
            presenter.SetAddress(games);
            Wait(() => presenter.FileMange.KifuList.Count == 3);
        }

        private void Wait(Func<bool> done)
        {
            var end = DateTime.Now.AddSeconds(30);
            // The loop ends only when reading has reached 100 and the caller's condition holds;
            // past 30 seconds the assert fails the test.
            while (presenter.FileMange.Progress != 100 || !done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
            }
            // One more pass handles messages queued by the last update before the caller asserts
            // on controls.
            Application.DoEvents();
        }

        private T Get<T>(string field)
        {
            // GetField returns null for an unknown name, so a renamed field makes this throw.
            return (T)typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private void Invoke(string method, params object[] args)
        {
            // args is empty for the parameterless command handlers and holds the sender and event
            // args for the event handlers.
            typeof(MainForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }
    }
}
