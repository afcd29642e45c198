/*
 * Implements entry storage on a zip archive, naming each added entry by the bare file name. Open
 * or Create sets the archive; Close and Dispose release it and reset it to null. After that,
 * adding, removing, exporting and listing do nothing, while opening an entry throws
 * FileNotFoundException. A read-only file attribute opens the archive in read mode, otherwise it
 * opens in update mode.
 */
using ShogiExplorer.Domain;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// Zip部
    /// </summary>
    public class ZipAccess : IFolderAccess, IDisposable
    {
        /// <summary>
        /// Zip
        /// </summary>
        protected ZipArchive zip;
        /// <summary>
        /// Set from the file attribute in Open; it keeps its previous value when the attribute
        /// cannot be read.
        /// </summary>
        bool readOnly;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ZipAccess()
        {
        }

        /// <summary>
        /// Zipファイル
        /// </summary>
        public ZipArchive Zip
        {
            get
            {
                return this.zip;
            }
        }

        /// <summary>
        /// 直接アクセス可能
        /// </summary>
        public bool CanDirectOpen
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 読み込み専用判定
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return readOnly;
            }
        }

        /// <summary>
        /// 作成
        /// </summary>
        /// <param name="filename"></param>
        public void Create(string filename)
        {
            // Update mode opens the file when it exists and creates it when it does not.
            this.zip = ZipFile.Open( filename, ZipArchiveMode.Update);
        }

        /// <summary>
        /// オープン
        /// </summary>
        /// <param name="filename"></param>
        public void Open(string filename)
        {
            // A missing or unreadable file leaves readOnly unchanged, so a first Open falls
            // through to update mode, which creates the archive.
            try
            {
                var attr = File.GetAttributes(filename);
                readOnly = attr.HasFlag(FileAttributes.ReadOnly);
            }
            catch
            {
            }

            if (readOnly)
            {
                this.zip = ZipFile.Open( filename, ZipArchiveMode.Read);
            }
            else
            {
                this.zip = ZipFile.Open( filename, ZipArchiveMode.Update);
            }
        }

        /// <summary>
        /// クローズ
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// 解放
        /// </summary>
        public void Dispose()
        {
            if (zip != null)
            {
                // Disposing an archive opened for update writes pending changes to the file;
                // setting zip to null makes a second Dispose a no-op.
                zip.Dispose();
                this.zip = null;
            }
        }

        /// <summary>
        /// ファイル追加
        /// </summary>
        /// <param name="filename"></param>
        public void AddEntry(string filename)
        {
            if (zip == null)
            {
                return;
            }
          
            // The entry is named by the file name alone, e.g. "C:\in\a.kif" becomes "a.kif"; in
            // read mode this call throws.
            zip.CreateEntryFromFile(filename, Path.GetFileName(filename));
        }

        /// <summary>
        /// ファイル削除
        /// </summary>
        /// <param name="filename"></param>
        public void RemoveEntry(string filename)
        {
            if (zip == null)
            {
                return;
            }

            // GetEntry matches the entry's full name, the same string that GetFiles reports.
            var entry = this.zip.GetEntry(filename);
            if (entry == null)
            {
                throw new FileNotFoundException();
            }

            entry.Delete();
        }

        /// <summary>
        /// ファイルストリームを開く
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public Stream OpenEntry(string filename)
        {
            if (zip == null)
            {
                throw new FileNotFoundException();
            }

            var entry = this.zip.GetEntry(filename);
            if (entry == null)
            {
                throw new FileNotFoundException();
            }
            // The caller must dispose the returned stream; in read mode it is forward-only.
            return entry.Open();
        }

        /// <summary>
        /// エクスポート：ファイルのコピー
        /// </summary>
        /// <param name="destfilename"></param>
        /// <param name="srcfilename"></param>
        public void Export(string destfilename, string srcfilename)
        {
            if (zip == null)
            {
                return;
            }

            var entry = this.zip.GetEntry(srcfilename);
            if (entry == null)
            {
                throw new FileNotFoundException();
            }

            // Overwrites an existing destination file.
            entry.ExtractToFile(destfilename,true);
        }

        /// <summary>
        /// 列挙
        /// </summary>
        /// <param name="pattern"></param>
        /// <returns></returns>
        public virtual IEnumerable<FileInfo> GetFiles(string pattern)
        {
            // As in FolderAccess, "*" or an empty piece yields "" and matches every entry.
            var exts = pattern.Replace("*", string.Empty).Split(';');
            if( zip == null )
            {
                yield break;
            }

            foreach (var e in this.zip.Entries)
            {
                // Filtering uses the last path segment in lowercase, but the reported name is
                // FullName, which may include folders inside the archive.
                if (exts.Any(e.Name.ToLower().EndsWith))
                {
                    // Taking .DateTime drops the offset of the stored time.
                    yield return new FileInfo(e.FullName, e.LastWriteTime.DateTime);
                }
            }
        }

        /// <summary>
        /// キャッシュファイル名を得る
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public string GetCacheFileName(string filename)
        {
            // "a.zip" gives "a.cache" in the same folder.
            return Path.ChangeExtension(filename, ".cache");
        }
    }
}
