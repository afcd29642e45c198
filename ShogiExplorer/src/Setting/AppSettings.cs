using System.Collections.Generic;
using ShogiBoard.Controls;

namespace ShogiExplorer.Setting
{
	/// <summary>
	///     アプリケーションの設定クラス
	/// </summary>
	public class AppSettings
	{
		public AppSettings()
		{
		}
		/// <summary>
		///		対局情報の項目種類
		/// </summary>
		public const int StatsColumnCount = 7;
		// 一覧表示での表示様式
		public FileViewLayout	FileViewLayout;
		// 棋譜の表示スタイルの設定
		public ShogiLib.MoveStyle MoveStyle;
		// Reverseで表示
		public bool Reverse;
		// アプリケーションの座標（X）
		public int WindowX;
		// アプリケーションの座標（Y）
		public int WindowY;
		// アプリケーションの幅
		public int WindowWidth;
		// アプリケーションの高さ
		public int WindowHeight;
		// アプリケーションの最大化の有無
		public bool Maximized;
		// メインフォームのスプリッター位置（縦）
		public int VSplitterDistance;
		// メインフォームのスプリッター位置(横)
		public int HSplitterDistance;
		// メインフォームに右スプリッター位置(横)
		public int RightSplitterDistance;
		// プレビューのスプリッター位置
		public int PreviewSplitterDistance;
		// 棋譜一覧表ボードのソート順
		public KifuSort KifuSort;
		// テーマスタイル
		public ThemeStyle Style;
		// 外部GUIのパス
		public string ExternalGUIPath = string.Empty;
		// 外部GUIの引数
		public string ExternalGUIArgument = string.Empty;
		// アニメーションスピード
		public AnimeSpeed AnimationSpeed = AnimeSpeed.Normal;
		// SEを鳴らす
		public bool PlaySE = true;
		// プレイ間隔（ミリ秒）
		public int PlayInterval = 500;
		// フォルダを開く時の初期パス
		public string OpenDialogPath = string.Empty;
		// 保存ダイアログの初期パス
		public string SaveDialogPath = string.Empty;
		// 棋譜コメントと棋譜グラフを上下線タイプで表示するかどうか
		public bool GraphLiner = true;
		// ツリービューを表示するかどうか
		public bool DispTreeView = true;
		// ファイル一覧のプレビュー表示を表示するかどうか
		public bool DispPreview = true;
		// キャッシュをつかうかどうか
		public bool UseCache = true;
		// お気に入りの情報
		public List<string> Favorite = new List<string>();
		// 表ソート情報
		public KifuSort KifuSortOrder = KifuSort.AscendingOrder;
		// 名前カラムの幅
		public int FileViewNameWidth = -1;
		// 日付カラムの幅
		public int FileViewDateWidth = -1;
		// サイズカラムの幅
		public int FileViewSizeWidth = -1;
		// 棋譜数カラムの幅
		public int FileViewCountWidth = -1;
		// 説明カラムの幅
		public int FileViewDescWidth = -1;
		// 対局情報カラム
		public List<int> StatsColumnWidth = new List<int>();
		// 現在使用しているテーマファイル
		public string ThemeFile = string.Empty;
		/// <summary>
		///		オプションダイアログのスプリッターの位置
		/// </summary>
		public int OptionDialogSplitterPosition = -1;
		/// <summary>
		///		棋譜一覧ビューのスプリッターの位置
		/// </summary>
		public int KifuListViewSplitterPosition = -1;
	}
}
