/*
 * Runs Classify's opening classifier and its position search on two fixed USI move lists: a static
 * rook against ranging rook game and a double yagura game. Each classification builds a new
 * ShogiClassify, loads its data and only then classifies, so no classifier state carries between
 * calls. The search tests check which move a given SFEN position first appears after, and how the
 * Or condition differs from Normal.
 */
using Classify;
using Xunit;

namespace ShogiExplorer.Tests
{
    /// <summary>
    /// Classify through the calls the program makes: ShogiClassify with the data shipped beside Classify.dll
    /// (read with MONO_IOMAP=all), and PositionSearch.
    /// </summary>
    public class ClassifyTests
    {
        // 居飛車 (舟囲い) 対 四間飛車 (美濃囲い)
        const string Shiken = "position startpos moves 7g7f 3c3d 2g2f 4c4d 2f2e 2b3c 4i5h 8b4b 5i6h 5a6b "
            + "6h7h 6b7b 3i4h 7b8b 9g9f 7a7b 1g1f 4a5b";

        // 相矢倉
        const string Yagura = "position startpos moves 7g7f 3c3d 6g6f 4c4d 6i7h 4a3b 7i6h 3a4b 5g5f 5c5d "
            + "6h7g 4b3c 4i5h 6a5b 5h6g 5b4c 8h7i 2b3a 7i6h 3a4b 5i6i 5a4a 6i7i 4a3a 7i8h 3a2b";

        static ClassificationData Classifying(string usi)
        {
            var classify = new ShogiClassify();
            classify.LoadData(string.Empty);
            return classify.Classifying(usi);
        }

        [Fact]
        public void Classifying_StaticRookAgainstRangingRook_NamesOpeningsAndCastles()
        {
            // The whole game's Opening takes the ranging side's name, while Black's own opening is
            // recorded only as playing against a ranging rook.
            var data = Classifying(Shiken);

            Assert.Equal("四間飛車", data.Opening);
            Assert.Equal("対振り飛車", data.BlackOpening);
            Assert.Equal("四間飛車", data.WhiteOpening);
            Assert.Equal(new[] { "舟囲い" }, data.BlackCastle);
            Assert.Equal(new[] { "美濃囲い" }, data.WhiteCastle);

            // a move whose origin is mistyped ends the record there
            Assert.Equal("四間飛車", Classifying(Shiken + " 6I5h").Opening);
        }

        [Fact]
        public void Classifying_YaguraOnBothSides_BecomesATagOfTheWholeGame()
        {
            var data = Classifying(Yagura);

            // When both sides play yagura, the name goes to the whole game's Strategy and
            // BlackStrategy stays empty, while each side still gets its own castle.
            Assert.Equal("矢倉", data.Opening);
            Assert.Equal(new[] { "矢倉" }, data.Strategy);
            Assert.Empty(data.BlackStrategy);
            Assert.Equal(new[] { "矢倉囲い" }, data.BlackCastle);
            Assert.Equal(new[] { "矢倉囲い" }, data.WhiteCastle);
        }

        [Fact]
        public void Search_GivesTheMoveWhereThePositionFirstOccurs_OrMinusOne()
        {
            // ▲7六歩 △3四歩 の局面
            var param = new PositionSearchParam { Sfen = "lnsgkgsnl/1r5b1/pppppp1pp/6p2/9/2P6/PP1PPPPPP/1B5R1/LNSGKGSNL b - 3" };
            // The key is the position after 7g7f (move 1) and 3c3d (move 2), so Search returns 2.
            Assert.Equal(2, PositionSearch.Search(Shiken, param));

            // ▲2六歩 の局面は相矢倉には現れない
            param.Sfen = "lnsgkgsnl/1r5b1/pppppp1pp/6p2/9/2P4P1/PP1PPPP1P/1B5R1/LNSGKGSNL w - 4";
            // In Shiken this position follows its third move, 2g2f, so the result is 3.
            Assert.Equal(3, PositionSearch.Search(Shiken, param));
            Assert.Equal(-1, PositionSearch.Search(Yagura, param));
        }

        [Fact]
        public void Search_OrCondition_MatchesOnlyThePiecesOfTheKey()
        {
            // 後手の飛車が4二にいるだけの局面 (△4二飛 の後、先手番)
            var param = new PositionSearchParam { Sfen = "9/5r3/9/9/9/9/9/9/9 b - 1", SearchCond = PositionSearchCond.Or };
            // The key holds only a white rook on 4b. In Shiken it arrives with 8b4b, the eighth
            // move, so Or returns 8.
            Assert.Equal(8, PositionSearch.Search(Shiken, param));

            param.SearchCond = PositionSearchCond.Normal;
            // Normal compares the whole board, and this game never reaches an almost empty one.
            Assert.Equal(-1, PositionSearch.Search(Shiken, param));
        }
    }
}
