/*
 * Removes the given games from a database after two checks. It refuses a read-only database with
 * ErrorReadOnly, and a busy one with the same state-based errors as add and export. The read-only
 * check comes first, so a read-only database that is also busy reports ErrorReadOnly.
 */
using System.Collections.Generic;
using ShogiExplorer.Data.Database;

namespace ShogiExplorer.Domain
{
	public class DatabaseRemove
	{
		/// <summary>
		///		ファイルの棋譜一覧
		/// </summary>
		private IKifuBase kifuBase;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="kifubase">棋譜格納データベース</param>
		public DatabaseRemove(IKifuBase kifubase)
		{
			this.kifuBase = kifubase;
		}

		/// <summary>
		///     棋譜データベースから棋譜を削除する
		/// </summary>
		/// <param name="items">削除する棋譜</param>
		public void Excecute(IList<IKifuData> items)
		{
			// 読み込み専用ならエラー
			if (kifuBase.IsReadOnly)
			{
				throw new ErrorException(ErrorNo.ErrorReadOnly);
			}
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

			kifuBase.Remove(items);
		}
	}
}
