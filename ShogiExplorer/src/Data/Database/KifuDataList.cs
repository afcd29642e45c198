/*
 * Wraps the entry list that is written to and read from the folder cache file with protobuf. Each
 * file carries a version number, so a file of another format is rejected on load.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ShogiExplorer.Data.Database
{
    using ProtoBuf;

    /// <summary>
    /// キャッシュファイルの内容
    /// </summary>

    [ProtoContract(SkipConstructor = true)]
    public class KifuDataList
    {
        /// <summary>
        /// Written into every saved file; when KifuData's serialized layout changes, this must
        /// change too so that old caches are discarded.
        /// </summary>
        public const int VersionNo = 2;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="data"></param>
        public KifuDataList(List<KifuData> data)
        {
            Version = VersionNo;
            Data = data;
        }

        /// <summary>
        /// バージョンIF
        /// </summary>
        [ProtoMember(1)]
        public int Version { get; private set; }

        /// <summary>
        /// 棋譜データ
        /// </summary>
        [ProtoMember(2)]
        public List<KifuData> Data { get; private set; }

        /// <summary>
        /// キャッシュファイルに保存する
        /// </summary>
        /// <param name="filename"></param>
        public void Save(string filename)
        {
            // FileMode.Create overwrites any existing cache file.
            using (Stream file = new FileStream(filename, FileMode.Create))
            {
                ProtoBuf.Serializer.Serialize(file, this);
            }
        }

        /// <summary>
        /// キャッシュファイルから読み込む
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static KifuDataList Load(string filename)
        {
            KifuDataList data;

            using (Stream file = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                // SkipConstructor on the contract means deserialization bypasses the constructor,
                // so Version holds what the file stored rather than VersionNo.
                data = ProtoBuf.Serializer.Deserialize<KifuDataList>(file);
            }

            // バージョンが想定と異なる場合はキャッシュ無効
            if (data.Version != VersionNo)
            {
                // A stale file gives null; errors while opening or parsing are not caught here and
                // propagate to the caller.
                return null;
            }

            return data;
        }
    }
}
