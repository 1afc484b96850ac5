/*
 * Runs both switches of the start window, each through its own console, and checks how one
 * switch's settings show on the other across their FastEthernet0/1 link. The tests cover RIP
 * configuration and learned routes, ping against connected routes, and the line protocol under
 * differing fixed speeds. They also check the data the icon takes from its console and what
 * survives a restart. Each test gets a fresh Lab with both consoles already opened.
 */
using System;
using System.Windows.Forms;
using NetworkSimulator.myControls;
using Xunit;

namespace NetworkSimulator.Tests
{
    /// <summary>
    /// The two switches of the start, linked on FastEthernet0/1.
    /// </summary>
    public class LinkTests : IDisposable
    {
        readonly Lab lab = new Lab();
        readonly SwitchConsole console1;
        readonly SwitchConsole console2;

        public LinkTests()
        {
            console1 = lab.Open(lab.Icon1);
            console2 = lab.Open(lab.Icon2);
        }

        public void Dispose()
        {
            lab.Dispose();
        }

        /// <summary>
        /// Returns the first line of the screen that begins with the given text, or an empty string
        /// when no line does.
        /// </summary>
        static string Line(string screen, string start)
        {
            foreach (string line in screen.Split(new[] { "\r\n" }, StringSplitOptions.None))
            {
                if (line.StartsWith(start))
                {
                    return line;
                }
            }
            return "";
        }

        [Fact]
        public void RipIsConfiguredAndShown()
        {
            console1.RunAll("enable", "conf t", "interface fa 0/1", "ip address 192.168.1.1 255.255.255.0", "exit");
            console1.RunAll("router rip", "version 2", "network 192.168.1.0", "network 10.0.0.0", "distance 100", "no network 10.0.0.0", "end");
            string protocols = console1.Run("show ip protocols");
            Assert.Contains("Default version control: send version 2, receive version 2", protocols);
            Assert.Contains("    FastEthernet0/1        2     2", protocols);
            Assert.Contains("Routing for Networks:\r\n    192.168.1.0\r\n  Routing Information Sources:", protocols);
            // "distance 100" changes the default distance that is shown.
            Assert.Contains("Distance: (default is 100", protocols);
            Assert.Contains("router rip\r\n version 2\r\n network 192.168.1.0\r\n!", console1.Run("show running-config"));
        }

        [Fact]
        public void LinkedSwitchesSharingARipNetworkLearnEachOthersNetworks()
        {
            // Switch1's list of linked icons also holds an extra icon that was never configured.
            lab.Icon1.other_networks.Add(new rPictureBox());
            console1.RunAll("enable", "conf t", "router rip", "network 192.168.1.0", "network 10.0.0.0");
            console2.RunAll("enable", "conf t", "router rip", "network 192.168.1.0", "network 172.16.0.0", "end");
            console1.RunAll("network 192.168.1.0", "end");
            Assert.Contains("R    10.0.0.0 [120/0]", console2.Run("show ip route"));
            string routes1 = console1.Run("show ip route");
            Assert.Contains("R    172.16.0.0 [120/0]", routes1);
            Assert.DoesNotContain("R    192.168.1.0", routes1);
        }

        [Fact]
        public void PingSucceedsOnlyWhereARouteCoversTheAddress()
        {
            console1.Run("enable");
            // With no address on any port, all five echoes fail.
            string lost = console1.Run("ping 192.168.1.5");
            Assert.Contains(".....", lost);
            Assert.Contains("Success rate is 0 percent (0/5)", lost);
            console1.RunAll("conf t", "interface fa 0/1", "ip address 192.168.1.1 255.255.255.0", "no shutdown", "end");
            string reached = console1.Run("ping 192.168.1.5");
            Assert.Contains("!!!!!", reached);
            Assert.Contains("Success rate is 100 percent (5/5)", reached);
            Assert.Equal("Switch1#", console1.LastLine);
            // 999 is not a valid octet, so the address is refused before any echo is sent.
            Assert.Contains("% Unrecognized host or address", console1.Run("ping 999.1.1.1"));
        }

        [Fact]
        public void DifferingFixedSpeedsTakeTheLinkProtocolDown()
        {
            console1.RunAll("enable", "conf t", "interface fa 0/1", "no shutdown", "speed 100");
            console2.RunAll("enable", "conf t", "interface fa 0/1", "no shutdown", "speed 10", "end");
            // Line picks Switch2's FastEthernet0/1 row from the brief table, whose last word is
            // the line protocol. With 10 on one end and 100 on the other, the protocol is down.
            Assert.EndsWith(" down", Line(console2.Run("show ip interface brief"), "FastEthernet0/1 "));
            console2.RunAll("conf t", "interface fa 0/1", "speed 100", "end");
            Assert.EndsWith(" up", Line(console2.Run("show ip interface brief"), "FastEthernet0/1 "));
            console2.RunAll("conf t", "interface fa 0/1", "speed 10", "no speed", "end");
            // After "no speed" the port is back to auto, and the link comes up against Switch1's
            // fixed 100.
            Assert.EndsWith(" up", Line(console2.Run("show ip interface brief"), "FastEthernet0/1 "));
        }

        [Fact]
        public void IconHandsOnTheConsolesDataAndRestartsIt()
        {
            console1.RunAll("enable", "conf t", "hostname R1", "vlan 10", "exit", "router rip", "network 10.0.0.0", "end");
            // The icon gives back the running config, RIP networks and VLANs that its console set.
            Assert.Contains("hostname R1\r\n", lab.Icon1.getRouterConfig());
            Assert.True(lab.Icon1.RipData.Contains("10.0.0.0"));
            Assert.True(lab.Icon1.getVlan().ContainsKey(10));

            // RestartRouter replaces the console form. The next double-click opens a different
            // form at the user prompt, and the config carries the icon's own hostname again while
            // the RIP networks remain.
            lab.Icon1.RestartRouter();
            Lab.Pump();
            SwitchConsole fresh = lab.Open(lab.Icon1);
            Assert.NotSame(console1.Form, fresh.Form);
            Assert.Equal("Switch1>", fresh.LastLine);
            Assert.Contains("hostname Switch1\r\n", lab.Icon1.getRouterConfig());
            Assert.True(lab.Icon1.RipData.Contains("10.0.0.0"));
            // RipTimer is read from a non-public field. It runs after a restart of an enabled
            // icon, and a restart once the icon is disabled stops it.
            Timer rip_timer = (Timer)Lab.Field(lab.Icon1, "RipTimer");
            Assert.True(rip_timer.Enabled);
            lab.Icon1.Enabled = false;
            lab.Icon1.RestartRouter();
            Assert.False(rip_timer.Enabled);
        }
    }
}
