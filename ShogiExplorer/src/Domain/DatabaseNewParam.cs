/*
 * Carries the options used to create a new notation database. By default it keeps the original
 * kifu data, while position data and relative paths stay off. The parameterless constructor relies
 * on these defaults. DatabaseNew.Excecute maps each flag to a NotationDBFlags bit.
 */
namespace ShogiExplorer.Domain
{
	/// <summary>
	///     新規棋譜DB作成用パラメータ
	/// </summary>
	public class DatabaseNewParam
	{
		public DatabaseNewParam(){}

		public DatabaseNewParam(string filename, bool saveOriginalData, bool savePositionData, bool relative, string description)
		{
			this.FileName = filename;
			this.SaveOriginalData = saveOriginalData;
			this.SavePositionData = savePositionData;
			this.RelativeFilename = relative;
			this.Description = description;
		}
		/// <summary>
		///     DBのファイル名
		/// </summary>
		public string FileName { get; set; } = string.Empty;

		/// <summary>
		///     元の棋譜データを保持するかどうか
		/// </summary>
		public bool SaveOriginalData { get; set; } = true; 

		/// <summary>
		///     局面情報を保持するかどうか
		/// </summary>
		public bool SavePositionData { get; set; } = false;

		/// <summary>
		///     ファイルパスを相対パスにするかどうか
		/// </summary>
		public bool RelativeFilename { get; set; } = false;

		/// <summary>
		///     棋譜DBの説明
		/// </summary>
		public string Description { get; set; } = string.Empty;
	}
}
