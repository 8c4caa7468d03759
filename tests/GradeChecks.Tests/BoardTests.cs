/*
 * Tests PCPBoard, and supplies Board and Opening, which the other test files reuse to build
 * positions. They check that Move crowns men and clears squares, and pin the values BalanceCheck
 * returns for several piece counts.
 */
using WpfApplication2;
using Xunit;

namespace GradeChecks.Tests
{
    public class BoardTests
    {
        internal static PCPBoard Board(params int[] squareAndValue)
        {
            int[] b = new int[32];
            // Arguments come in square, value pairs; squares not named stay 0, and a square named
            // twice keeps its last value.
            for (int i = 0; i < squareAndValue.Length; i += 2) b[squareAndValue[i]] = squareAndValue[i + 1];
            return new PCPBoard(b);
        }

        // White men on 0..11, black men on 20..31, as Game lays them out.
        internal static PCPBoard Opening()
        {
            int[] b = new int[32];
            for (int a = 0; a < 12; a++) { b[a] = 1; b[31 - a] = -1; }
            return new PCPBoard(b);
        }

        [Fact]
        public void MoveCrownsAndRemovesAndTheBalanceFollows()
        {
            PCPBoard board = Board(25, 1, 5, -1, 6, -1);
            Assert.Equal(1, board.BalanceCheck());
            // 29 is above 27, so the white man is crowned; below, 2 is under 4, so the black man
            // is crowned too.
            board.Move(25, 29);
            Assert.Equal(new[] { 0, 2 }, new[] { board.GetSqOcp(25), board.GetSqOcp(29) });
            board.Move(6, 2);
            Assert.Equal(-2, board.GetSqOcp(2));
            // A destination of -1 just empties the source square.
            board.Move(5, -1);
            Assert.Equal(0, board.GetSqOcp(5));
            // One king each gives 66, as one man each does below.
            Assert.Equal(66, board.BalanceCheck());
        }

        [Fact]
        public void BalanceCheckDrivesTheDrawOffersAndSurrenders()
        {
            Assert.Equal(0, Opening().BalanceCheck());
            Assert.Equal(66, Board(0, 1, 31, -1).BalanceCheck());
            // Three men to one gives -2, two to one gives -1, and the swapped counts give 2 and 1.
            Assert.Equal(-2, Board(0, 1, 1, 1, 2, 1, 31, -1).BalanceCheck());
            Assert.Equal(-1, Board(0, 1, 1, 1, 31, -1).BalanceCheck());
            Assert.Equal(2, Board(0, 1, 29, -1, 30, -1, 31, -1).BalanceCheck());
            Assert.Equal(1, Board(0, 1, 30, -1, 31, -1).BalanceCheck());
            // A king weighs more: five white men and a king against four black men is still -1.
            Assert.Equal(-1, Board(0, 1, 1, 1, 2, 1, 3, 1, 4, 1, 5, 2, 28, -1, 29, -1, 30, -1, 31, -1).BalanceCheck());
        }
    }
}
