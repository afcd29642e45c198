/*
 * Describes one row of the kifu list: game number, file name, date, players, tournament, move
 * count, result, openings, strategies and tags. Strategies and tags are given both as a single
 * string and as a list. Every member is read-only except Number, which holds the move number where
 * a position search found the game.
 */
using System;
using System.Collections.Generic;

namespace ShogiExplorer.Domain
{
    /// <summary>
    /// 棋譜情報（一覧の一行）
    /// </summary>
    public interface IKifuData
    {
        int No { get; }
        string FileName { get; }
        DateTime Date { get; }
        string BlackName { get; }
        string WhiteName { get; }
        string Tournament { get; }
        int NumberOfMoves { get; }
        string Result { get; }
        string Opening { get; }
        string Handicap { get; }
        ShogiLib.PlayerColor Winner { get; }
        string Strategy { get; }
        string BlackTags { get; }
        string WhiteTags { get; }
        IList<string> StrategyList { get; }
        IList<string> BlackTagList { get; }
        IList<string> WhiteTagList { get; }
        string BlackOpening { get; }
        string WhiteOpening { get; }
        string UsiNotation { get; }
        bool Mark { get; }
        /// <summary>
        /// 局面検索で見つかった手数
        /// </summary>
        int Number { get; set; }
    }
}
