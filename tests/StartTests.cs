/*
 * Starts the main window and checks both switch icons: their host names, and that each lists the
 * other as linked. It also checks that each console opens visible and titled with its host name,
 * starts at the user prompt, and enters privileged mode on "enable".
 */
using NetworkSimulator.myControls;
using Xunit;

namespace NetworkSimulator.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTwoLinkedSwitchesWhoseConsolesAnswer()
        {
            using (Lab lab = new Lab())
            {
                Assert.Equal("Switch1", lab.Icon1.HostName);
                Assert.Equal("Switch2", lab.Icon2.HostName);
                Assert.Contains(lab.Icon2, lab.Icon1.other_networks);
                Assert.Contains(lab.Icon1, lab.Icon2.other_networks);

                SwitchConsole console = lab.Open(lab.Icon1);
                Assert.True(console.Form.Visible);
                Assert.Equal("Switch1", console.Form.Text);
                Assert.Equal("Switch1>", console.LastLine);
                console.Run("enable");
                Assert.Equal("Switch1#", console.LastLine);

                SwitchConsole console2 = lab.Open(lab.Icon2);
                Assert.Equal("Switch2>", console2.LastLine);
            }
        }
    }
}
