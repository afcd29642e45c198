/*
 * Checks shogi move legality on an SPosition without changing it. IsValid first checks bounds and
 * the mover's color. For drops it requires a piece in hand, an empty square, no promotion flag, a
 * square the piece can move on from, and no second unpromoted pawn on the file. For board moves it
 * requires a matching origin piece, a target not held by the mover, and reach through CanReach. It
 * then plays the move on a clone and rejects it if the mover's king is attacked. CanReach uses
 * step tables written from Black's side and flips the deltas for White. CandidatesTo reuses
 * IsValid to list every legal board move of one piece to a square.
 */
using System;
using System.Collections.Generic;

namespace ShogiLib
{
    /// <summary>
    /// 指し手の合法性の判定
    /// </summary>
    public static class MoveCheck
    {
        // 先手から見た一歩の動き (筋の増分, 段の増分)。段は 1段目が 0 なので前進は -1
        static readonly int[][] GoldSteps = { new[] { 0, -1 }, new[] { -1, -1 }, new[] { 1, -1 }, new[] { -1, 0 }, new[] { 1, 0 }, new[] { 0, 1 } };
        static readonly int[][] SilverSteps = { new[] { 0, -1 }, new[] { -1, -1 }, new[] { 1, -1 }, new[] { -1, 1 }, new[] { 1, 1 } };
        static readonly int[][] KingSteps = { new[] { 0, -1 }, new[] { -1, -1 }, new[] { 1, -1 }, new[] { -1, 0 }, new[] { 1, 0 }, new[] { 0, 1 }, new[] { -1, 1 }, new[] { 1, 1 } };
        static readonly int[][] KnightSteps = { new[] { -1, -2 }, new[] { 1, -2 } };
        static readonly int[][] PawnSteps = { new[] { 0, -1 } };
        static readonly int[][] Diagonal = { new[] { -1, -1 }, new[] { 1, -1 }, new[] { -1, 1 }, new[] { 1, 1 } };
        static readonly int[][] Orthogonal = { new[] { 0, -1 }, new[] { -1, 0 }, new[] { 1, 0 }, new[] { 0, 1 } };
        /// <summary>
        /// Used for pieces with no single steps or no slides, so the matching loop in CanReach
        /// simply does nothing.
        /// </summary>
        static readonly int[][] None = new int[0][];

        /// <summary>
        /// 盤上で指した手が合法か (駒の動き、利きの遮り、自駒、打ち駒、二歩、行き所のない駒、自玉への王手)。
        /// 成・不成は PROMOTE が付いているときだけ調べる。
        /// </summary>
        public static bool IsValid(SPosition pos, MoveData move)
        {
            int to = move.ToSquare;
            PlayerColor turn = pos.Turn;
            // The piece's color must match the side to move; a move by the wrong side fails here.
            if (to < 0 || to >= Square.NSQUARE || move.Piece == Piece.NO_PIECE || move.Piece.ColorOf() != turn)
            {
                return false;
            }

            Piece target = pos.GetPiece(to);
            if (move.MoveType.HasFlag(MoveType.DROP))
            {
                PieceType pt = move.Piece.TypeOf();
                // A drop is rejected when the piece is promoted, not in hand, the square is
                // occupied, PROMOTE is set, or the piece could never move again from that square.
                if (move.Piece.IsPromoted() || !pos.IsHand(turn, pt) || target != Piece.NO_PIECE
                    || move.MoveType.HasFlag(MoveType.PROMOTE) || ForcePromotion(move.Piece, to))
                {
                    return false;
                }

                if (pt == PieceType.FU)
                {
                    // 二歩
                    int file = Square.FileOf(to);
                    // The whole file is scanned for the exact same piece. Since promoted drops
                    // were rejected above, only an unpromoted pawn of the mover's color counts.
                    for (int rank = 0; rank < 9; rank++)
                    {
                        if (pos.GetPiece(Square.Make(file, rank)) == move.Piece)
                        {
                            return false;
                        }
                    }
                }
            }
            else
            {
                int from = move.FromSquare;
                // The board piece must equal move.Piece exactly, color included. CanReach ignores
                // the target, so a capture of the mover's own piece is ruled out here.
                if (from < 0 || from >= Square.NSQUARE || pos.GetPiece(from) != move.Piece
                    || (target != Piece.NO_PIECE && target.ColorOf() == turn) || !CanReach(pos, from, to))
                {
                    return false;
                }

                if (move.MoveType.HasFlag(MoveType.PROMOTE) && !CanPromota(move))
                {
                    return false;
                }
            }

            // 自玉に王手がかかる手は不可
            var after = (SPosition)pos.Clone();
            after.Move(new MoveData(move));
            return !IsAttacked(after, after.SearchPiece(PieceType.OU.MakePiece(turn)), turn.Opp());
        }

        /// <summary>
        /// 成らないと次に動けない升目か (歩・香の1段目、桂の1・2段目)
        /// </summary>
        public static bool ForcePromotion(Piece piece, int toSquare)
        {
            // For White the rank is mirrored, so rank 0 is always the mover's farthest rank. A
            // White pawn going to rank 8 becomes rank 0 and returns true.
            int rank = Square.RankOf(toSquare);
            if (piece.ColorOf() == PlayerColor.White)
            {
                rank = 8 - rank;
            }

            // Clearing FlipBit maps a White piece onto its Black counterpart, so one set of cases
            // serves both colors.
            switch (piece & ~Piece.FlipBit)
            {
                case Piece.BFU:
                case Piece.BKY:
                    return rank == 0;
                case Piece.BKE:
                    return rank <= 1;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 成ることができる手か (成れる駒が敵陣に入るか敵陣から出る)
        /// </summary>
        public static bool CanPromota(MoveData move)
        {
            PieceType pt = move.Piece.TypeOf();
            // Drops, already-promoted pieces, gold, king, no piece, and any FromSquare of NSQUARE
            // or more cannot promote.
            if (move.MoveType.HasFlag(MoveType.DROP) || move.Piece.IsPromoted() || pt == PieceType.KI || pt == PieceType.OU
                || pt == PieceType.NO_PIECE || move.FromSquare >= Square.NSQUARE)
            {
                return false;
            }

            // Entering or leaving the zone is enough. A Black silver moving from rank 2 to rank 3
            // may promote.
            return InZone(move.Piece.ColorOf(), move.FromSquare) || InZone(move.Piece.ColorOf(), move.ToSquare);
        }

        /// <summary>
        /// toSquare に動ける piece (動かす前の駒) の合法な盤上の手 (成は付けない)
        /// </summary>
        public static List<MoveData> CandidatesTo(SPosition pos, int toSquare, Piece piece)
        {
            var list = new List<MoveData>();
            // Every square holding exactly this piece is tried with a non-promoting move, and each
            // move passes the full IsValid check, including self-check. The result is an empty
            // list when none is legal.
            for (int sq = 0; sq < Square.NSQUARE; sq++)
            {
                if (pos.GetPiece(sq) == piece)
                {
                    var move = Kifu.BoardMove(pos, sq, toSquare, false);
                    if (IsValid(pos, move))
                    {
                        list.Add(move);
                    }
                }
            }

            return list;
        }

        static bool InZone(PlayerColor color, int sq)
        {
            int rank = Square.RankOf(sq);
            // Rank 0 is the first rank, so the zone is ranks 0–2 for Black and 6–8 for White.
            return color == PlayerColor.White ? rank >= 6 : rank <= 2;
        }

        /// <summary>
        /// 升目 sq が color の駒に利かされているか
        /// </summary>
        static bool IsAttacked(SPosition pos, int sq, PlayerColor color)
        {
            if (sq >= Square.NSQUARE)
            {
                return false;
            }

            // CanReach does not look at the piece on sq, so an attack counts whatever stands
            // there.
            for (int from = 0; from < Square.NSQUARE; from++)
            {
                Piece p = pos.GetPiece(from);
                if (p != Piece.NO_PIECE && p.ColorOf() == color && CanReach(pos, from, sq))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// from の駒が to に動けるか (途中の駒で遮られないか)。to の駒は見ない。
        /// </summary>
        static bool CanReach(SPosition pos, int from, int to)
        {
            Piece piece = pos.GetPiece(from);
            // The deltas are multiplied by -1 for White so the Black tables apply. A White pawn
            // moving from rank 2 to rank 3 gives dr = -1, which matches PawnSteps.
            int sign = piece.ColorOf() == PlayerColor.White ? -1 : 1;
            int df = (Square.FileOf(to) - Square.FileOf(from)) * sign;
            int dr = (Square.RankOf(to) - Square.RankOf(from)) * sign;
            if (df == 0 && dr == 0)
            {
                return false;
            }

            int[][] steps;
            int[][] slides = None;
            switch (piece & ~Piece.FlipBit)
            {
                case Piece.BFU: steps = PawnSteps; break;
                case Piece.BKY: steps = None; slides = PawnSteps; break;
                case Piece.BKE: steps = KnightSteps; break;
                case Piece.BGI: steps = SilverSteps; break;
                case Piece.BKA: steps = None; slides = Diagonal; break;
                case Piece.BHI: steps = None; slides = Orthogonal; break;
                case Piece.BUM: steps = Orthogonal; slides = Diagonal; break;
                case Piece.BRY: steps = Diagonal; slides = Orthogonal; break;
                case Piece.BOU: steps = KingSteps; break;
                // Any piece not listed above moves like a gold.
                default: steps = GoldSteps; break;
            }

            foreach (var s in steps)
            {
                if (s[0] == df && s[1] == dr)
                {
                    return true;
                }
            }

            foreach (var s in slides)
            {
                // n is the longer delta. A slide direction matches only when both deltas equal
                // that direction times n. A bishop with df 3 and dr -3 matches {1,-1}, while a
                // knight-shaped delta matches no slide.
                int n = Math.Max(Math.Abs(df), Math.Abs(dr));
                if (s[0] * n != df || s[1] * n != dr)
                {
                    continue;
                }

                // 途中の升目が空いているか
                int step = (s[1] * 9 + s[0]) * sign;
                // Only squares strictly between from and to are checked, so an adjacent target
                // passes at once.
                for (int sq = from + step, i = 1; i < n; i++, sq += step)
                {
                    if (pos.GetPiece(sq) != Piece.NO_PIECE)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
    }
}
