using System;
using System.Collections;
using System.IO;
using WpfApplication2;
using Xunit;

// Debug writes one log file from static state, as the program's single UI thread does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GradeChecks.Tests
{
    public class DebugTests
    {
        [Fact]
        public void TheComputerPlayerLogsItsWorkNestedByItsCallers()
        {
            string log = AppDomain.CurrentDomain.BaseDirectory + "debug.log";
            long start = File.Exists(log) ? new FileInfo(log).Length : 0;
            new PCPMovesList(new PCPGrades(new double[] { 0.5, 0.25, 0.5, 0.25, 10, 5, 1.0, 0.25, 0.10 }),
                BoardTests.Opening(), new ArrayList { 1 }, false);
            string text;
            using (FileStream f = File.OpenRead(log))
            {
                f.Seek(start, SeekOrigin.Begin);
                text = new StreamReader(f).ReadToEnd();
            }
            string[] lines = text.Split(Environment.NewLine);
            // The depth the log is at before this list is built is kept by Debug from earlier posts.
            int w = Array.FindIndex(lines, l => l.EndsWith("FILL UP MOVES: WHITE"));
            string indent = lines[w].Substring(16, lines[w].IndexOf('-') - 16);
            Assert.Equal("PCPMovesList    " + indent + "\tCalcMoves(True)", lines[w + 1]);
            Assert.Equal("PCPMovesList    " + indent + "\t\t*** list[0]", lines[w + 2]);
            Assert.StartsWith("PCPMove         " + indent + "\t\t\t", lines[w + 3]);
            int b = Array.FindIndex(lines, l => l.EndsWith("FILL UP MOVES: BLACK"));
            Assert.StartsWith("PCPMovesList    " + indent + "---", lines[b]);
            Assert.Equal("PCPMovesList    " + indent + "\tCalcMoves(False)", lines[b + 1]);
        }
    }
}
