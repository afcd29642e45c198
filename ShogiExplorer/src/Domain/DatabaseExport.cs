/*
 * Exports kifu from a database, either a list of games into a folder or one game into a named
 * file. Both overloads first refuse a database that is not IDLE, using the same three-way error
 * mapping as the add and remove commands. Unlike those commands, they do not check IsReadOnly, so
 * a read-only database can still be exported.
 */
using System.Collections.Generic;
using ShogiExplorer.Data.Database;

namespace ShogiExplorer.Domain
{
	public class DatabaseExport
	{
		/// <summary>
		///		ファイルの棋譜一覧
		/// </summary>
		private IKifuBase kifuBase;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="kifubase">棋譜格納データベース</param>
		public DatabaseExport(IKifuBase kifubase)
		{
			this.kifuBase = kifubase;
		}

		/// <summary>
		///     棋譜の入ったDBをエクスポートする
		/// </summary>
		/// <param name="folder">エクスポートするフォルダ</param>
		/// <param name="items">エクスポートする棋譜</param>
		public void Excecute(string folder, IList<IKifuData> items)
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

			// The export only starts after the state check has passed. Whether it then runs in the
			// background is up to the database.
			kifuBase.Export(folder, items);
		}

		/// <summary>
		///     棋譜データベースから棋譜をエクスポートする
		/// </summary>
		/// <param name="filename">エクスポートするファイル名</param>
		/// <param name="data">棋譜データ</param>
		public void Excecute(string filename, IKifuData data)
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

			// DatabaseUtils.GetKifuPath uses this single-file overload to write a temporary copy
			// of a game.
			kifuBase.Export(filename, data);
		}
	}
}
