/*
 * Carries the settings for adding one kifu source to a Kifu folder: its path and kind, a
 * description, a file count and option flags. It has no behaviour. Strings default to empty,
 * numbers to zero, flags to false, and Kind to None, the enum's first member.
 */
namespace ShogiExplorer.Domain
{
    /// <summary>
    /// Kifuフォルダーに棋譜ファイル追加する際のパラメータのクラス
    /// </summary>
    public class FilePropertyInfo
    {
        /// <summary>
        /// ファイルの種類の列挙型
        /// </summary>
        public enum FileKind
        {
            None,
            Folder,
            ZipFile,
            KDBFile,
        }
        public string Path { get; set; } = string.Empty;

        public FileKind Kind { get; set; }

        public string Description { get; set; } = string.Empty;

        public long NumberOfFile { get; set; } = 0L;

        public bool IncludeOriginalData { get; set; } = false;
        public bool UsePositionData { get; set; } = false;

        public bool IsRelativePath { get; set; }
    }
}
