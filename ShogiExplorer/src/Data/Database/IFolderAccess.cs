/*
 * Declares one contract for game-record files kept in a folder or a zip: create or open the store,
 * add, remove, read or export entries, list files by pattern and name a cache file.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// フォルダ、zipの中の棋譜ファイルへのアクセス
    /// </summary>
    public interface IFolderAccess : IDisposable
    {
        bool CanDirectOpen { get; }
        bool IsReadOnly { get; }
        void Create(string filename);
        void Open(string filename);
        void AddEntry(string filename);
        void RemoveEntry(string filename);
        Stream OpenEntry(string filename);
        void Export(string destfilename, string srcfilename);
        IEnumerable<FileInfo> GetFiles(string pattern);
        string GetCacheFileName(string filename);
    }
}
