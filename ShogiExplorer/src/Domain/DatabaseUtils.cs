/*
 * Gives other code a readable path or the file text for one game in a database. GetKifuPath uses
 * the game's own file when the database allows direct opening. Otherwise it exports the game to
 * the system temp folder through DatabaseExport, which throws if the database is not IDLE.
 * GetKifuFile applies the same state checks before asking the database to load the game.
 */
using System.IO;
using ShogiExplorer.Data.Database;

namespace ShogiExplorer.Domain
{
	public static class DatabaseUtils
	{
		/// <summary>
		///     読み込むためのパスを取得する
		/// </summary>
		/// <param name="kifuBase">棋譜管理データ</param>
		/// <param name="data">ロードする棋譜</param>
		/// <returns>
		///     単独で読み込めるファイルパスを返す
		/// </returns>
		public static string GetKifuPath(IKifuBase kifuBase, IKifuData data)
		{
			// オリジナルファイルの場合には棋譜データベースのあるフォルダとの結合になる
			if (kifuBase.CanDirectOpen(data))
			{
				// ファイル名だけの場合
				if (Path.IsPathRooted(data.FileName) == false)
				{
					// A relative name is resolved against the database file's directory. For
					// example, a FilePath of "C:\db\games.kdb" with a FileName of "a.kif" gives
					// "C:\db\a.kif".
					return Path.Combine(Path.GetDirectoryName(kifuBase.FilePath), data.FileName);
				}
				// パス付の時
				return data.FileName;
			}
			// エクスポートした分のフルパスを返す
			string temp = Path.Combine(Path.GetTempPath(), Path.GetFileName(data.FileName));
			DatabaseExport cmd = new DatabaseExport(kifuBase);
			cmd.Excecute(temp, data);
			return temp;
		}

		/// <summary>
		///     棋譜をとってくる
		/// </summary>
		/// <param name="kifuBase">棋譜管理データ</param>
		/// <param name="data">ロードする棋譜</param>
		/// <returns>
		///     ファイル内容を返す
		/// </returns>
		public static string GetKifuFile(IKifuBase kifuBase, IKifuData data)
		{
			// 処理中ならエラー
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

			return kifuBase.Load(data);
		}
	}
}
