/*
 * Checks ListPresenter and ListForm on .kdb files built in the scratch directory with DatabaseNew.
 * One test adds, removes and exports games, pumping ctx until the view's Ended count rises.
 * Another writes a description through MainPresenter and reads it back through the presenter and
 * straight from the file with NotationDB. The F5 test changes the database through a second
 * NotationDB handle and sends key input into the form by reflection, showing that a held key
 * refreshes once until key-up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ShogiExplorer.Data.Database;
using ShogiExplorer.Domain;
using ShogiExplorer.Presenters;
using ShogiLib;
using Xunit;

namespace ShogiExplorer.Tests
{
    /// <summary>
    /// The list window's jobs on a .kdb, through ListPresenter as ListForm joins it.
    /// </summary>
    public class ListTests : ScratchTest
    {
        [Fact]
        public void DatabaseCreatedGamesAddedRemovedAndExported()
        {
            // Within this class, only this test installs ctx; the jobs it waits on go through
            // ctx.RunUntil.
            SynchronizationContext.SetSynchronizationContext(ctx);
            var kdb = Path.Combine(dir, "list.kdb");
            new DatabaseNew().Excecute(new DatabaseNewParam(kdb, true, true, false, "first"));
            // creating over an existing file is refused
            Assert.Equal(ErrorNo.ErrorFileFound, Assert.Throws<ErrorException>(() => new DatabaseNew().Excecute(new DatabaseNewParam(kdb, true, true, false, ""))).ErrorNo);

            var view = new TestView();
            var presenter = new ListPresenter(view);
            presenter.Initialize();
            presenter.Open(kdb);
            // A freshly created database holds no games.
            Assert.Equal(0, presenter.Count);

            // Paths are sorted so games go in as game1, game2, game3, and KifuData keeps that
            // order.
            presenter.DatabaseAdd(Directory.GetFiles(Data).OrderBy(f => f).ToList());
            ctx.RunUntil(() => view.Ended == 1);
            Assert.Equal(new[] { "山田太郎", "佐藤一郎", "田中次郎" }, presenter.KifuData.Select(k => k.BlackName));
            Assert.Equal(new[] { "鈴木花子", "山田太郎", "佐藤一郎" }, presenter.KifuData.Select(k => k.WhiteName));

            // Removes the middle game (game2); the wait is for Ended 2 because the add was job 1.
            presenter.KifuRemoves(new List<IKifuData> { presenter.KifuData[1] });
            ctx.RunUntil(() => view.Ended == 2);
            Assert.Equal(new[] { "山田太郎", "田中次郎" }, presenter.KifuData.Select(k => k.BlackName));

            // After the removal, index 1 is game3.
            var game = presenter.KifuData[1];
            var dest = Path.Combine(dir, "out.csa");
            presenter.KifuExports(dest, game);
            var read = new SNotation();
            KifuLoader.Load(read, dest);
            // The exported CSA read back gives the same USI record and header name, so the export
            // lost neither moves nor players.
            Assert.Equal(game.UsiNotation, Sfen.NotationToString(read));
            Assert.Equal("田中次郎", read.BlackName);
            presenter.Destory();
        }

        [Fact]
        public void DescriptionIsSavedInTheKdbOnly()
        {
            var kdb = Path.Combine(dir, "desc.kdb");
            new DatabaseNew().Excecute(new DatabaseNewParam(kdb, true, false, false, "first"));
            // the description as the file view's properties dialog saves it
            var presenter = new MainPresenter(null);
            // The presenter is built with no view; UpdateDescription and GetFileProperty work on
            // the path alone.
            presenter.UpdateDescription(kdb, "説明です");
            Assert.Equal("説明です", presenter.GetFileProperty(kdb).Description);
            using (var db = new NotationDB())
            {
                // A separate handle opened on the file shows the description is in the .kdb
                // itself.
                db.Open(kdb);
                Assert.Equal("説明です", db.Description);
            }
            // OK in the properties of a folder has nothing to save
            presenter.UpdateDescription(dir, "x");
        }

        [Fact]
        public void F5RefreshesOnceWhileHeld()
        {
            var kdb = Path.Combine(dir, "f5.kdb");
            // The first using fills the database and disposes the handle before ListForm opens the
            // file.
            new DatabaseNew().Excecute(new DatabaseNewParam(kdb, true, false, false, ""));
            using (var db = new NotationDB())
            {
                db.Open(kdb);
                foreach (var file in Directory.GetFiles(Data))
                {
                    db.Add(file);
                }
            }
            using (var form = new ListForm(kdb))
            using (var db = new NotationDB())
            {
                // The form's private presenter is read by reflection to see its Count.
                var presenter = (ListPresenter)typeof(ListForm).GetField("presenter", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                db.Open(kdb);
                // SelectAll fills db.Data so a row can be removed from this second handle.
                db.SelectAll();
                Assert.Equal(3, presenter.Count);

                // another window removes a game: F5 shows it, a held F5 (a second key-down before the key-up) does not refresh again
                db.Remove(db.Data[0]);
                // One game is removed outside the form; the first F5 refreshes, 3 becomes 2.
                PressF5(form);
                Assert.Equal(2, presenter.Count);
                db.Remove(db.Data[0]);
                // No key-up has been sent yet, so this is a held F5 and Count stays at 2 although
                // the file now holds 1.
                PressF5(form);
                Assert.Equal(2, presenter.Count);
                // OnKeyUp is protected on Control, so it is invoked by reflection to release the
                // key.
                typeof(Control).GetMethod("OnKeyUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { new KeyEventArgs(Keys.F5) });
                PressF5(form);
                Assert.Equal(1, presenter.Count);
            }
        }

        /// <summary>
        /// A key-down of F5 as Mono gives it (bit 30 of lParam is set on every key-down).
        /// </summary>
        private static void PressF5(Form form)
        {
            // 0x100 is the Win32 key-down message; the lParam is 0x40000000 (bit 30) plus a repeat
            // count of 1.
            var msg = Message.Create(form.Handle, 0x100, (IntPtr)Keys.F5, (IntPtr)0x40000001);
            // ProcessCmdKey is called directly, so the key reaches the form's command-key path
            // without the message loop.
            typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { msg, Keys.F5 });
        }
    }
}
