namespace ShogiExplorer.Controls
{
    /// <summary>
    /// ファイルパス指定用.
    /// </summary>
    public class OptionFileName : OptionName
    {
        /// <summary>
        /// フィルター
        /// </summary>
        public string Filter { get;set;}
    }
}
