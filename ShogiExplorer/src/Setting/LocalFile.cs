/*
 * Gives the per-user settings folder, named ShogiExplorer, under the roaming application-data
 * directory.
 */
using System;
using System.IO;

namespace ShogiExplorer.Setting
{
    /// <summary>
    /// ユーザーごとのファイルの場所
    /// </summary>
    public static class LocalFile
    {
        /// <summary>
        /// 設定ファイル(settings.xml, search.xml)を置くフォルダ（無ければ作る）
        /// </summary>
        public static string PersonalFolderPath
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ShogiExplorer");
                // Creating it on every read is harmless, because CreateDirectory does nothing when
                // the folder already exists.
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
