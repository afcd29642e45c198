/*
 * Declares what the screens need from a kifu collection, whether it is a folder, a zip or a kifu
 * database: creating, opening and closing it, adding, removing, loading, exporting, marking,
 * searching and sorting entries, with State, Progress and four events reporting the work. Several
 * operations have overloads that take a list number, a file name or an IKifuData row, so callers
 * can pass whichever they hold. ICacheBase adds disposal and an Acquired flag for collections
 * shared by several screens, and IDatabaseManager deletes such a collection.
 */
using System;
using System.Collections.Generic;
using ShogiLib;

namespace ShogiExplorer.Domain
{
    /// <summary>
    /// 棋譜の集まり（フォルダ、zip、棋譜DB）
    /// </summary>
    public interface IKifuBase
    {
        KifuBaseState State { get; }
        bool IsReadOnly { get; }
        IReadOnlyList<IKifuData> Data { get; }
        int Progress { get; }
        string FilePath { get; }
        bool CanMark { get; }
        bool UseCache { get; set; }
        bool IsSearch { get; }

        /// <summary>
        /// Add, remove, select and export each have their own event, and only select uses its own
        /// argument type.
        /// </summary>
        event EventHandler<KifuBaseEventArgs> AddCallback;
        event EventHandler<KifuBaseEventArgs> RemoveCallback;
        event EventHandler<KifuBaseSelectEventArgs> SelectCallback;
        event EventHandler<KifuBaseEventArgs> ExportCallback;

        bool CanDirectOpen(IKifuData data);
        void Create(string filename);
        void Open(string filename);
        void Open(IFileSystemItem fileItem);
        void Close();
        void SetSortParam(KifuBaseSortParam param);
        void Add(string filename);
        void Add(IList<string> files);
        void AddFromFolder(string folder);
        void Remove(int no);
        void Remove(string filename);
        void Remove(IKifuData data);
        void Remove(IEnumerable<IKifuData> data);
        /// <summary>
        /// quick defaults to false, so callers that leave it out get the non-quick load.
        /// </summary>
        void Load(SNotation notation, int no, bool quick = false);
        void Load(SNotation notation, string filename, bool quick = false);
        void Load(SNotation notation, IKifuData data, bool quick = false);
        /// <summary>
        /// Unlike the other Load overloads, this one fills no SNotation and returns a string
        /// instead.
        /// </summary>
        string Load(IKifuData data);
        void Export(string destfilename, int no);
        void Export(string destfilename, string srcfilename);
        void Export(string destfilename, IKifuData data);
        void Export(string folder, IEnumerable<IKifuData> data);
        void ExportAll(string folder);
        void Mark(IKifuData data, bool mark);
        IEnumerable<IPlayerData> GetPlayers();
        IEnumerable<ITagData> GetTags();
        IReadOnlyList<IKifuData> SelectAll();
        IReadOnlyList<IKifuData> Search(SearchParam param);
        IReadOnlyList<IKifuData> Sort(KifuBaseSortParam sort);
        void Cancel();
        void Refresh();
    }

    /// <summary>
    /// 複数の画面で共有する棋譜の集まり
    /// </summary>
    public interface ICacheBase : IKifuBase, IDisposable
    {
        /// <summary>
        /// 全データ取得したかどうか
        /// </summary>
        bool Acquired { get; }
    }

    /// <summary>
    /// 共有する棋譜の集まりの管理
    /// </summary>
    public interface IDatabaseManager
    {
        void Delete(IKifuBase kifubase);
    }

    public interface IPlayerData
    {
        string Name { get; }
    }

    public interface ITagData
    {
        string Text { get; }
        TagType TagType { get; }
    }
}
