/*
 * Keeps a single process-wide registry of open kifu databases, keyed either by a shell folder item
 * or by a file path, with a usage count per entry. The static NewInstance and Find calls go
 * through one static DatabaseMng. Add returns a new CacheDB wrapper around a shared FolderBase,
 * and creates and registers that base only the first time. Delete lowers the count and closes and
 * unregisters the base once the count reaches zero. Paths ending in ".kdb" get a fresh NotationDB
 * that is never registered.
 */
using ShogiExplorer.Data.Database;
using System.Collections.Generic;
using System.IO;

namespace ShogiExplorer.Domain
{
	/// <summary>
	///     棋譜DBの管理を行うクラス
	/// </summary>
	public class DatabaseMng : IDatabaseManager
	{
		/// <summary>
		///     インスタンスを作成する
		/// </summary>
		/// <param name="fileSystemitem">ディレクトリ系のファイルシステムアイテム</param>
		/// <returns>棋譜DB</returns>
		public IKifuBase Add(IFileSystemItem fileSystemitem)
		{
			IKifuBase ret;
			// DatabaseList compares items by reference, so a different IFileSystemItem object for
			// the same folder creates a second entry.
			DatabaseItem item = this.databaseList.Find(fileSystemitem);

			// 登録されていれば
			if (item != null)
			{
				// 登録されているインスタンスを使う
				ret = new CacheDB(this, item.Kifubase);
				// Each caller gets its own CacheDB, but all of them share one underlying base. For
				// example, opening the same folder twice leaves Count at 2.
				item.Count++;
			}
			else
			{
				// 新しくインスタンスを作る
				FolderBase kifubase = new FolderBase(new ShellFolderAccess(fileSystemitem));
				// シェルで開いたディレクトリを追加する
				item = new DatabaseItem(fileSystemitem, kifubase);
				this.databaseList.Add(item);
				ret = new CacheDB(this, kifubase);
			}

			return ret;
		}

		/// <summary>
		///     インスタンスを作成する
		/// </summary>
		/// <param name="filename">ファイル名</param>
		/// <returns>棋譜DB</returns>
		public IKifuBase Add(string filename)
		{
			IKifuBase ret;
			DatabaseItem item = this.databaseList.Find(filename);

			// 登録されていれば
			if (item != null)
			{
				// 登録されているインスタンスを使う
				ret = new CacheDB(this, item.Kifubase);
				item.Count++;
			}
			else
			{
				// 拡張子で分岐する
				if (Path.GetExtension(filename).ToLower() == ".kdb")
				{
					// This base is not put into databaseList, so the path is never shared and
					// Delete later closes it directly.
					ret = new NotationDB(NotationDBFlags.None);
				}
				else
				{
					// 新しくインスタンスを作る
					FolderBase kifubase = new FolderBase(new ZipAccess());
					// 管理リストに追加する
					item = new DatabaseItem(filename, kifubase);
					this.databaseList.Add(item);
					ret = new CacheDB(this, kifubase);
				}
			}

			return ret;
		}

		/// <summary>
		///     棋譜DBのインスタンスの参照カウントを減らす
		/// </summary>
		/// <param name="kifubase">棋譜DB</param>
		public void Delete(IKifuBase kifubase)
		{
			// The lookup matches the entry whose stored Kifubase is the very object passed in.
			// When no entry matches, the argument is closed at once.
			DatabaseItem info = this.databaseList.Find(kifubase);
			if (info == null)
			{
				// 破棄
				kifubase.Close();
				return;
			}
			// カウンタを減らす
			info.Count--;

			// Worked example: with Count at 2, one Delete leaves 1 and the base stays open. A
			// second Delete makes it 0, closes the base and removes the entry.
			if (info.Count <= 0)
			{
				// カウンタが0になったら破棄する
				kifubase.Close();
				this.databaseList.Remove(info);
			}
		}


		/// <summary>
		///     インスタンスを生成する
		/// </summary>
		/// <param name="filesystemitem">シェルで開いたファイルアイテム</param>
		/// <returns>棋譜DB情報</returns>
		public static IKifuBase NewInstance(IFileSystemItem filesystemitem)
		{
			return DatabaseMng.mng.Add(filesystemitem);
		}

		/// <summary>
		///     インスタンスを生成する
		/// </summary>
		/// <param name="filename">ファイル名</param>
		/// <returns>棋譜DB情報</returns>
		public static IKifuBase NewInstance(string filename)
		{
			return DatabaseMng.mng.Add(filename);
		}

		/// <summary>
		///     開いている棋譜DBを探す
		/// </summary>
		/// <param name="filename">ファイル名</param>
		/// <returns>共有している棋譜DB（開いていなければnull）</returns>
		public static ICacheBase Find(string filename)
		{
			// Returns the shared base itself rather than a CacheDB wrapper, or null when nothing
			// is registered under that path. Folder-keyed entries are stored with an empty Path.
			return DatabaseMng.mng.databaseList.Find(filename)?.Kifubase;
		}

		/// <summary>
		///     DBのリスト
		/// </summary>
		DatabaseList databaseList = new DatabaseList();

		/// <summary>
		///		唯一のインスタンス
		/// </summary>
		static DatabaseMng mng = new DatabaseMng();
	}

	/// <summary>
	/// Each overload passes a lambda to List&lt;T&gt;.Find, which returns the first match or null
	/// when nothing matches. String paths are compared exactly, while interface-typed values are
	/// compared by reference.
	/// </summary>
	class DatabaseList : List<DatabaseItem>
	{
		public DatabaseItem Find(string filename)
		{
			return this.Find(x => (x.Path == filename));
		}

		public DatabaseItem Find(IKifuBase kifubase)
		{
			return this.Find(x => (x.Kifubase == kifubase));
		}
		
		public DatabaseItem Find(IFileSystemItem fileSystemItem)
		{
			return this.Find(x => (x.FileSystemItem == fileSystemItem));
		}
	}

	/// <summary>
	/// Count starts at 1 for the caller that created the entry. Only one of Path and FileSystemItem
	/// is filled in, depending on which constructor was used.
	/// </summary>
	class DatabaseItem
	{
		public DatabaseItem(string filename, ICacheBase kifubase)
		{
			this.Path = filename;
			this.Kifubase = kifubase;
			this.Count = 1;
			this.FileSystemItem = null;
		}
		public DatabaseItem(IFileSystemItem fileSystemItem, ICacheBase kifubase)
		{
			this.Path = string.Empty;
			this.Kifubase = kifubase;
			this.Count = 1;
			this.FileSystemItem = fileSystemItem;
		}

		public IFileSystemItem FileSystemItem
		{
			get;
			set;
		}
		public string Path
		{ get; set; }
		public ICacheBase Kifubase
		{ get; set; }
		public int Count
		{ get; set; }
	}
}
