using System;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// 棋譜DBのフラグ（MetaData.Flagsに保存される）
    /// </summary>
    [Flags]
    public enum NotationDBFlags
    {
        None = 0,
        /// <summary>
        /// 元の棋譜ファイルを保存する
        /// </summary>
        IncludeOriginal = 1,
        /// <summary>
        /// 局面を保存する
        /// </summary>
        UsePosition = 2,
        /// <summary>
        /// 棋譜ファイル名をDBからの相対パスで保存する
        /// </summary>
        IsRelativePath = 4,
    }
}
