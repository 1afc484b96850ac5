/*
 * Drives Switch1's console from a fresh Lab in each test. xUnit makes a new instance per test,
 * whose constructor opens the console with a double-click and whose Dispose closes the main
 * window. Each test types lines as a user does, then checks either the text a line wrote back or
 * the prompt left on the last line. The tests cover modes, lookup errors, history and completion,
 * passwords, hostname, VLANs, interfaces, routes, the show commands, saving and reload.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace NetworkSimulator.Tests
{
    /// <summary>
    /// One switch's console, typed into as a user types.
    /// </summary>
    public class ConsoleTests : IDisposable
    {
        readonly Lab lab = new Lab();
        readonly SwitchConsole console;

        public ConsoleTests()
        {
            console = lab.Open(lab.Icon1);
        }

        public void Dispose()
        {
            lab.Dispose();
        }

        /// <summary>
        /// Runs one line and asserts the prompt it leaves behind, which is how mode changes are
        /// checked.
        /// </summary>
        void Prompt(string line, string prompt)
        {
            console.Run(line);
            Assert.Equal(prompt, console.LastLine);
        }

        [Fact]
        public void ModesChangeThePromptAndLeavingConfigurationIsLogged()
        {
            Prompt("enable", "Switch1#");
            Prompt("configure terminal", "Switch1(config)#");
            Prompt("interface fa 0/1", "Switch1(config-if)#");
            Prompt("exit", "Switch1(config)#");
            Prompt("vlan 10", "Switch1(config-vlan)#");
            Prompt("exit", "Switch1(config)#");
            Prompt("router rip", "Switch1(config-router)#");
            Prompt("exit", "Switch1(config)#");
            Prompt("line vty 0 4", "Switch1(config-line)#");
            // Both "end" from a sub-mode and "exit" from plain configuration mode log the
            // configured message and land at the privileged prompt.
            Assert.Contains("%SYS-5-CONFIG_I: Configured from console by console", console.Run("end"));
            Assert.Equal("Switch1#", console.LastLine);
            console.Run("conf t");
            Assert.Contains("%SYS-5-CONFIG_I", console.Run("exit"));
            Assert.Equal("Switch1#", console.LastLine);
            Prompt("exit", "Switch1>");
        }

        [Fact]
        public void ExitAtUserPromptHidesConsoleAndDoubleClickShowsIt()
        {
            console.Run("exit");
            // "exit" at the user prompt hides the form instead of closing it. The next
            // double-click shows that same form again, and its console still takes commands.
            Assert.False(console.Form.Visible);
            Lab.DoubleClick(lab.Icon1);
            Assert.True(console.Form.Visible);
            Prompt("enable", "Switch1#");
        }

        [Fact]
        public void LookupErrorsAreShown()
        {
            Assert.Contains("% Incomplete command.", console.Run("xyz"));
            Assert.Contains("% Unrecognized command", console.Run("xyz?"));
            console.RunAll("enable", "conf t");
            // The whole ambiguous line is echoed after the colon, and the prompt stays in
            // configuration mode.
            Assert.Contains("% Ambiguous command:hostname vlan 5", console.Run("hostname vlan 5"));
            Assert.Equal("Switch1(config)#", console.LastLine);
        }

        [Fact]
        public void UpAndDownWalkHistoryAndTabCompletes()
        {
            console.RunAll("enable", "show clock");
            // Up walks history back from the newest line: one Up gives "show clock", a second
            // gives "enable", and Down steps forward again.
            console.Press(Keys.Up);
            Assert.Equal("Switch1#show clock", console.LastLine);
            console.Press(Keys.Up);
            Assert.Equal("Switch1#enable", console.LastLine);
            console.Press(Keys.Down);
            Assert.Equal("Switch1#show clock", console.LastLine);
            console.Press(Keys.Return);
            console.Press(Keys.Down);
            Assert.Equal("Switch1#show clock", console.LastLine);
            console.Press(Keys.Return);
            console.Type("sh");
            // Tab completes the last word to its full form plus a space, so "sh" becomes "show ".
            // The "version" typed next then runs as "show version".
            console.Press(Keys.Tab);
            Assert.Equal("Switch1#show ", console.LastLine);
            console.Run("version");
            console.Type("conf t");
            console.Press(Keys.Tab);
            // Only the last word is completed: "conf" stays as typed while "t" becomes "terminal
            // ".
            Assert.Equal("Switch1#conf terminal ", console.LastLine);
            // An empty Run presses Return on the completed line already shown, which enters
            // configuration mode.
            Prompt("", "Switch1(config)#");
        }

        [Fact]
        public void EnablePasswordIsAskedAndThreeWrongOnesAreRefused()
        {
            // Ends at the user prompt, so the next "enable" has to ask for the new password.
            console.RunAll("enable", "conf t", "enable password cisco", "end", "exit");
            Prompt("enable", "Password:");
            Prompt("cisco", "Switch1#");
            console.Run("exit");
            // After two wrong answers the console still asks. The third gives "% Bad passwords"
            // and returns to the user prompt.
            console.RunAll("enable", "x", "y");
            Assert.Equal("Password:", console.LastLine);
            Assert.Contains("% Bad passwords", console.Run("z"));
            Assert.Equal("Switch1>", console.LastLine);
        }

        [Fact]
        public void EnableSecretIsCheckedBeforePasswordAndBothAreConfigured()
        {
            console.RunAll("enable", "conf t", "enable secret class", "enable password cisco", "end", "exit", "enable");
            // With both a secret and a password set, the password "cisco" is refused and only the
            // secret "class" is accepted.
            Prompt("cisco", "Password:");
            Prompt("class", "Switch1#");
            // The running config is expected to hold the secret after "5" as the lowercase
            // hexadecimal MD5 digest of "class".
            string md5 = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.ASCII.GetBytes("class"))).Replace("-", "").ToLower();
            string config = console.Run("show running-config");
            Assert.Contains("enable secret 5 " + md5 + "\r\n", config);
            Assert.Contains("enable password cisco\r\n", config);
        }

        [Fact]
        public void HostnameChangesPromptAndTitleAndRefusesExtraWords()
        {
            console.RunAll("enable", "conf t");
            Prompt("hostname R1", "R1(config)#");
            Assert.Equal("R1", console.Form.Text);
            string answer = console.Run("hostname a b");
            // The caret marks where input turns invalid. "R1(config)#" is 11 characters and
            // "hostname a " is 11 more, so 22 spaces put the caret under "b".
            Assert.Contains("\r\n" + new string(' ', 22) + "^\r\n% Invalid input detected at '^' marker.", answer);
            Assert.Equal("R1", console.Form.Text);
        }

        [Fact]
        public void VlanIsCreatedNamedAndShown()
        {
            console.RunAll("enable", "conf t", "vlan 10", "name SALES", "end");
            string brief = console.Run("show vlan brief");
            // The brief listing has the VLAN row but lacks the "VLAN Type  SAID" table that plain
            // "show vlan" adds.
            Assert.Contains("10   SALES                            active    10", brief);
            Assert.DoesNotContain("VLAN Type  SAID", brief);
            string full = console.Run("show vlan");
            Assert.Contains("10   SALES", full);
            Assert.Contains("VLAN Type  SAID", full);
        }

        [Fact]
        public void InterfacesAreSelectedConfiguredAndBecomeConnectedRoutes()
        {
            console.RunAll("enable", "conf t");
            // Port 17 is past the last port, FastEthernet0/16. "Switch1(config)#" is 16 characters
            // and "interface fa 0/" is 15, so 31 spaces put the caret under "17".
            Assert.Contains("\r\n" + new string(' ', 31) + "^", console.Run("interface fa 0/17"));
            Assert.Contains("% Invalid input", console.Run("interface fa 0/0"));
            // A VLAN interface is refused until that VLAN exists, and after "vlan 20" it is
            // accepted.
            Assert.Contains("% Invalid input", console.Run("interface vlan 20"));
            Assert.Equal("Switch1(config)#", console.LastLine);
            console.RunAll("vlan 20", "exit");
            Prompt("interface vlan 20", "Switch1(config-if)#");
            console.RunAll("exit", "interface fa 0/1", "ip address 192.168.1.65 255.255.255.192", "no shutdown", "speed 100", "duplex full", "exit");
            console.RunAll("interface fa 0/2", "ip address 10.0.0.1 255.0.0.0", "shutdown", "end");
            Assert.Contains("FastEthernet0/2 is down, line protocol is down", console.Run("show ip interface"));
            console.RunAll("conf t", "interface fa 0/2", "no ip address", "speed 10", "no speed", "end");
            // Only FastEthernet0/1 still has an address once FastEthernet0/2's is removed. 65 AND
            // 192 gives 64, so its connected network is 192.168.1.64.
            Assert.Contains("C    192.168.1.64 is directly connected, FastEthernet0/1", console.Run("show ip route"));
            string config = console.Run("show running-config");
            Assert.Contains("interface FastEthernet0/1\r\n ip address 192.168.1.65 255.255.255.192\r\n speed 100\r\n duplex full\r\n!", config);
            // "no speed" after "speed 10" prints "speed Auto", and the shut-down port keeps its
            // "shutdown" line.
            Assert.Contains("interface FastEthernet0/2\r\n no ip address\r\n shutdown\r\n speed Auto\r\n!", config);
            Assert.Contains("interface Vlan20\r\n", config);
        }

        [Fact]
        public void StaticRouteIsShownAndConfiguredAndBadMaskRefused()
        {
            console.RunAll("enable", "conf t", "ip route 10.0.0.0 255.0.0.0 192.168.1.2");
            Assert.Contains("% Invalid input", console.Run("ip route 172.16.0.0 1.1.1.1 192.168.1.2"));
            console.Run("end");
            string routes = console.Run("show ip route");
            Assert.Contains("S    10.0.0.0 [1/0] via, 192.168.1.2\r\n", routes);
            Assert.DoesNotContain("172.16", routes);
            Assert.Contains("ip route 10.0.0.0 255.0.0.0 192.168.1.2\r\n", console.Run("show running-config"));
        }

        [Fact]
        public void VtyPasswordAndTimeoutAreConfigured()
        {
            console.RunAll("enable", "conf t", "line vty 0 4", "password cisco", "exec-timeout 5 0", "end");
            // Within "line vty 0 4", the timeout is printed before the password and is followed by
            // "login".
            Assert.Contains("line vty 0 4\r\n exec-timeout 5 0\r\n password cisco\r\n login\r\n", console.Run("show running-config"));
        }

        [Fact]
        public void RouterOspfEntersRouterMode()
        {
            console.RunAll("enable", "conf t");
            Prompt("router ospf 1", "Switch1(config-router)#");
        }

        [Fact]
        public void ShowCommandsPrintTheirTables()
        {
            console.Run("enable");
            Assert.Contains("hostname Switch1\r\n", console.Run("show running-config"));
            Assert.Contains("FastEthernet0/1 is administratively down, line protocol is down", console.Run("show ip interface"));
            // Untouched ports are unassigned and administratively down, and the brief row ends
            // with the status and protocol columns.
            Assert.Contains("FastEthernet0/16       unassigned      YES unset  administratively down down", console.Run("show ip interface brief"));
            Assert.Contains("FastEthernet0/16 is down, line protocol is down", console.Run("show interfaces"));
            // Naming one port limits the output to that port alone.
            string one = console.Run("show interfaces fa 0/2");
            Assert.Contains("FastEthernet0/2 is down, line protocol is down", one);
            Assert.DoesNotContain("FastEthernet0/3", one);
            Assert.Contains("Configuration register is 0x2102", console.Run("show version"));
            // The clock is matched by pattern because its value changes, as hours, minutes,
            // seconds and milliseconds followed by "UTC".
            Assert.Matches(@"\*\d\d:\d\d:\d\d:\d{3} UTC ", console.Run("show clock"));
        }

        [Fact]
        public void WriteMemoryAndCopyMarkTheConfigurationSaved()
        {
            console.Run("enable");
            // A new switch reports its configuration unsaved. "write memory" sets the flag and
            // changes the configuration register shown by show version from 0x2102 to 0x2142.
            Assert.False(lab.Icon1.getWriteMemory());
            Assert.Contains("[OK]", console.Run("write memory"));
            Assert.True(lab.Icon1.getWriteMemory());
            Assert.Contains("Configuration register is 0x2142", console.Run("show version"));

            SwitchConsole console2 = lab.Open(lab.Icon2);
            console2.Run("enable");
            // Switch2 has its own console, and "copy running-config startup-config" marks its
            // configuration saved just as "write memory" does.
            Assert.Contains("[OK]", console2.Run("copy running-config startup-config"));
            Assert.True(lab.Icon2.getWriteMemory());
        }

        [Fact]
        public void ReloadKeepsSettingsUnlessAnsweredYes()
        {
            console.RunAll("enable", "conf t", "hostname R1", "vlan 10", "end");
            // After changes, reload asks whether to save. "no" leaves the switch at R1#, while
            // "yes" brings it back as "Switch" in user mode, with no VLAN 10.
            Prompt("reload", "System configuration has been modified. Save? [yes/no]:");
            Prompt("no", "R1#");
            console.Run("reload");
            Prompt("yes", "Switch>");
            Assert.Equal("Switch", console.Form.Text);
            console.Run("enable");
            Assert.Contains("hostname Switch\r\n", console.Run("show running-config"));
            Assert.DoesNotContain("10   ", console.Run("show vlan brief"));
        }
    }
}
