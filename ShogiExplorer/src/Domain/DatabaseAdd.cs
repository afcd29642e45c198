/*
 * Checks that the target kifu database is writable and idle, then hands it either one folder or a
 * filtered list of kifu files to add. Execute raises an ErrorException with a specific ErrorNo for
 * each refused case. It raises the state errors before looking at the paths. A single path that is
 * an existing directory goes to AddFolders. Every other input goes to AddFiles, which keeps only
 * the paths whose lowercased name ends with an extension from KifuBaseExts.KifuExtArray.
 */
using System.Collections.Generic;
using System.IO;
using ShogiExplorer.Data.Database;

namespace ShogiExplorer.Domain
{
	/// <summary>
	///     棋譜データベースに棋譜を追加する
	/// </summary>
	public class DatabaseAdd
	{
		/// <summary>
		///		ファイルの棋譜一覧
		/// </summary>
		private IKifuBase kifuBase;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="kifubase">棋譜格納データベース</param>
		public DatabaseAdd(IKifuBase kifubase)
		{
			this.kifuBase = kifubase;
		}

		/// <summary>
		///     棋譜データベースに棋譜を追加する
		/// </summary>
		/// <param name="files">追加するフォルダ、ファイル群</param>
		public void Excecute(IList<string> files)
		{
			// 読み込み専用ならエラー
			if (kifuBase.IsReadOnly)
			{
				throw new ErrorException(ErrorNo.ErrorReadOnly);
			}

			// SELECT is reported as FileLoading and processing states as Processing. Any other
			// non-IDLE state gets the generic ErrorState.
			if (kifuBase.State != KifuBaseState.IDLE)
			{
				if (kifuBase.State == KifuBaseState.SELECT)
				{
					throw new ErrorException(ErrorNo.FileLoading);
				}
				if (kifuBase.State.IsProcessing())
				{
					throw new ErrorException(ErrorNo.Processing);
				}
				throw new ErrorException(ErrorNo.ErrorState);
			}

			// フォルダが単一ならば
			if (files.Count == 1)
			{
				// A folder is only recognised when it is the sole entry. If a folder is mixed with
				// files, it goes through the extension filter like any file.
				if (Directory.Exists(files[0]))
				{
					this.AddFolders(files[0]);
					return;
				}				
			}

			// ファイルを追加する
			this.AddFiles(files);
		}

		/// <summary>
		///     指定したファイル群をDBに追加する
		/// </summary>
		/// <param name="files">追加するファイル</param>
		private void AddFiles(IList<string> files)
		{
			string[] kifuExts = KifuBaseExts.KifuExtArray;
			List<string> filelist = new List<string>();

			// ファイルごとに
			foreach (string file in files)
			{
				// 拡張子が棋譜ファイルならば
				if (System.Linq.Enumerable.Any(kifuExts, file.ToLower().EndsWith))
				{
					filelist.Add(file);
				}
			}

			// ファイルが一件もなければ
			if (filelist.Count == 0)
			{
				// The call fails when no path passes the filter, for example when every entry is a
				// folder or has some other extension. The database is never called with an empty
				// list.
				throw new ErrorException(ErrorNo.ErrorFileAdd0);
			}

			kifuBase.Add(filelist);
		}

		/// <summary>
		///     指定したフォルダをDBに追加する
		/// </summary>
		/// <param name="path">追加するフォルダ</param>
		private void AddFolders(string path)
		{
			// 開こうとしているデータベースパスと同じフォルダなら
			if (path == kifuBase.FilePath)
			{
				throw new ErrorException(ErrorNo.ErrorSameFolder);
			}

			kifuBase.AddFromFolder(path);
		}
	}
}
