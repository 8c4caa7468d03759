using System;
using System.Collections;
using WpfApplication2;
using Xunit;

namespace GradeChecks.Tests
{
    // Squares run four to a row from white's side: row r holds 4r..4r+3, and a square's diagonal
    // neighbours are on the rows next to it. White men move to higher squares, black men to lower.
    public class ComputerPlayerTests
    {
        // MainWindow's values.
        static readonly PCPGrades grades = new PCPGrades(new double[] { 0.5, 0.25, 0.5, 0.25, 10, 5, 1.0, 0.25, 0.10 });

        // As Game.CreateMoves builds it: index 0 of the previous moves is the level.
        static PCPMovesList Moves(PCPBoard board, int level, bool whiteTurn)
        {
            return new PCPMovesList(grades, board, new ArrayList { level }, whiteTurn);
        }

        static PCPMove Choice(PCPBoard board, int level, bool whiteTurn)
        {
            PCPMovesList list = Moves(board, level, whiteTurn);
            return list.GetSelection(list.topChoice, whiteTurn);
        }

        [Fact]
        public void EachLevelPlaysALegalOpeningMoveForBlack()
        {
            int[][] legal = { new[] { 20, 16 }, new[] { 20, 17 }, new[] { 21, 17 }, new[] { 21, 18 },
                              new[] { 22, 18 }, new[] { 22, 19 }, new[] { 23, 19 } };
            for (int level = 1; level <= 3; level++)
            {
                PCPBoard board = BoardTests.Opening();
                PCPMove move = Choice(board, level, false);
                Assert.Contains(legal, m => m[0] == move.GetSrc() && m[1] == move.GetDst());
                Assert.Equal(0, move.GetCaptMove());
                PCPBoard after = board.Copy(move.changesSq);
                Assert.Equal(0, after.GetSqOcp(move.GetSrc()));
                Assert.Equal(-1, after.GetSqOcp(move.GetDst()));
            }
        }

        [Fact]
        public void ACaptureIsForcedAndADoubleJumpIsReturnedWhole()
        {
            // The man on 0 could step to 4, but the man on 9 can jump 13 to 18, then 22 to 27.
            PCPBoard board = BoardTests.Board(0, 1, 9, 1, 13, -1, 22, -1, 30, -1);
            PCPMovesList list = Moves(board, 1, true);
            PCPMove move = list.GetSelection(list.topChoice, true);
            Assert.Throws<ArgumentOutOfRangeException>(() => list.GetSelection(1, true));
            Assert.Equal(9, move.GetSrc());
            Assert.Equal(18, move.GetDst());
            Assert.Equal(1, move.GetCaptMove());
            Assert.Equal(27, move.GetCaptMove(0));
            Assert.True(move.changesSq.Count > 2);
            PCPBoard after = board.Copy(move.changesSq);
            Assert.Equal(new[] { 0, 0, 0, 0, 1, -1 },
                new[] { after.GetSqOcp(9), after.GetSqOcp(13), after.GetSqOcp(18), after.GetSqOcp(22), after.GetSqOcp(27), after.GetSqOcp(30) });
        }

        [Fact]
        public void AJumpThatCrownsEndsTheMove()
        {
            // 21 jumps 26 to 30 and is crowned there; as a king it could go on over 27 to 23.
            PCPBoard board = BoardTests.Board(21, 1, 26, -1, 27, -1);
            PCPMove move = Choice(board, 2, true);
            Assert.Equal(30, move.GetDst());
            Assert.Equal(0, move.GetCaptMove());
            PCPBoard after = board.Copy(move.changesSq);
            Assert.Equal(2, after.GetSqOcp(30));
            Assert.Equal(-1, after.GetSqOcp(27));
        }

        [Fact]
        public void AKingStepsAndJumpsBackwards()
        {
            PCPMove step = Choice(BoardTests.Board(31, 2, 4, -1), 1, true);
            Assert.Equal(new[] { 31, 27 }, new[] { step.GetSrc(), step.GetDst() });

            // Back over 27 to 22, then on over 18 to 13, not back over 27 to the empty 31: a
            // jumped piece is never jumped twice.
            PCPBoard board = BoardTests.Board(31, 2, 27, -1, 18, -1, 4, -1);
            PCPMove jump = Choice(board, 1, true);
            Assert.Equal(new[] { 31, 22, 1, 13 }, new[] { jump.GetSrc(), jump.GetDst(), jump.GetCaptMove(), jump.GetCaptMove(0) });
            PCPBoard after = board.Copy(jump.changesSq);
            Assert.Equal(new[] { 0, 0, 0, 2 }, new[] { after.GetSqOcp(31), after.GetSqOcp(27), after.GetSqOcp(18), after.GetSqOcp(13) });
        }

        [Fact]
        public void LevelOneTakesTheBetterScoredStep()
        {
            // 5 to 9, listed first, can be jumped by the man on 12; 5 to 10 is safe.
            PCPMove move = Choice(BoardTests.Board(5, 1, 12, -1), 1, true);
            Assert.Equal(10, move.GetDst());
        }

        [Fact]
        public void LevelTwoMovesAPieceThatWouldBeJumpedWhereItStands()
        {
            // The man on 13 can be jumped by 17; level 1 still prefers 1 to 4, level 2 saves 13.
            PCPBoard board = BoardTests.Board(1, 1, 13, 1, 17, -1, 20, -1);
            Assert.Equal(1, Choice(board, 1, true).GetSrc());
            PCPMove move = Choice(board, 2, true);
            Assert.Equal(new[] { 13, 18 }, new[] { move.GetSrc(), move.GetDst() });

            // Staying, 13 has its row grade, less dz for 17 and edible; a man on 10, where 17
            // would land, protects it instead.
            PCPStay stay = new PCPStay(grades, board, 13, 0);
            Assert.Equal(0.25 - 0.5 - 5, stay.GetScore(), 9);
            stay = new PCPStay(grades, BoardTests.Board(10, 1, 13, 1, 17, -1), 13, 0);
            Assert.Equal(new[] { 1, 10 }, new[] { stay.GetProt(), stay.GetProtId(0) });
            Assert.Equal(0.25 - 0.5 + 0.5, stay.GetScore(), 9);
        }

        [Fact]
        public void LevelThreeChoosesTheSameMoveForEitherColour()
        {
            // The board turned half round with the colours swapped: black's choice must mirror white's.
            int[] b = new int[32];
            b[11] = 1; b[19] = 2; b[6] = -1; b[13] = -1;
            int[] mirror = new int[32];
            for (int i = 0; i < 32; i++) mirror[31 - i] = -b[i];
            PCPMove white = Choice(new PCPBoard(b), 3, true);
            PCPMove black = Choice(new PCPBoard(mirror), 3, false);
            Assert.Equal(new[] { 31 - white.GetSrc(), 31 - white.GetDst() }, new[] { black.GetSrc(), black.GetDst() });
        }
    }
}
