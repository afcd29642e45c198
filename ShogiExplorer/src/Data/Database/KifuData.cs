/*
 * Holds one game record's metadata for the folder list and its cache. It keeps the file name and
 * sequence number, header information copied from a parsed notation by SetInfo, and opening and
 * castle tags from a classification result by SetTags. The ProtoMember numbers define the cache
 * layout, while RemoveMarker, Mark and Number are not serialized and live only in memory. Loaded
 * and ModifyDate decide whether the folder reader must parse the file again.
 */
using System;
using System.Collections.Generic;

using ShogiLib;
using ShogiExplorer.Domain;
using Classify;

namespace ShogiExplorer.Data.Database
{
    using ProtoBuf;

    /// <summary>
    /// Tag numbers, not declaration order, identify each field in the cache file; renumbering a
    /// member misreads existing caches unless KifuDataList.VersionNo changes.
    /// </summary>
    [ProtoContract]
    public class KifuData : IKifuData
    {
        /// <summary>
        /// Backing lists for the get-only list properties; SetTags clears and refills them but
        /// never replaces them.
        /// </summary>
        private List<string> strategyList = new List<string>();
        private List<string> blackTagList = new List<string>();
        private List<string> whiteTagList = new List<string>();

        /// <summary>
        /// Parameterless constructor for creating instances during deserialization; field
        /// initializers still run, so the lists are never null.
        /// </summary>
        public KifuData() { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="no"></param>
        /// <param name="filename"></param>
        public KifuData(int no, string filename)
        {
            // ModifyDate stays at its default here, so folder reconciliation will normally find
            // the date changed the first time it sees the file.
            No = no;
            FileName = filename;
            Loaded = false;
            Winner = PlayerColor.NONE;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="no"></param>
        /// <param name="filename"></param>
        public KifuData(int no, string filename, DateTime modifydate)
        {
            No = no;
            FileName = filename;
            Loaded = false;
            Winner = PlayerColor.NONE;
            ModifyDate = modifydate;
        }


        /// <summary>
        /// No
        /// </summary>
        [ProtoMember(1)]
        public int No { get; set; }

        [ProtoMember(2)]
        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 対局開始日時
        /// </summary>
        [ProtoMember(5)]
        public DateTime Date { get; set; }

        /// <summary>
        /// 先手の対局者名
        /// </summary>
        [ProtoMember(3)]
        public string BlackName { get; set; } = string.Empty;

        /// <summary>
        /// 後手の対局者名
        /// </summary>
        [ProtoMember(4)]
        public string WhiteName { get; set; } = string.Empty;

        /// <summary>
        /// 棋戦名
        /// </summary>
        [ProtoMember(6)]
        public string Tournament { get; set; } = string.Empty;

        /// <summary>
        /// 手数
        /// </summary>
        [ProtoMember(7)]
        public int NumberOfMoves { get; set; }

        /// <summary>
        /// 対局の結果
        /// </summary>
        [ProtoMember(8)]
        public string Result { get; set; } = string.Empty;

        /// <summary>
        /// 戦型
        /// </summary>
        [ProtoMember(9)]
        public string Opening { get; set; } = string.Empty;

        /// <summary>
        /// コメント
        /// </summary>
        [ProtoMember(10)]
        public string Comment { get; set; }

        /// <summary>
        /// 手合割
        /// </summary>
        [ProtoMember(11)]
        public string Handicap { get; set; } = string.Empty;

        /// <summary>
        /// 勝者
        /// </summary>
        [ProtoMember(12)]
        public PlayerColor Winner { get; set; }

        /// <summary>
        /// 戦型リスト
        /// </summary>
        [ProtoMember(13)]
        public string Strategy { get; set; }

        /// <summary>
        /// 戦法・囲いタグ(先手)
        /// </summary>
        [ProtoMember(14)]
        public string BlackTags { get; set; }

        /// <summary>
        /// 戦法・囲いタグ(後手)
        /// </summary>
        [ProtoMember(15)]
        public string WhiteTags { get; set; }

        /// <summary>
        /// 修正日時またはアクセス日時
        /// </summary>
        [ProtoMember(16)]
        public DateTime ModifyDate { get; set; }

        /// <summary>
        /// 戦型リスト
        /// </summary>
        [ProtoMember(17)]
        public IList<string> StrategyList { get { return strategyList; } }

        /// <summary>
        /// 戦法・囲いタグリスト(先手)
        /// </summary>
        [ProtoMember(18)]
        public IList<string> BlackTagList { get { return blackTagList;} }

        /// <summary>
        /// 戦法・囲いタグリスト(後手)
        /// </summary>
        [ProtoMember(19)]
        public IList<string> WhiteTagList { get { return whiteTagList; } }

        /// <summary>
        /// USI
        /// </summary>
        [ProtoMember(20)]
        public string UsiNotation { get; set; }

        /// <summary>
        /// ロードしたかどうか
        /// </summary>
        [ProtoMember(21)]
        public bool Loaded { get; set; }

        /// <summary>
        /// 先手の戦型
        /// </summary>
        [ProtoMember(22)]
        public string BlackOpening { get; set; }

        /// <summary>
        /// 後手の戦型
        /// </summary>
        [ProtoMember(23)]
        public string WhiteOpening { get; set; }

        /// <summary>
        /// 削除するマークをつける
        /// </summary>
        public bool RemoveMarker { get; set; }

        /// <summary>
        /// マークするかどうか
        /// </summary>
        public bool Mark { get { return false; } }

        /// <summary>
        /// 表示行番号
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// 棋譜情報を付加する
        /// </summary>
        /// <param name="notation"></param>
        public void SetInfo(ShogiLib.SNotation notation)
        {
            // Set first; the folder reader skips re-parsing a loaded entry until the file's date
            // changes.
            Loaded = true;
            BlackName = notation.BlackName;
            WhiteName = notation.WhiteName;
            NumberOfMoves = notation.Count;
            Result = KifubaseUtil.Result(notation);
            Winner = notation.WinColor;
            Tournament = notation.GetInfo("棋戦");
            Opening = notation.GetInfo("戦型");
            Handicap = notation.Handicap.ToKifuString();
            // The record of the first move must be a MoveDataEx, or this cast throws.
            Comment = ((MoveDataEx)notation.MoveFirst).Comment;
            // The start date and time header is converted by KifubaseUtil.DateTimeFromStr.
            Date = KifubaseUtil.DateTimeFromStr(notation.GetInfo("開始日時"));
            // The same string form that the folder reader passes to the classifier.
            UsiNotation = Sfen.NotationToString(notation);
        }

        /// <summary>
        /// タグを付ける
        /// </summary>
        /// <param name="data"></param>
        public void SetTags(ClassificationData data)
        {
            // An opening given in the header wins; the classifier's opening is used only when the
            // header has none.
            if (string.IsNullOrEmpty(Opening))
            {
                Opening = data.Opening;
            }

            // Reset on every call, so repeated calls replace tags instead of adding to them. For
            // example, strategies "A" and "B" give Strategy "#A #B " with a trailing space and
            // StrategyList [A, B].
            Strategy = string.Empty;
            strategyList.Clear();
            foreach (var s in data.Strategy)
            {
                Strategy += "#" + s + " ";
                strategyList.Add(s);
            }

            BlackOpening = data.BlackOpening;
            WhiteOpening = data.WhiteOpening;

            BlackTags = string.Empty;
            blackTagList.Clear();
            // Black's strategy tags come before its castle tags in both the string and the list;
            // White's are built the same way below.
            foreach (var s in data.BlackStrategy)
            {
                BlackTags += "#" + s + " ";
                blackTagList.Add(s);
            }
            foreach (var s in data.BlackCastle)
            {
                BlackTags += "#" + s + " ";
                blackTagList.Add(s);
            }

            WhiteTags = string.Empty;
            whiteTagList.Clear();
            foreach (var s in data.WhiteStrategy)
            {
                WhiteTags += "#" + s + " ";
                whiteTagList.Add(s);
            }
            foreach (var s in data.WhiteCastle)
            {
                WhiteTags += "#" + s + " ";
                whiteTagList.Add(s);
            }
        }
    }
}
