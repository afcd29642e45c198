/*
 * Records when pieces first reach each square in a sequence of shogi moves, plus marker move
 * numbers for rook moves, bishop captures and king positions. SetData(Position) clears the record,
 * seeds every occupied square with move number 0 and resets each marker to int.MaxValue, meaning
 * "not yet seen". SetData(IEnumerable<IMove>) then replays the moves by zero-based index, adding
 * only new square and piece pairs and lowering a marker only when an earlier index qualifies.
 * GetData reads the record back and returns int.MaxValue for pairs never seen. If the position is
 * not seeded first, the king positions and markers keep their default values instead of the
 * sentinel.
 */
using System.Collections.Generic;

namespace Classify {
    /// <summary>
    /// 盤面と駒の配置の記録クラス。
    /// </summary>
    class MovePiecePositionHistory {

        /// <summary>
        /// King positions are updated only for move indices 0 through 39, so they end up holding
        /// each king's last destination within that range.
        /// </summary>
        const int CheckMove = 40;   // 玉の位置を記録する手数

        /// <summary>
        /// Maps a square and piece pair to the first move index at which it appeared; pieces from
        /// the initial position hold 0, the same number the first move gets.
        /// </summary>
        Dictionary<PiecePos, int> history = new Dictionary<PiecePos, int>();

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public MovePiecePositionHistory() {
        }

        /// <summary>
        /// 履歴情報を取得する。
        /// </summary>
        public Dictionary<PiecePos, int> History {
            get {
                // Hands out the live dictionary, so changes made by a caller alter this record
                // directly.
                return history;
            }
        }

        /// <summary>
        /// 40手目の先手玉の位置
        /// </summary>
        public Square BlackKingPos40 { get; set; }

        /// <summary>
        /// 40手目の後手玉の位置
        /// </summary>
        public Square WhiteKingPos40 { get; set; }

        /// <summary>
        /// 角交換の手数
        /// </summary>
        public int Kakukoukan { get; set; }

        /// <summary>
        /// 先手の飛車が２筋に移動した時の手数。
        /// </summary>
        public int BlackRookTate { get; set; }

        /// <summary>
        /// 後手の飛車が８筋に移動した時の手数。
        /// </summary>
        public int WhiteRookTate { get; set; }

        /// <summary>
        /// 飛車が中飛車に移動した時の手数。
        /// </summary>
        public int BlackRookNaka { get; set; }

        /// <summary>
        /// 飛車が四間飛車に移動した時の手数。
        /// </summary>
        public int BlackRookSiken { get; set; }

        /// <summary>
        /// 飛車が三間飛車に移動した時の手数。
        /// </summary>
        public int BlackRookSanken { get; set; }

        /// <summary>
        /// 飛車が向かい飛車に移動した時の手数。
        /// </summary>
        public int BlackRookMukai { get; set; }

        /// <summary>
        /// 飛車が右四間飛車に移動した時の手数。
        /// </summary>
        public int BlackRookMigisiken { get; set; }

        /// <summary>
        /// 飛車で角を取った時の手数。
        /// </summary>
        public int BlackCaptureBishop { get; set; }

        /// <summary>
        /// 飛車が振り飛車に移動した時の手数
        /// </summary>
        public int BlackFuribisya { get; set; }

        /// <summary>
        /// 飛車が中飛車に移動した時の手数。
        /// </summary>
        public int WhiteRookNaka { get; set; }

        /// <summary>
        /// 飛車が四間飛車に移動した時の手数。
        /// </summary>
        public int WhiteRookSiken { get; set; }

        /// <summary>
        /// 飛車が三間飛車に移動した時の手数。
        /// </summary>
        public int WhiteRookSanken { get; set; }

        /// <summary>
        /// 飛車が向かい飛車に移動した時の手数。
        /// </summary>
        public int WhiteRookMukai { get; set; }

        /// <summary>
        /// 飛車が右四間飛車に移動した時の手数。
        /// </summary>
        public int WhiteRookMigisiken { get; set; }

        /// <summary>
        /// 飛車で角を取った時の手数。
        /// </summary>
        public int WhiteCaptureBishop { get; set; }

        /// <summary>
        /// 飛車が振り飛車に移動した時の手数
        /// </summary>
        public int WhiteFuribisya { get; set; }

        /// <summary>
        /// 局面を指定して履歴情報をクリヤして、初期配置を設定する。
        /// </summary>
        /// <param name="pos"></param>
        public void SetData(Position pos) {
            // Clearing first keeps the Add calls below from throwing on pairs left over from an
            // earlier call.
            history.Clear();
            for(var sq = Square.SQ_91; sq < Square.Nb; sq++) {
                if(pos.Board[(int)sq] != Piece.NoPiece) {
                    history.Add(new PiecePos(sq, pos.Board[(int)sq]), 0);
                }
            }

            // Seeding from the position means a king that does not move before index 40 keeps its
            // starting square.
            BlackKingPos40 = pos.BlackKingPos;
            WhiteKingPos40 = pos.WhiteKingPos;
            // int.MaxValue marks "never happened"; the number < field tests in the move replay
            // rely on it so that the first qualifying move wins.
            Kakukoukan = int.MaxValue;
            BlackRookTate = int.MaxValue;
            WhiteRookTate = int.MaxValue;
            BlackRookNaka = int.MaxValue;
            BlackRookSiken = int.MaxValue;
            BlackRookSanken = int.MaxValue;
            BlackRookMukai = int.MaxValue;
            BlackRookMigisiken = int.MaxValue;
            BlackCaptureBishop = int.MaxValue;
            BlackFuribisya = int.MaxValue;
            WhiteRookNaka = int.MaxValue;
            WhiteRookSiken = int.MaxValue;
            WhiteRookSanken = int.MaxValue;
            WhiteRookMukai = int.MaxValue;
            WhiteRookMigisiken = int.MaxValue;
            WhiteCaptureBishop = int.MaxValue;
            WhiteFuribisya = int.MaxValue;
        }

        /// <summary>
        /// 指し手の列挙子を指定して履歴情報をセットする。
        /// </summary>
        /// <param name="moves"></param>
        public void SetData(IEnumerable<IMove> moves) {
            // Zero-based index of the current entry: the first entry is 0, the second 1, and so
            // on.
            int number = 0;
            foreach (var item in moves) {
                // 指し手の検証
                if (item.IsMove() && item.MoveFlag != MoveFlag.Pass) {
                    // A promoting move is recorded under the piece with PromotionFlag set, so the
                    // piece's arrival is keyed by its promoted form.
                    Piece p = item.Piece;
                    if (item.MoveFlag.HasFlag(MoveFlag.PromotionFlag)) { // 成の場合
                        p |= Piece.PromotionFlag;
                    }

                    // 初めて現れた配置の場合
                    var pp = new PiecePos(item.To, p);
                    // A pair seeded from the initial position already holds 0, so a piece that
                    // later returns to its starting square keeps 0.
                    if (!history.ContainsKey(pp)) {
                        // Only the first move that reaches a given square and piece is kept, so
                        // later repeats do not move the recorded number.
                        history[pp] = number;
                    }

                    // 飛車が対象の特別な場合を記録する。

                    // 先手の飛車の場合
                    if (p == Piece.BRook) {
                        // File index 7 is the second file and file 1 is the eighth, matching the
                        // descriptions of these fields.
                        if (item.To.FileOf() == 7 && number < BlackRookTate) {
                            // 飛車が２筋に移動した場合
                            BlackRookTate = number;
                        }

                        // 飛車で角を取った場合
                        if (item.CapturePiece.TypeOf() == PieceType.Bishop && number < BlackCaptureBishop) {
                            // Compares only the piece type of the captured piece, so its colour
                            // does not matter.
                            BlackCaptureBishop = number;
                        }

                        // 先手が振り飛車にした場合
                        if (item.From.RankOf() == 7) {
                            // Requires the rook to start from rank index 7 and to land on a file
                            // index of 3 or less; drops are not excluded here, unlike in the block
                            // below.
                            if (item.To.FileOf() <= 3 && number < BlackFuribisya) {
                                BlackFuribisya = number;
                            }
                        }

                        // 移動した場合
                        if (item.MoveFlag != MoveFlag.Drop) {
                            // Drops are skipped, so only a rook that moves from rank index 7 to
                            // one of the named squares sets these markers.
                            if (item.From.RankOf() == 7) {
                                // Each target square has its own marker. For example, a rook
                                // reaching SQ_58 at index 12 and again at index 30 leaves
                                // BlackRookNaka at 12.
                                if (item.To == Square.SQ_58 && number < BlackRookNaka) {
                                    BlackRookNaka = number;
                                }

                                if (item.To == Square.SQ_68 && number < BlackRookSiken) {
                                    BlackRookSiken = number;
                                }

                                if (item.To == Square.SQ_78 && number < BlackRookSanken) {
                                    BlackRookSanken = number;
                                }

                                if (item.To == Square.SQ_88 && number < BlackRookMukai) {
                                    BlackRookMukai = number;
                                }

                                if (item.To == Square.SQ_48 && number < BlackRookMigisiken) {
                                    BlackRookMigisiken = number;
                                }
                            }
                        }

                        // 後手の飛車の場合
                    } else if (p == Piece.WRook) {
                        // This mirrors the black case, with file index 1 used in place of 7.
                        if (item.To.FileOf() == 1 && number < WhiteRookTate) {
                            // 飛車が８筋に移動した場合
                            WhiteRookTate = number;
                        }

                        // 飛車で角を取った場合
                        if (item.CapturePiece.TypeOf() == PieceType.Bishop && number < WhiteCaptureBishop) {
                            // As for black, any captured bishop counts, whatever its colour.
                            WhiteCaptureBishop = number;
                        }

                        // 後手が振り飛車にした場合
                        if (item.From.RankOf() == 1) {
                            // This mirrors the black test: the rook must start from rank index 1
                            // and land on a file index of 5 or more.
                            if (item.To.FileOf() >= 5 && number < WhiteFuribisya) {
                                WhiteFuribisya = number;
                            }
                        }

                        // 移動した場合
                        if (item.MoveFlag != MoveFlag.Drop) {
                            // Drops are skipped here as well, and only moves from rank index 1 are
                            // considered.
                            if (item.From.RankOf() == 1) {
                                // Each white target square keeps only the earliest index at which
                                // a rook arrived there.
                                if (item.To == Square.SQ_52 && number < WhiteRookNaka) {
                                    WhiteRookNaka = number;
                                }

                                if (item.To == Square.SQ_42 && number < WhiteRookSiken) {
                                    WhiteRookSiken = number;
                                }

                                if (item.To == Square.SQ_32 && number < WhiteRookSanken) {
                                    WhiteRookSanken = number;
                                }

                                if (item.To == Square.SQ_22 && number < WhiteRookMukai) {
                                    WhiteRookMukai = number;
                                }

                                if (item.To == Square.SQ_62 && number < WhiteRookMigisiken) {
                                    WhiteRookMigisiken = number;
                                }
                            }
                        }
                    }

                    // 玉の位置を計算する
                    if (number < CheckMove) {
                        // Later king moves within range overwrite earlier ones. For example, king
                        // moves at indices 10 and 45 leave the destination from index 10.
                        if (item.Piece == Piece.BKing) {
                            BlackKingPos40 = item.To;
                        }

                        if (item.Piece == Piece.WKing) {
                            WhiteKingPos40 = item.To;
                        }
                    }

                    // 角を取った時の検証(角交換戦法の時)
                    if (item.CapturePiece == Piece.BBishop || item.CapturePiece == Piece.WBishop) {
                        // Records the first bishop capture by either side, whatever piece made the
                        // capture.
                        if (Kakukoukan > number) {
                            // For example, bishop captures at indices 21 and 22 leave Kakukoukan
                            // at 21.
                            Kakukoukan = number;
                        }
                    }
                }

                // The number advances for every entry, including passes and non-moves, so it stays
                // the move's index in the sequence.
                number++;
            }
        }

        /// <summary>
        /// 駒の配置を指定して履歴情報をセットする。
        /// </summary>
        /// <param name="sq">マス</param>
        /// <param name="piece">駒</param>
        /// <param name="number">手数</param>
        public void SetData(Square sq, Piece piece, int number) {
            // Throws if that square and piece pair is already recorded.
            history.Add(new PiecePos(sq, piece), number);
        }

        /// <summary>
        /// 駒の配置を指定して手数を取得する。
        /// </summary>
        /// <param name="sq">マス</param>
        /// <param name="piece">駒</param>
        /// <returns>手数(指定した配置が見つからない場合は、int の最大値を返す。)</returns>
        public int GetData(Square sq, Piece piece) {
            // Receives the stored move index when the pair is found.
            int number;
            if (history.TryGetValue(new PiecePos(sq, piece), out number)) {
                // The stored index may be 0, which cannot tell an initial piece apart from the
                // first move.
                return number;
            } else {
                // Returns the same sentinel used for unset markers, so an absent pair compares as
                // later than any recorded move.
                return int.MaxValue;
            }
        }
    }
}
