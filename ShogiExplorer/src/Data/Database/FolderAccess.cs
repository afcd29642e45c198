/*
 * Implements folder-backed kifu storage by mapping each entry name onto a file inside the folder
 * given to Open. Open only records that path and no handle is held, so Close and Dispose have
 * nothing to release. Every other member resolves names against the stored path at call time,
 * which means Open must come first. Listing reads the top level of the directory only and reports
 * bare file names with their last write time.
 */
using ShogiExplorer.Domain;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// フォルダアクセス
    /// </summary>
    public class FolderAccess : IFolderAccess
    {
        /// <summary>
        /// Folder path set by Open; null until then, so members that combine names with it fail
        /// before Open is called.
        /// </summary>
        protected string path;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FolderAccess()
        {
        }

        /// <summary>
        /// 直接アクセス可能
        /// </summary>
        public bool CanDirectOpen
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 読み込み専用判定
        /// </summary>
        public virtual bool IsReadOnly
        {
            get
            {
                // Reads the attributes of the folder itself, not of any file inside it.
                var attr = File.GetAttributes(this.path);
                return attr.HasFlag(FileAttributes.ReadOnly);
            }
        }

        /// <summary>
        /// 作成
        /// </summary>
        /// <param name="filename"></param>
        public void Create(string filename)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// オープン
        /// </summary>
        /// <param name="foldername"></param>
        public void Open(string foldername)
        {
            path = foldername;
        }

        /// <summary>
        /// クローズ
        /// </summary>
        public void Close()
        {
        }

        /// <summary>
        /// ファイル追加
        /// </summary>
        /// <param name="filename"></param>
        public void AddEntry(string filename)
        {
            // Keeps only the source's file name, e.g. "C:\in\a.kif" becomes "a.kif" in the folder;
            // File.Copy without overwrite throws when that name already exists there.
            File.Copy(filename, Path.Combine(path, Path.GetFileName(filename)));
        }

        /// <summary>
        /// ファイル削除
        /// </summary>
        /// <param name="filename"></param>
        public void RemoveEntry(string filename)
        {
            File.Delete(Path.Combine(path, filename));
        }

        /// <summary>
        /// ファイルストリームを開く
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public Stream OpenEntry(string filename)
        {
            // Opened read-only; the caller owns the stream and must dispose it.
            var stream = new FileStream(Path.Combine(path, filename), FileMode.Open, FileAccess.Read);
            return stream;
        }

        /// <summary>
        /// エクスポート：ファイルのコピー
        /// </summary>
        /// <param name="destfilename"></param>
        /// <param name="srcfilename"></param>
        public void Export(string destfilename, string srcfilename)
        {
            // Overwrite is true, so an existing destination file is replaced.
            File.Copy(Path.Combine(path, srcfilename), destfilename, true);
        }

        /// <summary>
        /// 列挙
        /// </summary>
        /// <param name="pattern"></param>
        /// <returns></returns>
        public virtual IEnumerable<FileInfo> GetFiles(string pattern)
        {
            // "*.kif;*.kifu" becomes ".kif" and ".kifu"; an empty piece, as from "*" or a trailing
            // ';', matches every file because every string ends with "".
            var exts = pattern.Replace("*", string.Empty).Split(';');
            var info = new DirectoryInfo(path);
            foreach (var file in info.GetFiles())
            {
                // Only the file's extension is lowercased, not the pattern, so "A.KIF" matches
                // ".kif" but a pattern written in capitals matches nothing.
                if (exts.Any(file.Extension.ToLower().EndsWith))
                {
                    yield return new FileInfo(file.Name, file.LastWriteTime);
                }
            }
        }

        /// <summary>
        /// 解放
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// キャッシュファイル名を得る
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public string GetCacheFileName(string filename)
        {
            // Treats the argument as a folder and returns a cache file with a fixed name inside
            // it.
            return Path.Combine(filename, ".kifuexp.cache");
        }
    }
}
