/*
 * Backs the search dialog with two pieces of state: the search conditions and an editable board
 * position. SearchParam is loaded from the saved defaults in Initialize and written back as
 * defaults in Destory. The SNotation is changed in place by the board methods, paste and
 * LoadPosition. GetSfen turns it back into a string for the search.
 */
using System;
using ShogiLib;
using ShogiExplorer.Domain;

namespace ShogiExplorer.Presenters
{
	/// <summary>
	///     検索画面のプレゼンター
	/// </summary>
	public class SearchDialogPresenter : PresenterBase<ISearchDialog>
	{
		/// <summary>
		///     コンストラクタ
		/// </summary>
		/// <param name="view">検索画面</param>
		public SearchDialogPresenter(ISearchDialog view) : base(view)
		{
		}

		public SearchParam SearchParam { get; set; }

		/// <summary>
		/// The same SNotation instance is kept for the presenter's lifetime. The reset and load
		/// methods change its contents rather than replacing it.
		/// </summary>
		private SNotation notation = new SNotation();
		public SNotation Notation { get { return notation; } }

		public override void Initialize()
		{
			this.SearchParam = SearchParam.LoadDefault();
		}

		public override void Resume()
		{
		}

		public override void Pause()
		{
		}

		public override void Destory()
		{
			SearchParam.SaveDefault(this.SearchParam);
		}

		/// <summary>
		///     検索パラメータを初期化する
		/// </summary>
		public void ResetParam()
		{
			this.SearchParam = new SearchParam();
		}

		/// <summary>
		///		盤面を初期化する（駒無し）
		/// </summary>
		public void ResetBaord()
		{
			// The board is set from a fixed SFEN string through the same loader that LoadPosition
			// uses.
			Sfen.LoadPosition(notation, "9/9/9/9/9/9/9/9/9 b");
		}

		/// <summary>
		///     盤面を初期化する（全駒あり）
		/// </summary>
		public void InitialBoard()
		{
			notation.Init();
		}

		/// <summary>
		///     開始手番を逆にする
		/// </summary>
		public void TurnOpp()
		{
			// 開始手番
			notation.Position.Turn = notation.Position.Turn.Opp();
		}

		/// <summary>
		///     SFEN文字列から局面を読み込む
		/// </summary>
		/// <param name="sfen">SFEN局面</param>
		public void LoadPosition(string sfen)
		{
			// A null or empty string resets the board in the same way as ResetBaord, instead of
			// calling the SFEN loader.
			if (string.IsNullOrEmpty(sfen))
			{
				ResetBaord();
				return;
			}
			Sfen.LoadPosition(notation, sfen);
		}

		/// <summary>
		///     n手目をSFENにする
		/// </summary>
		/// <param name="num">手数</param>
		/// <returns>n手目のSFEN局面</returns>
		public string GetSfen(int num)
		{
			// A board with no pieces gives an empty string rather than SFEN text. The position
			// count is passed into the SFEN as the move number.
			if (ExtPosition.NumberOfPieces(notation.Position) == 0)
			{
				return string.Empty;
			}
			return Sfen.PositionToString(notation.Position, num);
		}

		/// <summary>
		///     通常局面かどうか
		/// </summary>
		/// <returns>通常局面ならtrue</returns>
		public bool IsNormalPositoin()
		{
			return ExtPosition.NumberOfPieces(notation.Position) == 40;
		}

		/// <summary>
		///     盤面貼り付け
		/// </summary>
		/// <param name="str">局面を表す文字列</param>
		public void PastePosition(string str)
		{
			try
			{
				// The formats are tried in order: CSA, then SFEN, then KIF or KI2 as the fallback.
				// Any exception is swallowed, so unreadable text produces no error for the user.
				if (Csa.IsCsa(str))
				{
					Csa csa = new Csa();
					csa.LoadFromString(notation, str);
					return;
				}
				if (Sfen.IsSfen(str))
				{
					Sfen.LoadNotation(notation, str);
					return;
				}
				// KIF／KI2のみ対応
				Kifu kifu = new Kifu(false);
				kifu.FromString(notation, str);
			}
			catch (Exception)
			{
				// 例外はスルー
			}
		}

		/// <summary>
		///     検索パラメータを保存する
		/// </summary>
		/// <param name="filename">ファイル名</param>
		public void Save(string filename)
		{
			// This writes the current conditions to the chosen file, separately from the defaults
			// saved in Destory.
			SearchParam.Save(filename);
		}
		/// <summary>
		///     検索パラメータをロードする
		/// </summary>
		/// <param name="filename">ファイル名</param>
		public void Load(string filename)
		{
			// 読めなければ今の条件のまま例外にする
			SearchParam = SearchParam.Load(filename) ?? throw new System.IO.InvalidDataException(Properties.Resources.errorFileRead_Text);
		}
	}
}
