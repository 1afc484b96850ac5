/*
 * Checks the command table on its own, without a window: which typed lines resolve to a command in
 * a given mode, and what help and completion return. Each test builds a fresh CommandClass. It
 * calls CreateCommandAll for a mode before querying that mode, except Normal, which is queried
 * straight after construction.
 */
using NetworkSimulator.data;
using Xunit;

namespace NetworkSimulator.Tests
{
    public class CommandClassTests
    {
        [Fact]
        public void CommandOfTheCurrentModeRunsAndOneOfAnotherModeDoesNot()
        {
            CommandClass commands = new CommandClass();
            // "en" resolves to the full word "enable". An answer starting with "%" is the error
            // form for a line that matches no command of the mode.
            Assert.Equal("enable", commands.GetRunCommand("en", AuthMode.Normal));
            Assert.StartsWith("%", commands.GetRunCommand("show clock", AuthMode.Normal));

            commands.CreateCommandAll(AuthMode.Enable);
            Assert.Equal("show clock", commands.GetRunCommand("sh clo", AuthMode.Enable));
            Assert.StartsWith("%", commands.GetRunCommand("hostname R1", AuthMode.Enable));
        }

        [Fact]
        public void AnchoredPatternKeepsShortCommandOutOfLongerOne()
        {
            CommandClass commands = new CommandClass();
            commands.CreateCommandAll(AuthMode.Interface);
            // Both lines must resolve exactly, so "shutdown" must not be matched inside the longer
            // "no shutdown".
            Assert.Equal("no shutdown", commands.GetRunCommand("no shutdown", AuthMode.Interface));
            Assert.Equal("shutdown", commands.GetRunCommand("shutdown", AuthMode.Interface));
        }

        [Fact]
        public void HelpForPartialWordListsOnlyMatchingEntriesOfTheMode()
        {
            CommandClass commands = new CommandClass();
            commands.CreateCommandAll(AuthMode.Enable);
            // "c?" after "sh" lists only the words of "show" that begin with "c", each with its
            // description.
            string help = commands.GetQuestionCommandList("sh c?", AuthMode.Enable);
            Assert.Contains("clock", help);
            Assert.Contains("Display the system clock", help);
            Assert.DoesNotContain("version", help);
            Assert.DoesNotContain("Border Gateway", commands.GetQuestionCommandList("?", AuthMode.Enable));
            commands.CreateCommandAll(AuthMode.Configuration);
            Assert.Contains("fastethernet", commands.GetQuestionCommandList("interface ?", AuthMode.Configuration));
            Assert.Equal("interface fastethernet ", commands.GetComplitaionCommand("interface fa"));
        }
    }
}
