/*
 * Drives FileManage and the folder, .zip and .kdb stores against copies of three sample games,
 * each test inside a scratch folder of its own. Background work posts its results to a
 * PumpContext, which is installed as the current SynchronizationContext before any FileManage or
 * store is created. Each test then calls RunUntil on a progress value or a callback count until
 * the work it started has finished. ScratchTest points XDG_CONFIG_HOME at the scratch folder and
 * resets Settings on both setup and teardown. TestView implements IMainForm for presenters and
 * counts finished lists and jobs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using ShogiExplorer.Data.Database;
using ShogiExplorer.Domain;
using ShogiExplorer.Domain.FileMng;
using ShogiExplorer.Presenters;
using ShogiExplorer.Setting;
using ShogiLib;
using Xunit;

namespace ShogiExplorer.Tests
{
    /// <summary>
    /// The stores (folder, .zip, .kdb) through FileManage, favourites in the settings, and text encoding detection.
    /// tests/data/data holds game1.kif (Shift_JIS), game2.ki2 (UTF-8) and game3.csa.
    /// </summary>
    public class DataTests : ScratchTest
    {
        [Fact]
        public void FolderListsItsGamesWithPlayersAndTags()
        {
            var fm = OpenFolder(CopyGames("folder"));
            fm.KifuBaseOpen();
            fm.KifuBaseSelectAll();
            // KifuBaseOpen and KifuBaseSelectAll finish in the background. RunUntil runs their
            // posted callbacks until Progress reaches 100, and fails after 30 seconds.
            ctx.RunUntil(() => fm.Progress == 100);

            // the default sort (None) keeps the files' order
            Assert.Equal(new[] { "山田太郎", "佐藤一郎", "田中次郎" }, fm.KifuList.Select(k => k.BlackName));
            Assert.Equal(new[] { "鈴木花子", "山田太郎", "佐藤一郎" }, fm.KifuList.Select(k => k.WhiteName));
            Assert.Equal(new[] { "テスト棋戦", "練習対局", "CSA棋戦" }, fm.KifuList.Select(k => k.Tournament));
            Assert.Equal("矢倉", fm.KifuList[0].Opening);

            // a second window on the folder already read gets its games, sorted its own way
            var second = DatabaseMng.NewInstance(fm.CurrentNode);
            second.SetSortParam(new KifuBaseSortParam(KifuBaseSortType.Date, KifuBaseSortOrder.Descending));
            second.Open(fm.CurrentNode);
            second.SelectAll();
            // The assertion follows SelectAll with no pumping, so for a folder that has already
            // been read, Data is filled at once.
            Assert.Equal(new[] { "田中次郎", "佐藤一郎", "山田太郎" }, second.Data.Select(k => k.BlackName));
            // Only the second instance is closed; fm stays open for the add below.
            second.Close();

            // while games are being added to the folder, a remove is refused
            var more = Path.Combine(dir, "more.kif");
            File.Copy(Path.Combine(Data, "game1.kif"), more);
            int added = 0;
            // Only callbacks that report 100 are counted, so added counts finished batches, not
            // progress steps.
            fm.AddCallback += (s, e) => added += e.Progress == 100 ? 1 : 0;
            fm.DatabaseAdd(new[] { more });
            // Nothing has been pumped since DatabaseAdd, so the add is still running when the
            // remove is tried.
            Assert.Equal(ErrorNo.Processing, Assert.Throws<ErrorException>(() => fm.DatabaseRemove(fm.KifuList.ToList())).ErrorNo);
            ctx.RunUntil(() => added == 1);
            // Three sample games plus more.kif make four.
            Assert.Equal(4, fm.KifuList.Count);
            // Destory ends this FileManage.
            fm.Destory();
        }

        [Fact]
        public void FolderReadFromItsCacheNumbersNewGamesAfterTheCachedOnes()
        {
            var folder = Path.Combine(dir, "cached");
            Directory.CreateDirectory(folder);
            for (int i = 0; i < 100; i++)
            {
                File.Copy(Path.Combine(Data, "game3.csa"), Path.Combine(folder, i.ToString("000") + ".csa"));
            }
            // FolderBase is created directly here, without StartFileManage, so the context has to
            // be installed first.
            SynchronizationContext.SetSynchronizationContext(ctx);
            var first = new FolderBase(new FolderAccess());
            first.Open(folder);
            first.SelectAll();
            ctx.RunUntil(() => first.Acquired);
            first.Close();

            var cached = new FolderBase(new FolderAccess());
            cached.Open(folder);
            cached.Add(Path.Combine(Data, "game1.kif"));
            // The added game must get a No different from all 100 read ones: 100 + 1 distinct
            // values means no number was reused.
            Assert.Equal(101, cached.Data.Select(k => k.No).Distinct().Count());
            cached.Close();
        }

        [Fact]
        public void DatabaseAddsSearchesSortsMarksRemovesAndExports()
        {
            var games = CopyGames("games");
            var kdb = Path.Combine(dir, "test.kdb");
            var fm = OpenFolder(dir);
            fm.DatabaseNew(new DatabaseNewParam(kdb, true, false, false, "test"));
            fm.LoadSubFoler(fm.CurrentNode);
            // The new file is looked up with Fine only after LoadSubFoler has reread the current
            // node. SetCurrentFile returns true when the file is selected.
            Assert.True(fm.SetCurrentFile(fm.CurrentNode.Files.Fine(kdb)));
            fm.KifuBaseOpen();
            fm.KifuBaseSelectAll();
            // Each counter rises only on a callback reporting 100, so each RunUntil waits for the
            // next finished operation. For example, selected is 1 after the first search and 2
            // after the favourite search.
            int added = 0, selected = 0, removed = 0;
            fm.AddCallback += (s, e) => added += e.Progress == 100 ? 1 : 0;
            fm.UpdateKifuList += (s, e) => selected += e.Progress == 100 ? 1 : 0;
            fm.RemoveCallback += (s, e) => removed += e.Progress == 100 ? 1 : 0;

            fm.DatabaseAdd(Directory.GetFiles(games));
            ctx.RunUntil(() => added == 1);
            Assert.Equal(3, fm.KifuList.Count);

            // the given SQL compares the player's id with a double-quoted value
            fm.KifuBaseSearch(new SearchParam { BlackName = "山田太郎" });
            ctx.RunUntil(() => selected == 1);
            // Only game1 has 山田太郎 as Black.
            Assert.Equal("鈴木花子", Assert.Single(fm.KifuList).WhiteName);

            // KifuBaseSort takes its key and order from Settings.AppSettings, so these are set
            // before it runs. Its result is asserted without pumping.
            Settings.AppSettings.KifuSort = KifuSort.BlackName;
            Settings.AppSettings.KifuSortOrder = KifuSort.Descending;
            fm.KifuBaseSort();
            Assert.Equal(new[] { "田中次郎", "山田太郎", "佐藤一郎" }, fm.KifuList.Select(k => k.BlackName));

            // This marks the first game in the descending list, 田中次郎's, so the favourite search
            // below finds only that one.
            fm.Mark(fm.KifuList[0], true);
            fm.KifuBaseSearch(new SearchParam { Favorit = true });
            ctx.RunUntil(() => selected == 2);
            var marked = Assert.Single(fm.KifuList);
            Assert.True(marked.Mark);

            fm.DatabaseRemove(new List<IKifuData> { marked });
            ctx.RunUntil(() => removed == 1);
            fm.KifuBaseSelectAll();
            // SelectAll is not pumped here either. The remaining two keep the descending
            // black-name order from the settings.
            Assert.Equal(new[] { "山田太郎", "佐藤一郎" }, fm.KifuList.Select(k => k.BlackName));

            // the original file kept in the database is what export writes back
            var dest = Path.Combine(dir, "out.kif");
            // KifuList[0] is 山田太郎's game, which came from game1.kif, so the exported bytes must
            // equal the sample file.
            fm.DatabaseExport(dest, fm.KifuList[0]);
            Assert.Equal(File.ReadAllBytes(Path.Combine(Data, "game1.kif")), File.ReadAllBytes(dest));

            // the same game added again after its file lost a line is kept as the file now is
            var edited = Path.Combine(games, "game1.kif");
            // Code page 932 is Shift_JIS. Reading and writing with it keeps every byte of the file
            // the same except for the dropped lines.
            var sjis = System.Text.Encoding.GetEncoding(932);
            File.WriteAllLines(edited, File.ReadAllLines(edited, sjis).Where(l => !l.StartsWith("まで")), sjis);
            fm.DatabaseAdd(new[] { edited });
            ctx.RunUntil(() => added == 2);
            fm.DatabaseExport(dest, fm.KifuList.Single(k => k.BlackName == "山田太郎"));
            // Single shows the game is held once, not twice, and the export now matches the edited
            // file rather than the first copy.
            Assert.Equal(File.ReadAllBytes(edited), File.ReadAllBytes(dest));
            fm.Destory();
        }

        [Fact]
        public void ZipListsItsGames()
        {
            var zip = Path.Combine(dir, "games.zip");
            // The archive holds the three files from Data.
            ZipFile.CreateFromDirectory(Data, zip);
            var fm = OpenFolder(dir);
            var item = fm.CurrentNode.Files.Fine(zip);
            // The listed .zip already reports three games before it is opened.
            Assert.Equal(3, item.Count);

            Assert.True(fm.SetCurrentFile(item));
            fm.KifuBaseOpen();
            fm.KifuBaseSelectAll();
            ctx.RunUntil(() => fm.Progress == 100);
            // The archive's entry order is not asserted; the names are sorted ordinally before
            // they are compared.
            Assert.Equal(new[] { "佐藤一郎", "山田太郎", "田中次郎" }, fm.KifuList.Select(k => k.BlackName).OrderBy(n => n, StringComparer.Ordinal));
            // the properties of the listed .zip, which the store holds open, count all its games, a search on or not
            Assert.Equal(3, fm.GetFileProperty(item).NumberOfFile);
            fm.KifuBaseSearch(new SearchParam { BlackName = "山田太郎" });
            ctx.RunUntil(() => fm.Progress == 100);
            Assert.Single(fm.KifuList);
            Assert.Equal(3, fm.GetFileProperty(item).NumberOfFile);
            fm.Destory();
        }

        [Fact]
        public void FavouritesAddedMovedAndRemovedPersistInTheSettings()
        {
            var folders = new[] { "a", "b", "c" }.Select(CopyGames).ToArray();
            var fm = StartFileManage();
            foreach (var folder in folders)
            {
                // Each folder is made current and added in turn, so the last one, c, is current
                // when IsFavorite is checked.
                fm.SetAddress(folder);
                Assert.True(new FavoriteAdd(fm).Execute());
            }
            Assert.True(fm.IsFavorite(fm.CurrentNode));

            // to the end, then remove the one now first
            Assert.True(new FavoriteMove(fm).Execute(fm.FavoriteItem.SubFolders[0], 3));
            Assert.True(new FavoriteDelete(fm).Execute(fm.FavoriteItem.SubFolders[0]));
            var expected = new[] { folders[2], folders[0] };
            Assert.Equal(expected, fm.FavoriteItem.SubFolders.Select(f => f.Path));

            // Save, then Reset, then Load, so the favourites asserted below are the ones read
            // back.
            Settings.Save();
            Settings.Reset();
            Settings.Load();
            Assert.Equal(expected, Settings.AppSettings.Favorite);
            // A FavoriteItem built from the loaded paths keeps the same order.
            Assert.Equal(expected, new FavoriteItem(Settings.AppSettings.Favorite).SubFolders.Select(f => f.Path));
        }

        [Fact]
        public void ShiftJisAndUtf8FilesAreBothRead()
        {
            // Both files go through the same call with no encoding given. Each must come back with
            // its own player name and its 棋戦 header.
            var sjis = new SNotation();
            KifuLoader.Load(sjis, Path.Combine(Data, "game1.kif"));
            var utf8 = new SNotation();
            KifuLoader.Load(utf8, Path.Combine(Data, "game2.ki2"));
            Assert.Equal("山田太郎", sjis.BlackName);
            Assert.Equal("テスト棋戦", sjis.GetInfo("棋戦"));
            Assert.Equal("佐藤一郎", utf8.BlackName);
            Assert.Equal("練習対局", utf8.GetInfo("棋戦"));
        }

        /// <summary>
        /// Copies only the top-level files of Data into dir/name and returns that folder, so
        /// Select(CopyGames) yields the three folder paths.
        /// </summary>
        private string CopyGames(string name)
        {
            var folder = Path.Combine(dir, name);
            Directory.CreateDirectory(folder);
            foreach (var file in Directory.GetFiles(Data))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }
            return folder;
        }

        private FileManage OpenFolder(string folder)
        {
            var fm = StartFileManage();
            fm.SetAddress(folder);
            return fm;
        }

        /// <summary>
        /// As the program starts it: the home folder is opened and read.
        /// </summary>
        private FileManage StartFileManage()
        {
            // the stores post their results to the context they were created on (set here, in the test itself)
            SynchronizationContext.SetSynchronizationContext(ctx);
            // Initialize reads the home folder in the background, so the caller waits for Progress
            // 100 before using fm.
            var fm = new FileManage();
            fm.Initialize();
            ctx.RunUntil(() => fm.Progress == 100);
            return fm;
        }
    }

    /// <summary>
    /// A test in a scratch folder of its own, which also holds settings.xml and search.xml instead of the user's folder.
    /// </summary>
    public abstract class ScratchTest : IDisposable
    {
        protected static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "data");
        /// <summary>
        /// The GUID in format N (32 hex digits, no hyphens) gives each test instance its own
        /// folder.
        /// </summary>
        protected readonly string dir = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));
        protected readonly PumpContext ctx = new PumpContext();
        private readonly SynchronizationContext oldContext = SynchronizationContext.Current;
        /// <summary>
        /// Both values are captured at construction so that Dispose can restore them. If the
        /// variable was unset, oldConfig is null, and restoring null removes it.
        /// </summary>
        private readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        protected ScratchTest()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            // The reset follows the switch of XDG_CONFIG_HOME, so no settings from an earlier test
            // carry over.
            Settings.Reset();
        }

        public virtual void Dispose()
        {
            SynchronizationContext.SetSynchronizationContext(oldContext);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            Settings.Reset();
            // The folder is deleted recursively, and only after the settings have been reset.
            Directory.Delete(dir, true);
        }
    }

    /// <summary>
    /// Runs the posted callbacks on the test thread while it waits, as the UI thread would.
    /// </summary>
    public class PumpContext : SynchronizationContext
    {
        /// <summary>
        /// BlockingCollection uses a ConcurrentQueue by default, so callbacks posted from worker
        /// threads run in the order they were posted.
        /// </summary>
        private readonly BlockingCollection<Tuple<SendOrPostCallback, object>> queue = new BlockingCollection<Tuple<SendOrPostCallback, object>>();

        /// <summary>
        /// Only Post is overridden; Send keeps the base behaviour and runs the callback at once on
        /// the calling thread.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            queue.Add(Tuple.Create(d, state));
        }

        public void RunUntil(Func<bool> done)
        {
            var end = DateTime.Now.AddSeconds(30);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Tuple<SendOrPostCallback, object> work;
                // TryTake waits at most 50 ms, so done() is rechecked at least that often even
                // when nothing is posted.
                if (queue.TryTake(out work, 50))
                {
                    // Callbacks run one per loop pass on the test thread, and done() is checked
                    // again after each.
                    work.Item1(work.Item2);
                }
            }
        }
    }

    /// <summary>
    /// The window a presenter reports to: it counts the finished lists and background jobs, and fails on an error.
    /// </summary>
    internal class TestView : IMainForm
    {
        /// <summary>
        /// Selected counts lists that reached 100, and Ended counts finished background jobs.
        /// </summary>
        public int Ended, Selected;
        public void UpdateKifuList(int progress) { Selected += progress == 100 ? 1 : 0; }
        public void NotifyChangeData() { }
        public void NotifyUpdateNotation(NotationEventId id) { }
        public void NotifyPlayStateChanged() { }
        /// <summary>
        /// NotifyError throws, so an error reported by the presenter fails the test.
        /// </summary>
        public void NotifyError(object sender, ErrorMessageEventArgs e) { throw new Exception(e.Message); }
        public void NotifyProcessingStart(MainFormProcessingType type) { }
        public void NotifyProcessing(int progress, int numerator, int total) { }
        public void NotifyProcessingEnd(MainFormProcessingType type, int processedCount, int total) { Ended++; }
        public void NotifyChangeCurrent() { }
        public void NotifyChangeCurrentFile() { }
        public void UpdateFileInfo() { }
    }
}
