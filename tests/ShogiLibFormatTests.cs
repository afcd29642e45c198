/*
 * Checks ShogiLib's record formats against sample files under data/formats beside the test binary
 * and against short inline texts. LoadFile picks Csa for .csa and Kifu for the rest. FromString
 * reads KIF or KI2 text through Kifu. Results are mostly compared as USI text from
 * Sfen.NotationToString, so one expected line covers every format. Writing is checked by reading
 * KifuWriter and BODPosition output back in.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ShogiLib;
using Xunit;

namespace ShogiExplorer.Tests
{
    /// <summary>
    /// ShogiLib の読み書き: KIF, KI2, CSA の読み込み、KifuWriter (KIF/KI2) と BODPosition
    /// </summary>
    public class ShogiLibFormatTests
    {
        // data/formats/game.* の本譜
        const string GameUsi = "position startpos moves 7g7f 3c3d 8h2b+ 3a2b B*4e 6a5b 4e3d 2b3c 3d5f 8c8d 5f2c+ resign";

        static string DataPath(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "formats", name);
        }

        static SNotation LoadFile(string name, bool quick = false)
        {
            var notation = new SNotation();
            if (name.EndsWith(".csa"))
            {
                new Csa().Load(notation, DataPath(name));
            }
            else
            {
                // .ki2 files go through Kifu too, read as UTF-8.
                new Kifu(quick).Load(notation, DataPath(name), Encoding.UTF8);
            }

            return notation;
        }

        static SNotation FromString(string text)
        {
            var notation = new SNotation();
            // Used for KIF and KI2 text alike; the tests below feed it both.
            new Kifu(false).FromString(notation, text);
            return notation;
        }

        [Theory]
        [InlineData("game.kif")]
        [InlineData("game.ki2")]
        [InlineData("game.csa")]
        public void Load_SameGameInEachFormat_GivesSameRecordAndHeader(string name)
        {
            var notation = LoadFile(name);

            Assert.Equal(GameUsi, Sfen.NotationToString(notation));
            Assert.Equal("先手太郎", notation.BlackName);
            Assert.Equal("後手花子", notation.WhiteName);
            Assert.Equal("テスト棋戦", notation.GetInfo("棋戦"));
            Assert.Equal("角換わり", notation.GetInfo("戦型"));
            Assert.Equal("2024/01/02 10:00:00", notation.GetInfo("開始日時"));
            // Eleven moves; the resignation is not counted.
            Assert.Equal(11, notation.Count);
            Assert.Equal(PlayerColor.Black, notation.WinColor);
            Assert.Equal("初手のコメント", notation.MoveFirst.Children[0].Comment);
        }

        [Fact]
        public void Load_Kif_ReadsTimesCommentsAndVariation()
        {
            var notation = LoadFile("game.kif");

            // move2 is the second move's node, so its children are the third moves: the main line
            // and one variation.
            var move2 = notation.MoveFirst.Children[0].Children[0];
            Assert.Equal("対局前のコメント", notation.MoveFirst.Comment);
            Assert.Equal(new[] { "２二角成(88)", "２六歩(27)" }, move2.Children.Select(n => n.ToString(MoveStyle.Default)));
            Assert.Equal(TimeSpan.FromSeconds(4), move2.Children[0].TotalTime);
            // 3 seconds for the move and 4 seconds in total.
            Assert.Equal(" 0:03/00:00:04", Kifu.GetMoveTimeString(move2.Children[0]));
            Assert.Equal("同　銀(31)", move2.Children[0].Children[0].ToString(MoveStyle.Default));
            // The first child, the main line, is the current one after loading.
            Assert.Same(move2.Children[0], move2.ChildCurrent);
        }

        [Fact]
        public void Load_Quick_ReadsMainLineAndGameCommentOnly()
        {
            var notation = LoadFile("game.kif", true);

            Assert.Equal(GameUsi, Sfen.NotationToString(notation));
            // The quick reader keeps one child at the branch point and drops move comments but
            // keeps the game comment.
            Assert.Single(notation.MoveFirst.Children[0].Children[0].Children);
            Assert.Equal("対局前のコメント", notation.MoveFirst.Comment);
            Assert.Equal(string.Empty, notation.MoveFirst.Children[0].Comment);
        }

        [Fact]
        public void Load_ShiftJisKif_DecodesHeaderAndMoves()
        {
            // Re-encodes the UTF-8 sample as code page 932 bytes, so the same game is read from a
            // Shift_JIS stream.
            var bytes = Encoding.GetEncoding(932).GetBytes(File.ReadAllText(DataPath("game.kif"), Encoding.UTF8));
            var notation = new SNotation();

            new Kifu(false).Load(notation, new MemoryStream(bytes), Encoding.GetEncoding(932));

            Assert.Equal(GameUsi, Sfen.NotationToString(notation));
            Assert.Equal("先手太郎", notation.BlackName);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void KifuWriter_WrittenText_ReadsBackToSameTree(bool ki2)
        {
            var notation = LoadFile("game.kif");

            var text = new KifuWriter(ki2 ? new Ki2() : new Kifu(false)).ToString(notation);
            var back = FromString(text);

            Assert.Equal(GameUsi, Sfen.NotationToString(back));
            Assert.Equal("テスト棋戦", back.GetInfo("棋戦"));
            Assert.Equal("対局前のコメント", back.MoveFirst.Comment);
            Assert.Equal("初手のコメント", back.MoveFirst.Children[0].Comment);
            Assert.Equal(2, back.MoveFirst.Children[0].Children[0].Children.Count);
            // Move 6 is 6a5b. KI2 needs 右 to tell the two golds apart, while KIF names the source
            // square (61).
            Assert.Contains(ki2 ? "△５二金右" : "   6 ５二金(61)", text);
        }

        [Theory]
        [InlineData("５二金右", "6a5b")]
        [InlineData("５二金直", null)]
        public void Load_Ki2Modifier_ChoosesThePiece(string move, string usi)
        {
            var notation = FromString("▲７六歩 △３四歩 ▲２二角成 △同　銀 ▲４五角 △" + move);

            // 右 picks the gold on 6一 (6a5b). No gold can reach 5二 by 直, so reading stops and the
            // record ends at B*4e.
            var expected = "position startpos moves 7g7f 3c3d 8h2b+ 3a2b B*4e" + (usi == null ? string.Empty : " " + usi);
            Assert.Equal(expected, Sfen.NotationToString(notation));
        }

        /// <summary>
        /// 投了 as move 3 is Black resigning, so White wins. 中断 gives no winner and 千日手 a draw. KI2
        /// summary lines name the winner or the side that lost by a foul.
        /// </summary>
        [Theory]
        [InlineData("   1 ７六歩(77)\n   2 ３四歩(33)\n   3 投了", PlayerColor.White)]
        [InlineData("   1 ７六歩(77)\n   2 中断", PlayerColor.None)]
        [InlineData("   1 ７六歩(77)\n   2 千日手", PlayerColor.Draw)]
        [InlineData("▲７六歩 △３四歩\nまで2手で後手の勝ち", PlayerColor.White)]
        [InlineData("▲７六歩\nまで1手で時間切れにより先手の勝ち", PlayerColor.Black)]
        [InlineData("▲７六歩\nまで1手で先手の反則負け", PlayerColor.White)]
        public void Load_ResultLine_SetsWinColor(string text, PlayerColor winner)
        {
            Assert.Equal(winner, FromString(text).WinColor);
        }

        /// <summary>
        /// After Black's 7776FU, %TORYO is White resigning, so Black wins. %+ILLEGAL_ACTION is a
        /// foul by Black and %- a foul by White.
        /// </summary>
        [Theory]
        [InlineData("PI\n+\n+7776FU\n%TORYO", PlayerColor.Black)]
        [InlineData("PI\n+\n+7776FU\n%+ILLEGAL_ACTION", PlayerColor.White)]
        [InlineData("PI\n+\n+7776FU\n%-ILLEGAL_ACTION", PlayerColor.Black)]
        public void LoadFromString_CsaResult_SetsWinColor(string text, PlayerColor winner)
        {
            var notation = new SNotation();

            new Csa().LoadFromString(notation, text);

            Assert.Equal(winner, notation.WinColor);
        }

        [Fact]
        public void LoadFromString_CsaPositionLines_SetBoardHandsAndTurn()
        {
            var notation = new SNotation();

            new Csa().LoadFromString(notation, "P1 *  *  *  * -OU *  *  *  * \nP+53KI00KI\nP-00AL\n+\n+0052KI\n%TSUMI");

            // Black gets the gold on 5三 and one in hand; P-00AL gives White every piece left.
            // Gold: 4 - 1 on the board - 1 in Black's hand = 2 for White. The drop +0052KI becomes
            // G*5b.
            Assert.Equal("position sfen 4k4/9/4G4/9/9/9/9/9/9 b G2r2b2g4s4n4l18p 1 moves G*5b", Sfen.NotationToString(notation));
        }

        [Fact]
        public void Load_HandicapKif_StartsWithUpperHand()
        {
            var notation = FromString("手合割：香落ち\n下手：A\n上手：B\n   1 ３四歩(33)\n   2 ７六歩(77)");

            // 下手 is read as Black, and the first move belongs to 上手.
            Assert.Equal(Handicap.KYO, notation.Handicap);
            Assert.Equal("A", notation.BlackName);
            Assert.Equal(2, notation.Count);
            Assert.Equal("香落ち", Handicap.KYO.ToKifuString());
            // Even games have no handicap text.
            Assert.Equal(string.Empty, Handicap.HIRATE.ToKifuString());
        }

        [Fact]
        public void BODPosition_AndKifWithDiagram_ReadBackToSamePosition()
        {
            var notation = new SNotation();
            Sfen.LoadNotation(notation, "position sfen 4k4/9/4P4/9/9/9/9/9/4K4 b G2p 1 moves G*5b");
            notation.Last();

            var bod = new BODPosition(new Kifu(false)).PositionToString(notation);
            var back = FromString(new KifuWriter(new Kifu(false)).ToString(notation));

            Assert.Contains("| ・ ・ ・ ・v玉 ・ ・ ・ ・|一", bod);
            Assert.Contains("後手の持駒：歩二", bod);
            // After G*5b, the diagram shows move 1 and White's two pawns in hand.
            Assert.Contains("手数＝1  ▲５二金打  まで", bod);
            // A KIF written with its starting diagram reads back to the same start and moves.
            Assert.Equal(Sfen.NotationToString(notation), Sfen.NotationToString(back));
        }
    }
}
