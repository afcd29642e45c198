/*
 * Describes one opening pattern as USI text and turns it into the positions that game positions
 * are compared with. ParseUsi replays the text through a Notation and records which checks apply.
 * A "sfen " or "sub " prefix chooses the kind, and any move in the text adds the last-move check.
 * For items that apply to both sides, it also keeps a reversed copy with the side to move swapped,
 * and IsMatch tries that copy when the direct position fails.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using ProtoBuf;
using System.ComponentModel;

namespace Classify
{
    [ProtoContract]
    public class OpeningItem
    {
        public OpeningItem() { }

        public OpeningItem(OpeningItem item)
        {
            Name = item.Name;
            Priority = item.Priority;
            TurnType = item.TurnType;
            // usiType has no public setter, so the field is copied directly.
            usiType = item.usiType;
            Usi = item.Usi;
            Function = item.Function;
            position = new Position(item.position);
            reverse = new Position(item.reverse);
        }

        public OpeningItem(string name)
        {
            Name = name;
        }

        // 名前
        [ProtoMember(1)]
        public string Name { get; set; }

        // 優先度
        [ProtoMember(2)]
        [XmlElement("P")]
        public int Priority { get; set; }

        // ターン（0:対象外 1:先手 2:後手 3:両方）
        [ProtoMember(3)]
        [XmlElement("T")]
        [DefaultValue(OpeingItemTurnType.None)]
        public OpeingItemTurnType TurnType { get; set; }

        // 棋譜 Usi記法（"startpos Moves..."）
        [ProtoMember(4)]
        public string Usi { get; set; }

        private OpeningItemUsiType usiType;
        // Usi種類
        [XmlIgnore]
        public OpeningItemUsiType UsiType { get { return usiType; } }

        // 機能 (1:居玉 2:端玉)
        [ProtoMember(5)]
        [XmlElement("F")]
        [DefaultValue(OpeningItemFonction.None)]
        public OpeningItemFonction Function { get; set; }

        private Position position = new Position();
        // 局面
        [XmlIgnore]
        internal Position Position { get { return position; } }

        private Position reverse = new Position();
        // 反転局面
        [XmlIgnore]
        internal Position ReversePosition { get { return reverse; } }

        public void ParseUsi()
        {
            if (string.IsNullOrEmpty(Usi)) { return; }
            if (Usi.StartsWith("sfen ")) {
                usiType = OpeningItemUsiType.Sfen;
            }
            else if (Usi.StartsWith("sub "))
            {
                usiType = OpeningItemUsiType.Sub;
            }
            else
            {
                // Text with any other prefix leaves usiType and both positions as they were.
                return;
            }

            Notation notation = new Notation();
            UsiNotation.Load(notation, Usi);
            // Number counts plies after the placeholder, so a value of 1 or more means the text
            // contains a move whose last move can be compared.
            if (notation.Number >= 1)
            {
                usiType |= OpeningItemUsiType.Move;
            }

            position = new Position(notation.Position);
            if (TurnType == OpeingItemTurnType.Both)
            {
                reverse = new Position(position);
                reverse.Reverse();
                // The side to move is swapped too, so the mirrored pattern checks the opponent's
                // turn.
                reverse.SideToMove = position.SideToMove.Opp();
            }
        }

        internal bool IsMatch(Position pos)
        {
            bool match = IsMatchPos(position, pos);
            if (!match && TurnType == OpeingItemTurnType.Both)
            {
                match = IsMatchPos(reverse, pos);
            }
            return match;
        }

        private bool IsMatchPos(Position cmp, Position pos)
        {
            // 先手後手の一致
            if (TurnType != OpeingItemTurnType.None && cmp.SideToMove != pos.SideToMove) { return false; }
            // 最終手
            if (usiType.HasFlag(OpeningItemUsiType.Move) && !pos.LastMove.Equals(cmp.LastMove)) { return false; }
            // 部分局面
            if (usiType.HasFlag(OpeningItemUsiType.Sub) && !pos.MatchOr(cmp, true)) { return false; }
            // Reaching here means every check enabled by the flags has passed. An item with
            // TurnType None and neither the Move nor the Sub flag therefore matches any position.
            return true;
        }
    }
}
