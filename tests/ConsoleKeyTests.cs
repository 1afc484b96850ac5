/*
 * Sends Return, Backspace and "?" through the console's window procedure and checks the text box.
 * Each Return leaves the typed line and the answer on their own lines, and Backspace stops at the
 * prompt. Help prints one column of padded words and then redraws the prompt with the words typed
 * so far.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace NetworkSimulator.Tests
{
    /// <summary>
    /// Return, Backspace and "?" as the console's window procedure receives them.
    /// </summary>
    public class ConsoleKeyTests
    {
        [Fact]
        public void ReturnLeavesEachAnswerAndPromptOnItsOwnLine()
        {
            using (Lab lab = new Lab())
            {
                SwitchConsole console = lab.Open(lab.Icon1);
                console.RunAll("en", "conf t");
                // The first element is empty, so the box holds a blank line above the first
                // prompt.
                Assert.Equal(new[] { "", "Switch1>en", "Switch1#conf t", "Enter configuration commands, one per line.  End with CNTL/Z.", "Switch1(config)#" }, console.Box.Lines);
            }
        }

        [Fact]
        public void BackspaceErasesTypedTextButNotThePrompt()
        {
            using (Lab lab = new Lab())
            {
                SwitchConsole console = lab.Open(lab.Icon1);
                console.Type("x");
                console.Press(Keys.Back);
                Assert.Equal("Switch1>", console.LastLine);
                // A second Backspace with nothing typed leaves the prompt whole, and a line typed
                // afterwards still runs.
                console.Press(Keys.Back);
                Assert.Equal("Switch1>", console.LastLine);
                console.Run("enable");
                Assert.Equal("Switch1#", console.LastLine);
            }
        }

        [Fact]
        public void HelpListsWordsPaddedToOneColumnAndRedrawsTheLine()
        {
            using (Lab lab = new Lab())
            {
                SwitchConsole console = lab.Open(lab.Icon1);
                console.Run("enable");
                string help = console.Run("show ?");
                Assert.Contains("Exec commands:", help);
                Font font = new Font("ＭＳ ゴシック", 9);
                // Trailing spaces are measured too, so each width covers a word plus the padding
                // that follows it.
                StringFormat trailing = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);
                int words = 0;
                using (Graphics g = console.Box.CreateGraphics())
                {
                    foreach (string line in help.Split('\n'))
                    {
                        if (line.StartsWith("   "))
                        {
                            words++;
                            // Each help entry is indented by three spaces. The search from index 3
                            // finds the space after the word, and the loop skips the padding up to
                            // the description.
                            int column = line.IndexOf(' ', 3);
                            while (line[column] == ' ')
                            {
                                column++;
                            }
                            Assert.InRange(g.MeasureString(line.Substring(3, column - 3), font, int.MaxValue, trailing).Width, 145f, 165f);
                        }
                    }
                }
                // Six entries are expected for "show" in privileged mode, and the line is redrawn
                // as typed, without the "?".
                Assert.Equal(6, words);
                Assert.Equal("Switch1#show ", console.LastLine);
            }
        }
    }
}
