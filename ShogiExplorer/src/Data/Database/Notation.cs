using SQLite;
using System;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// Notation:
    /// 棋譜テーブル
    /// </summary>
    public class Notation
    {
        /// <summary>
        /// 棋譜ID
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// 棋譜のキー
        /// </summary>
        [Indexed]
        public uint NotationKey { get; set; }

        /// <summary>
        /// 先手プレイヤーのＩＤ
        /// </summary>
        [Indexed]
        public int BlackPlayerId { get; set; }

        /// <summary>
        /// 後手プレイヤーのＩＤ
        /// </summary>
        [Indexed]
        public int WhitePlayerId { get; set; }

        /// <summary>
        /// 棋譜原本のID
        /// </summary>
        public int Nid { get; set; }

        /// <summary>
        /// 棋戦名
        /// </summary>
        public string Tournament { get; set; }

        /// <summary>
        /// 開始日付
        /// </summary>
        [Indexed]
        public DateTime Date { get; set; }

        /// <summary>
        /// 終了日付
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// 対局場所
        /// </summary>
        public string Site { get; set; }

        /// <summary>
        /// 持ち時間
        /// </summary>
        public string AvailableTime { get; set; }

        /// <summary>
        /// 定跡テーブルＩＤ
        /// </summary>
        [Indexed]
        public int OpeningId { get; set; }

        /// <summary>
        /// 手数
        /// </summary>
        public int NumberOfMoves { get; set; }

        /// <summary>
        /// 駒落ち種類
        /// </summary>
        public int HandicapId { get; set; }

        /// <summary>
        /// 対局結果
        /// </summary>
        public string Result { get; set; }

        /// <summary>
        /// 対局結果ＩＤ
        /// </summary>
        public int ResultId { get; set; }

        /// <summary>
        /// 棋譜ファイル名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// USI形式の棋譜
        /// </summary>
        public string UsiNotation { get; set; }

        /// <summary>
        /// コメント
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// マーク
        /// </summary>
        public bool Mark { get; set; }

        /// <summary>
        /// 先手プレイヤー名（表示用）
        /// </summary>
        public string BlackName { get; set; }

        /// <summary>
        /// 後手プレイヤー名（表示用）
        /// </summary>
        public string WhiteName { get; set; }
    }
}
