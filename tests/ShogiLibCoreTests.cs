/*
 * Checks ShogiLib's core: reading a USI record into an SNotation and writing it back, move
 * legality through MoveCheck, making and unmaking a move, and SFEN for positions with pieces in
 * hand. Sq turns shogi file and rank numbers into square indexes, and Board and Drop build the
 * MoveData values fed to MoveCheck and Position.Move.
 */
using ShogiLib;
using Xunit;

namespace ShogiExplorer.Tests
{
    public class ShogiLibCoreTests
    {
        /// <summary>
        /// Five moves and then a resignation.
        /// </summary>
        const string Usi = "position startpos moves 7g7f 3c3d 8h2b+ 3a2b B*4e resign";
        const string Hirate = "lnsgkgsnl/1r5b1/ppppppppp/9/9/9/PPPPPPPPP/1B5R1/LNSGKGSNL b - 1";

        /// <summary>筋(1..9)と段(1..9)の升目</summary>
        static int Sq(int file, int rank)
        {
            // Sq(7, 7) becomes Make(2, 6): the 9-file maps to index 0 and rank 1 maps to 0.
            return Square.Make(9 - file, rank - 1);
        }

        [Fact]
        public void UsiRecordIsReadPlayedAndWrittenBack()
        {
            var notation = new SNotation();
            Sfen.LoadNotation(notation, Usi);

            // The resignation is not counted as a move. White, to move after move 5, resigns, so
            // Black wins.
            Assert.Equal(5, notation.Count);
            Assert.Equal(MoveType.Resign, notation.Result);
            Assert.Equal(PlayerColor.Black, notation.WinColor);

            notation.Last();
            Assert.False(notation.Next());
            // With 0 no move number is written; "w b" means White to move with a bishop in White's
            // hand.
            Assert.Equal("lnsgkg1nl/1r5s1/pppppp1pp/6p2/5B3/2P6/PP1PPPPPP/7R1/LNSGKGSNL w b",
                Sfen.PositionToString(notation.Position, 0));

            notation.First();
            Assert.Equal(Hirate, Sfen.PositionToString(notation.Position, 1));
            // The record writes back exactly as read, resignation included.
            Assert.Equal(Usi, Sfen.NotationToString(notation));
        }

        [Fact]
        public void IsValidChecksMovesDropsAndChecks()
        {
            var notation = new SNotation();
            // 5七の金は5五の飛車にピンされている。7八に歩、持ち駒に歩
            Sfen.LoadPosition(notation, "4k4/9/9/9/4r4/9/4G4/2P6/4K4 b P 1");
            var pos = notation.Position;

            // Moving along the file keeps the pinned gold between the rook and its own king.
            Assert.True(MoveCheck.IsValid(pos, Board(Sq(5, 7), Sq(5, 6), Piece.BKI)));
            Assert.False(MoveCheck.IsValid(pos, Board(Sq(5, 7), Sq(5, 5), Piece.BKI)));   // 2升は動けない
            Assert.False(MoveCheck.IsValid(pos, Board(Sq(5, 7), Sq(4, 6), Piece.BKI)));   // 自玉に王手
            Assert.False(MoveCheck.IsValid(pos, Board(Sq(5, 1), Sq(5, 2), Piece.WOU)));   // 手番でない

            Assert.True(MoveCheck.IsValid(pos, Drop(Sq(6, 4), Piece.BFU)));
            Assert.False(MoveCheck.IsValid(pos, Drop(Sq(7, 4), Piece.BFU)));             // 二歩
            Assert.False(MoveCheck.IsValid(pos, Drop(Sq(6, 1), Piece.BFU)));             // 行き所のない駒
            Assert.False(MoveCheck.IsValid(pos, Drop(Sq(6, 4), Piece.BKY)));             // 持っていない駒
        }

        [Fact]
        public void MoveThenUnMoveRestoresPositionAndHashKey()
        {
            var notation = new SNotation();
            Sfen.LoadNotation(notation, "position startpos moves 7g7f 3c3d");
            notation.Last();
            var pos = notation.Position;
            // Saved before Move, because Move changes pos in place.
            string sfen = Sfen.PositionToString(pos, 0);
            ulong key = pos.HashKey.Key();
            var last = pos.MoveLast;

            var move = Board(Sq(8, 8), Sq(2, 2), Piece.BKA);
            // The flags are added to the PIECE type that Board sets.
            move.MoveType |= MoveType.PROMOTE | MoveType.CAPUTURE;
            pos.Move(move);
            Assert.Equal(Piece.BUM, pos.GetPiece(Sq(2, 2)));
            // The captured bishop goes to Black's hand as a single KA.
            Assert.Equal(1, pos.GetBlackHand(PieceType.KA));
            Assert.NotEqual(key, pos.HashKey.Key());

            // UnMove is given the saved last move so MoveLast can return to that same instance.
            pos.UnMove(move, last);
            Assert.Equal(sfen, Sfen.PositionToString(pos, 0));
            Assert.Equal(key, pos.HashKey.Key());
            Assert.Same(last, pos.MoveLast);
        }

        [Fact]
        public void SfenOfPositionWithPiecesInHand()
        {
            var notation = new SNotation();
            Sfen.LoadNotation(notation, "position startpos moves 7g7f 3c3d 8h2b+ 3a2b");
            notation.Last();
            const string sfen = "lnsgkg1nl/1r5s1/pppppp1pp/6p2/9/2P6/PP1PPPPPP/7R1/LNSGKGSNL b Bb 5";
            // After four moves Black is to move at move 5, and each side holds one bishop.
            Assert.Equal(sfen, Sfen.PositionToString(notation.Position, 5));

            Sfen.LoadPosition(notation, sfen);
            Assert.Equal(1, notation.Position.GetWhiteHand(PieceType.KA));
            // Loading an SFEN starts the record at move 1 with no moves, hence " 1" and the
            // trailing "moves ". " 5" occurs only at the end of the SFEN, so Replace changes just
            // the move number.
            Assert.Equal("position sfen " + sfen.Replace(" 5", " 1") + " moves ", Sfen.NotationToString(notation));

            // 手番までの部分的な SFEN
            Sfen.LoadPosition(notation, "9/9/9/9/9/9/9/9/9 b");
            // A board and turn without hands or move number is accepted and yields no pieces.
            Assert.Equal(0, ExtPosition.NumberOfPieces(notation.Position));
        }

        static MoveData Board(int from, int to, Piece piece)
        {
            return new MoveData { MoveType = MoveType.PIECE, FromSquare = from, ToSquare = to, Piece = piece };
        }

        static MoveData Drop(int to, Piece piece)
        {
            return new MoveData { MoveType = MoveType.DROP, ToSquare = to, Piece = piece };
        }
    }
}
