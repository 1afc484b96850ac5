/*
 * Runs one simulated switch as a console window. Typed commands arrive through the embedded rich
 * text box's onInputCommand event, and myRichTextBox1_onInputCommand routes them by the current
 * AuthLevel mode to the handlers below. Those handlers either change the shared configuration
 * state (interfaces, VLANs, the RIP settings, the ip_route table and the passwords) or format that
 * state as show output. The field addKey holds the interface port or VLAN number that later
 * sub-commands edit, so a mode-entering command must run before the commands of that mode. Changes
 * that matter to other devices are reported outward through the onRIP, onPing and onCDP events,
 * while LineAttachment and RecivePing bring link state and ping replies in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace NetworkSimulator
{
    /// <summary>
    /// A Windows Forms window that holds one device's console and all of its configuration; hiding
    /// it on user close keeps that state alive between openings.
    /// </summary>
    public class SwitchForm : Form
    {
        /// <summary>
        /// Handler signature for onRIP; it receives the form's own RIP object rather than a copy
        /// made here.
        /// </summary>
        public delegate void RipEvent(object sender, NetworkSimulator.data.RIP e);
        /// <summary>
        /// Raised by rip_network after a network is added and by rip_no_network after a successful
        /// removal, each time passing the whole rip_data object.
        /// </summary>
        public event RipEvent onRIP;

        /// <summary>
        /// Handler signature for onPing; the string is the target address after IPAddress parsing
        /// and ToString.
        /// </summary>
        public delegate void PingEvent(object sender, String e);
        /// <summary>
        /// Raised by Pinging only when the second word of the ping command parses as an IP address.
        /// </summary>
        public event PingEvent onPing;

        /// <summary>
        /// Handler signature for onCDP; speed is the Speed value of the interface selected by
        /// addKey, where 0 stands for auto.
        /// </summary>
        public delegate void CDP(object sender, int speed);
        /// <summary>
        /// Raised by CDP_Event after speed, no speed and no shutdown change the interface selected
        /// by addKey.
        /// </summary>
        public event CDP onCDP;

        /// <summary>
        /// Container for designer-created components; it is only disposed, never filled, in the
        /// shown code.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private NetworkSimulator.myControls.myRichTextBox myRichTextBox1;

        /// <summary>
        /// Standard Forms dispose pattern: managed components are released only when disposing is
        /// true, then the base form cleans up its handle and controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the console control filling the whole client area, starting in Normal mode with
        /// the prompt "Switch1&gt;". It wires the input event to the command dispatcher and
        /// FormClosing to the hide-on-close handler; the constructor overwrites the prompt's host
        /// part afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.myRichTextBox1 = new NetworkSimulator.myControls.myRichTextBox();
            this.SuspendLayout();
            // 
            // myRichTextBox1
            // 
            this.myRichTextBox1.AcceptsTab = true;
            this.myRichTextBox1.AuthLevel = NetworkSimulator.data.AuthMode.Normal;
            this.myRichTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myRichTextBox1.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.myRichTextBox1.HeaderLine1 = "Switch1";
            this.myRichTextBox1.HeaderLine2 = ">";
            this.myRichTextBox1.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.myRichTextBox1.Location = new System.Drawing.Point(0, 0);
            this.myRichTextBox1.Name = "myRichTextBox1";
            this.myRichTextBox1.Size = new System.Drawing.Size(652, 567);
            this.myRichTextBox1.TabIndex = 0;
            this.myRichTextBox1.Text = "";
            this.myRichTextBox1.onInputCommand += new NetworkSimulator.myControls.myRichTextBox.RunCommandInputed(this.myRichTextBox1_onInputCommand);
            // 
            // SwitchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(652, 567);
            this.Controls.Add(this.myRichTextBox1);
            this.Name = "SwitchForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Switch1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SwitchForm_FormClosing);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Builds the same text as show running-config with view set to false, so nothing is
        /// written to the console when another part of the program reads it.
        /// </summary>
        public string Config { get { return ShowRunningConfig(false); } }
        /// <summary>
        /// The setter swaps in another RIP object; later RIP commands and the show commands then
        /// work on the object that was assigned.
        /// </summary>
        public NetworkSimulator.data.RIP RIP_Data { get { return rip_data; } set { rip_data = value; } }
        /// <summary>
        /// Replacing the collection here changes what every interface command and show command
        /// reads, because they all go through _Interface_all.
        /// </summary>
        public NetworkSimulator.data.Interfaces InterfaceAll { get { return _Interface_all; } set { _Interface_all = value; } }
        /// <summary>
        /// True once write memory or copy running-config startup-config has run; nothing in this
        /// class sets it back to false, not even Reload.
        /// </summary>
        public bool ConfigSaved { get { return write_memory; } }
        /// <summary>
        /// VLAN id to VLAN record. The vlan command adds entries, and interface vlan only accepts
        /// ids already present here.
        /// </summary>
        public Dictionary<int, NetworkSimulator.data.Vlans> VLANS { get { return vlan_all; } set { vlan_all = value; } }

        /// <summary>
        /// RIP state: Active, Version, Distance and the list of advertised networks; it becomes
        /// Active only through rip_network.
        /// </summary>
        private NetworkSimulator.data.RIP rip_data = new NetworkSimulator.data.RIP();
        /// <summary>
        /// All interfaces, indexed both by list position and by port number through Keys; VLAN
        /// interfaces are stored with port number equal to the VLAN id plus 100.
        /// </summary>
        private NetworkSimulator.data.Interfaces _Interface_all = new NetworkSimulator.data.Interfaces();
        /// <summary>
        /// Filled by the vlan command, listed by show vlan, and cleared in place by Reload, so a
        /// dictionary handed out through VLANS sees that clearing.
        /// </summary>
        private Dictionary<int, NetworkSimulator.data.Vlans> vlan_all = new Dictionary<int, NetworkSimulator.data.Vlans>();
        /// <summary>
        /// Routing table shown by show ip route: "C" entries come from ConnectedRoute and "S"
        /// entries from setIpRoute; it is public, so code outside the class can add entries too.
        /// </summary>
        public List<NetworkSimulator.data.RootInfo> ip_route = new List<NetworkSimulator.data.RootInfo>();
        bool[] _LineAttachment = new bool[16];
        /// <summary>
        /// Enable password kept as typed; it is checked only when secret_pass is empty.
        /// </summary>
        string password = "";
        /// <summary>
        /// Enable secret kept as the lowercase MD5 hex string from setMD5, never as the typed text,
        /// so the login check hashes the input before comparing.
        /// </summary>
        string secret_pass = "";
        /// <summary>
        /// Line vty password as typed; when set, running-config also prints a login line.
        /// </summary>
        string vty_pass = "";
        /// <summary>
        /// Exec timeout saved as the two typed numbers joined by one space, such as "5 0".
        /// </summary>
        string vty_timeout = "";
        /// <summary>
        /// Current edit target shared by the mode handlers: a port 1 to 16 or VLAN id plus 100 in
        /// Interface mode, and the VLAN id in Vlan mode. It stays set after exit, so it must be set
        /// by the entering command before any sub-command uses it.
        /// </summary>
        int addKey = 0;
        /// <summary>
        /// Failed enable password attempts in a row; the third failure resets it to 0 and prints
        /// the bad passwords message.
        /// </summary>
        int Input_Password_Count = 0;
        /// <summary>
        /// Set by the reload command so the next line of input is read as the yes/no answer instead
        /// of a command.
        /// </summary>
        bool reload_flg = false;
        bool write_memory = false;

        /// <summary>
        /// The given host name becomes both the window title and the first part of the prompt; the
        /// title is also where running-config reads the hostname back from.
        /// </summary>
        public SwitchForm(string f_hostname)
        {
            InitializeComponent();
            this.Text = f_hostname;
            myRichTextBox1.HeaderLine1 = f_hostname;
        }

        #region "内部メソッド"
        /// <summary>
        /// Turns a close by the user into hiding the window, so the configuration survives and the
        /// form can be shown again; closes for any other reason go ahead normally.
        /// </summary>
        private void SwitchForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only UserClosing is intercepted, so closes started by the system or by the
            // application shutting down are not cancelled.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }

        private int getNetworkPort(String net_address)
        {
            int ret = 0;
            if (net_address.StartsWith("10."))
            {
                net_address = "10.";
            }
            else if (net_address.StartsWith("172."))
            {
                net_address = "172.";
            }
            else if (net_address.StartsWith("192.168."))
            {
                net_address = "192.168.";
            }

            // Goes through the Values list in order and keeps the first match, so if two attached
            // ports share the prefix, the earlier one in the list wins.
            foreach (var item in _Interface_all.Values())
            {
                if (item.LineAttach && item.IPAddress.StartsWith(net_address))
                {
                    ret = item.Port;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Adds a connected ("C") route for the given port when the port is attached, has an
        /// address and is not Down. It adds at most one route per network address and never removes
        /// an entry from ip_route.
        /// </summary>
        private void ConnectedRoute(int port_num)
        {
            // Keys looks the interface up by port number, as against the list-position indexer
            // that LineAttachment uses.
            if (_Interface_all.Keys(port_num).LineAttach)
            {
                if ((_Interface_all.Keys(port_num).IPAddress != "") && !_Interface_all.Keys(port_num).Down)
                {
                    bool NotRootSet = true;
                    string net_address = GetNetworkAddress(_Interface_all.Keys(port_num).IPAddress, _Interface_all.Keys(port_num).Subnet);
                    // Checks every existing entry of any type by destination, so a static route to
                    // the same network also stops the connected route from being added.
                    foreach (var item in ip_route)
                    {
                        if (item.DestIP == net_address)
                        {
                            NotRootSet = false;
                            break;
                        }
                    }

                    if (NotRootSet)
                    {
                        ip_route.Add(new NetworkSimulator.data.RootInfo("C", net_address, _Interface_all.Keys(port_num).Subnet, _Interface_all.Keys(port_num).IPAddress, "FastEthernet0/" + port_num));
                    }
                }
            }
        }

        private int ReturnMask(string mask)
        {
            int ret = 0;
            var temp = mask.Split('.');
            // Each octet is looked up on its own, so the result is the sum of whatever listed
            // octet values appear, in any position.
            for (int i = 0; i < temp.Length; ++i)
            {
                switch (temp[i])
                {
                    case "128":
                        ret += 1;
                        break;
                    case "192":
                        ret += 2;
                        break;
                    case "224":
                        ret += 3;
                        break;
                    case "240":
                        ret += 4;
                        break;
                    case "248":
                        ret += 5;
                        break;
                    case "252":
                        ret += 6;
                        break;
                    case "254":
                        ret += 7;
                        break;
                    case "255":
                        ret += 8;
                        break;
                    // Octets not listed, including "0" and any text that is not a number, add
                    // nothing; a string with no listed octet gives 0, which setIpRoute treats as a
                    // rejected mask.
                    default:
                        break;
                }
            }

            return ret;
        }

        private string GetNetworkAddress(string address, string mask)
        {
            string[] temp_address = address.Split('.');
            string binary = "";
            for (int i = 0; i < temp_address.Length; ++i)
            {
                // PadLeft keeps every octet at exactly 8 bits, so 5 becomes 00000101;
                // Convert.ToInt32 throws FormatException on an octet that is not numeric.
                binary += Convert.ToString(Convert.ToInt32(temp_address[i]), 2).PadLeft(8, '0');
            }

            // Substring needs the binary string to be at least as long as the prefix, which holds
            // for four-octet addresses since the prefix is at most 32.
            binary = binary.Substring(0, ReturnMask(mask)).PadRight(32, '0');
            // Each 8-character slice is parsed as base 2, so the slice 11000000 gives 192.
            return Convert.ToInt32(binary.Substring(0, 8), 2) + "." + Convert.ToInt32(binary.Substring(8, 8), 2) + "." + Convert.ToInt32(binary.Substring(16, 8), 2) + "." + Convert.ToInt32(binary.Substring(24, 8), 2);
        }

        /// <summary>
        /// Hashes text for the enable secret: the Shift_JIS bytes go through MD5 and the result
        /// becomes a 32-character lowercase hex string. setPassword stores this form and the login
        /// check recomputes it, so both sides must keep using this method.
        /// </summary>
        private string setMD5(string Target)
        {
            Byte[] encoding_byte = System.Text.Encoding.GetEncoding("SHIFT_JIS").GetBytes(Target);
            System.Security.Cryptography.MD5CryptoServiceProvider CryptoMD5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            Byte[] md5 = CryptoMD5.ComputeHash(encoding_byte);
            // BitConverter gives dash-separated uppercase pairs; lowercasing and dropping the
            // dashes makes the form that the stored secret is compared against.
            return System.BitConverter.ToString(md5).ToLower().Replace("-", "");
        }

        /// <summary>
        /// Gives the three-letter English month name for the log line printed when configuration
        /// mode is left.
        /// </summary>
        private string ReturnMonth()
        {
            string mon = "";
            DateTime now = DateTime.Now;
            switch (now.Month)
            {
                case 1:
                    mon = "Jan";
                    break;
                case 2:
                    mon = "Feb";
                    break;
                case 3:
                    mon = "Mar";
                    break;
                case 4:
                    mon = "Apr";
                    break;
                case 5:
                    mon = "May";
                    break;
                case 6:
                    mon = "Jun";
                    break;
                case 7:
                    mon = "Jul";
                    break;
                case 8:
                    mon = "Aug";
                    break;
                case 9:
                    mon = "Sep";
                    break;
                case 10:
                    mon = "Oct";
                    break;
                case 11:
                    mon = "Nov";
                    break;
                case 12:
                    mon = "Dec";
                    break;
                // DateTime.Month is always 1 to 12, so the empty default is never reached.
                default:
                    break;
            }

            return mon;
        }

        #endregion
        #region "通信メソッド"
        /// <summary>
        /// Copies the link flags from the caller, where element i goes to the interface at list
        /// position i. It then tries to add a connected route with port number i + 1, so element 0
        /// describes FastEthernet0/1.
        /// </summary>
        public void LineAttachment(bool[] f_attach)
        {
            for (int i = 0; i < f_attach.Length; ++i)
            {
                // The collection must have at least f_attach.Length interfaces, otherwise the
                // indexer is asked for a position that does not exist.
                _Interface_all[i].LineAttach = f_attach[i];
                // Runs after each flag is set, so a newly attached port that already has an
                // address gets its C route at once.
                ConnectedRoute(i + 1);
            }
        }

        /// <summary>
        /// Shows text given by the caller, such as a ping reply, in the console.
        /// </summary>
        public void RecivePing(String recive_value)
        {
            myRichTextBox1.WriteValue(recive_value);
        }
        #endregion
        #region "コマンド処理"
        #region "疎通コマンド"
        /// <summary>
        /// Dispatches one line of input. sender is matched against whole command phrases first, and
        /// anything else falls to mode-specific prefix tests on e, which are also what the handlers
        /// parse for arguments. A pending reload answer or enable password is read from the same
        /// path.
        /// </summary>
        private void myRichTextBox1_onInputCommand(string sender, string e)
        {
            Console.WriteLine(e);
            // While a reload prompt is pending, the line is only an answer: a line starting with
            // "y" resets the device through Reload, and any answer clears the flag without running
            // a command.
            if (reload_flg)
            {
                if (e.StartsWith("y")) { Reload(); }
                reload_flg = false;
                this.myRichTextBox1.WriteValue("");
            }
            else
            {
                // These cases act in every mode, so for example show commands and write memory
                // work whether or not enable mode has been entered.
                switch (sender)
                {
                    case "copy running-config startup-config":
                        WriteMemory();
                        break;
                    case "configure terminal":
                        this.myRichTextBox1.WriteValue("Enter configuration commands, one per line.  End with CNTL/Z.");
                        ChangeAuth(NetworkSimulator.data.AuthMode.Configuration);
                        break;
                    // With neither password set, enable switches to Enable mode at once. Otherwise
                    // only a prompt is written, the mode stays Normal, and the next line reaches
                    // the Normal-mode password check in the default branch.
                    case "enable":
                        if (!((password == "") && (secret_pass == "")))
                        {
                            this.myRichTextBox1.WriteValue("Password:", false);
                        }
                        else
                        {
                            ChangeAuth(NetworkSimulator.data.AuthMode.Enable);
                        }
                        break;
                    // Moves one level up: sub-modes go back to Configuration, Configuration goes
                    // to Enable, Enable goes to Normal, and Normal closes the window.
                    case "exit":
                        switch (this.myRichTextBox1.AuthLevel)
                        {
                            case NetworkSimulator.data.AuthMode.Normal:
                                // Close raises FormClosing, where SwitchForm_FormClosing may hide
                                // the window instead of closing it.
                                this.Close();
                                break;
                            case NetworkSimulator.data.AuthMode.Enable:
                                ChangeAuth(NetworkSimulator.data.AuthMode.Normal);
                                break;
                            case NetworkSimulator.data.AuthMode.Configuration:
                                ChangeAuth(NetworkSimulator.data.AuthMode.Enable);
                                // Leaving configuration mode prints a log-style line built from
                                // the month name, the unpadded day of the month and the long time
                                // string.
                                this.myRichTextBox1.WriteValue("*" + ReturnMonth() + "   " + DateTime.Now.Day + " " + DateTime.Now.ToLongTimeString() + ": " + "%SYS-5-CONFIG_I: Configured from console by console");
                                break;
                            case NetworkSimulator.data.AuthMode.Vlan:
                                ChangeAuth(NetworkSimulator.data.AuthMode.Configuration);
                                break;
                            case NetworkSimulator.data.AuthMode.Interface:
                                ChangeAuth(NetworkSimulator.data.AuthMode.Configuration);
                                break;
                            case NetworkSimulator.data.AuthMode.OSPF:
                                ChangeAuth(NetworkSimulator.data.AuthMode.Configuration);
                                break;
                            case NetworkSimulator.data.AuthMode.RIP:
                                ChangeAuth(NetworkSimulator.data.AuthMode.Configuration);
                                break;
                            case NetworkSimulator.data.AuthMode.Vty:
                                ChangeAuth(NetworkSimulator.data.AuthMode.Configuration);
                                break;
                            default:
                                break;
                        }
                        break;
                    // end always lands in Enable mode and prints the same configured-from-console
                    // line, whatever mode it was typed in, including Normal.
                    case "end":
                        ChangeAuth(NetworkSimulator.data.AuthMode.Enable);
                        this.myRichTextBox1.WriteValue("*" + ReturnMonth() + "   " + DateTime.Now.Day + " " + DateTime.Now.ToLongTimeString() + ": " + "%SYS-5-CONFIG_I: Configured from console by console");
                        break;
                    case "write memory":
                        WriteMemory();
                        break;
                    case "show vlan":
                        ShowVlan(e);
                        break;
                    case "show version":
                        ShowVersion();
                        break;
                    case "show ip interface":
                        ShowIpInterface(e);
                        break;
                    case "show running-config":
                        ShowRunningConfig();
                        break;
                    case "show ip protocols":
                        ShowIpProtocols();
                        break;
                    case "show ip route":
                        ShowIpRoute();
                        break;
                    case "show interfaces":
                        ShowInterfaces(e);
                        break;
                    case "show clock":
                        ShowClock();
                        break;
                    // Only asks the question here; the reset happens on the next input line
                    // through the reload_flg branch above.
                    case "reload":
                        reload_flg = true;
                        this.myRichTextBox1.WriteValue("System configuration has been modified. Save? [yes/no]:", false);
                        break;
                    case "router ospf":
                        ChangeAuth(NetworkSimulator.data.AuthMode.OSPF);
                        break;
                    case "router rip":
                        ChangeAuth(NetworkSimulator.data.AuthMode.RIP);
                        break;
                    case "line vty":
                        ChangeAuth(NetworkSimulator.data.AuthMode.Vty);
                        break;
                    // Commands not matched by phrase are tested with StartsWith on e, so
                    // abbreviations such as "int" or "vl" work, and the order of the tests decides
                    // which handler gets an ambiguous prefix.
                    default:
                        if (this.myRichTextBox1.AuthLevel == NetworkSimulator.data.AuthMode.Configuration)
                        {
                            // Any configuration line starting with "h" is treated as hostname.
                            if (e.StartsWith("h"))
                            {
                                hostname(e);
                            }
                            else if (e.StartsWith("vl"))
                            {
                                vlan(e);
                            }
                            else if (e.StartsWith("int"))
                            {
                                Interface(e);
                            }
                            else if (e.StartsWith("ena"))
                            {
                                // The second word picks the password kind: a word starting with
                                // "pass" sets the plain enable password, and any other word sets
                                // the hashed secret.
                                var temp = e.Split(' ');
                                if (temp[1].StartsWith("pass"))
                                {
                                    setPassword(e, 0);
                                }
                                else
                                {
                                    setPassword(e, 1);
                                }
                            }
                            else if (e.StartsWith("ip route"))
                            {
                                // A route is only taken in Configuration mode; setIpRoute does all
                                // argument checking.
                                setIpRoute(e);
                            }
                        }
                        else if (this.myRichTextBox1.AuthLevel == NetworkSimulator.data.AuthMode.Enable)
                        {
                            // In Enable mode only ping is handled here; other unmatched lines are
                            // ignored without a message.
                            if (e.StartsWith("ping"))
                            {
                                Pinging(e);
                            }
                        }
                        else if (this.myRichTextBox1.AuthLevel == NetworkSimulator.data.AuthMode.Normal)//認証
                        {
                            // This branch is the reply to the Password prompt printed by enable.
                            // The secret is checked first, so once a secret is set, the plain
                            // password no longer opens Enable mode.
                            if (secret_pass != "")
                            {
                                // The input is hashed with setMD5 and compared with the stored
                                // hash, since the typed secret itself is never kept.
                                if (secret_pass == setMD5(e))
                                {
                                    Input_Password_Count = 0;
                                    ChangeAuth(NetworkSimulator.data.AuthMode.Enable);
                                    this.myRichTextBox1.WriteValue("");
                                }
                                else
                                {
                                    Input_Password_Count += 1;
                                    // The first and second failures ask again; the third resets
                                    // the count and prints the bad passwords message, so the user
                                    // has to type enable again.
                                    if(Input_Password_Count < 3)
                                    {
                                        this.myRichTextBox1.WriteValue("Password:",false);
                                    }
                                    else
                                    {
                                        Input_Password_Count = 0;
                                        this.myRichTextBox1.WriteValue("% Bad passwords\r\n");
                                    }
                                }
                            }
                            else if (password != "")
                            {
                                // The plain password is compared with the input exactly, with case
                                // and spaces counting.
                                if (password == e)
                                {
                                    Input_Password_Count = 0;
                                    ChangeAuth(NetworkSimulator.data.AuthMode.Enable);
                                    this.myRichTextBox1.WriteValue("");
                                }
                                else
                                {
                                    Input_Password_Count += 1;
                                    if (Input_Password_Count < 3)
                                    {
                                        this.myRichTextBox1.WriteValue("Password:", false);
                                    }
                                    else
                                    {
                                        Input_Password_Count = 0;
                                        this.myRichTextBox1.WriteValue("% Bad passwords\r\n");
                                    }
                                }
                            }

                        }
                        else if (this.myRichTextBox1.AuthLevel == NetworkSimulator.data.AuthMode.Vlan)
                        {
                            // Vlan mode only knows name, which renames the VLAN picked by addKey.
                            if (e.StartsWith("na"))
                            {
                                vlan_name(e);
                            }
                        }
                        else if (this.myRichTextBox1.AuthLevel == NetworkSimulator.data.AuthMode.Vty)
                        {
                            // Tested in this order, so "password" is handled before
                            // "exec-timeout"; other input in this mode does nothing.
                            if (e.StartsWith("pass"))
                            {
                                vty_Password(e);
                            }
                            else if (e.StartsWith("exec-t"))
                            {
                                vty_Exec_Timeout(e);
                            }
                        }
                        else if (this.myRichTextBox1.AuthLevel == NetworkSimulator.data.AuthMode.RIP)
                        {
                            // "ver", "net" and "dista" are tested before "no net". A line starting
                            // "no network" reaches rip_no_network because it does not start with
                            // any of the earlier prefixes.
                            if (e.StartsWith("ver"))
                            {
                                rip_version(e);
                            }
                            else if (e.StartsWith("net"))
                            {
                                rip_network(e);
                            }
                            else if (e.StartsWith("dista"))
                            {
                                rip_distance(e);
                            }
                            else if (e.StartsWith("no net"))
                            {
                                rip_no_network(e);
                            }                            
                        }
                        else if (this.myRichTextBox1.AuthLevel == NetworkSimulator.data.AuthMode.Interface)
                        {
                            // Positive forms are tested before the "no" forms; they cannot
                            // overlap, because "no ..." lines do not start with "sp", "du", "ip"
                            // or "shut".
                            if (e.StartsWith("sp"))
                            {
                                int_Speed(e);
                            }
                            else if (e.StartsWith("du"))
                            {
                                int_Duplex(e);
                            }
                            else if (e.StartsWith("ip"))
                            {
                                int_IpAddress(e);
                            }
                            else if (e.StartsWith("no shut"))
                            {
                                int_NoShutdown();
                            }
                            else if (e.StartsWith("no sp"))
                            {
                                int_NoSpeed();
                            }
                            else if (e.StartsWith("no ip"))
                            {
                                int_NoIPAddress();
                            }
                            else if (e.StartsWith("shut"))
                            {
                                int_Shutdown();
                            }
                            // Runs after every Interface-mode line, whether it was accepted or
                            // not, so a newly assigned address on an attached, up port gets its
                            // connected route straight away.
                            ConnectedRoute(addKey);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the mode and the matching prompt suffix shown after the host name; OSPF and RIP
        /// share the router prompt.
        /// </summary>
        private void ChangeAuth(NetworkSimulator.data.AuthMode newAuth)
        {
            this.myRichTextBox1.AuthLevel = newAuth;
            switch (newAuth)
            {
                case NetworkSimulator.data.AuthMode.Normal:
                    this.myRichTextBox1.HeaderLine2 = ">";
                    break;
                case NetworkSimulator.data.AuthMode.Enable:
                    this.myRichTextBox1.HeaderLine2 = "#";
                    break;
                case NetworkSimulator.data.AuthMode.Configuration:
                    this.myRichTextBox1.HeaderLine2 = "(config)#";
                    break;
                case NetworkSimulator.data.AuthMode.Vlan:
                    this.myRichTextBox1.HeaderLine2 = "(config-vlan)#";
                    break;
                case NetworkSimulator.data.AuthMode.Interface:
                    this.myRichTextBox1.HeaderLine2 = "(config-if)#";
                    break;
                case NetworkSimulator.data.AuthMode.OSPF:
                    this.myRichTextBox1.HeaderLine2 = "(config-router)#";
                    break;
                case NetworkSimulator.data.AuthMode.RIP:
                    this.myRichTextBox1.HeaderLine2 = "(config-router)#";
                    break;
                case NetworkSimulator.data.AuthMode.Vty:
                    this.myRichTextBox1.HeaderLine2 = "(config-line)#";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only prints the save messages and sets write_memory, which ConfigSaved and show version
        /// read.
        /// </summary>
        private void WriteMemory()
        {
            this.myRichTextBox1.WriteValue("Building configuration...");
            this.myRichTextBox1.WriteValue("[OK]");
            write_memory = true;
        }
        /// <summary>
        /// Resets the configuration to defaults and the prompt to "Switch&gt;" in Normal mode.
        /// rip_data and _Interface_all are replaced by new objects, so holders of the old ones from
        /// RIP_Data or InterfaceAll keep the old state. write_memory and the password attempt count
        /// are left as they were.
        /// </summary>
        public void Reload()
        {
            // Cleared in place rather than replaced, unlike rip_data and _Interface_all below.
            vlan_all.Clear();
            ip_route.Clear();
            rip_data = new data.RIP();
            // The new collection has none of the earlier LineAttach flags; they come back only
            // when LineAttachment is called again.
            _Interface_all = new data.Interfaces();
            // The title is what running-config prints as hostname, so it is reset along with the
            // prompt.
            this.Text = "Switch";
            this.myRichTextBox1.HeaderLine1 = "Switch";
            password = "";
            secret_pass = "";
            vty_pass = "";
            vty_timeout = "";
            addKey = 0;
            // Clears everything shown in the console before the prompt goes back to Normal mode.
            this.myRichTextBox1.Text = "";
            ChangeAuth(NetworkSimulator.data.AuthMode.Normal);
        }

        /// <summary>
        /// Ping実行
        /// </summary>
        /// <param name="command"></param>
        private void Pinging(String command)
        {
            System.Net.IPAddress adr;
            // The second space-separated word is the target; TryParse accepts IPv4 and IPv6 text,
            // and the address is passed on in its normalized ToString form.
            if (System.Net.IPAddress.TryParse(command.Split(' ')[1], out adr))
            {
                // The reply is not made here: the event hands the target to the subscriber, and
                // any answer comes back through RecivePing.
                if (onPing != null) { onPing(this, adr.ToString()); }
            }
            else
            {
                this.myRichTextBox1.WriteValue("% Unrecognized host or address, or protocol not running.");
            }
        }
        #endregion

        #region "show コマンド"
        /// <summary>
        /// "show vlan" prints the full listing, "show vlan brief" prints only the first table, and
        /// a third word not starting with "bri" is rejected. With four or more words the first
        /// table is printed without the extra tables, because neither length check matches.
        /// </summary>
        private void ShowVlan(string command)
        {
            var action = command.Split(' ');
            // action has two entries for "show vlan", so a third word means a brief request or an
            // error.
            if ((action.Length == 3) && (!action[2].StartsWith("bri")))
            {
                InvalidWrite(command); return;
            }

            StringBuilder vlan_print = new StringBuilder();
            vlan_print.Append("VLAN Name                             Status    IfIndex Mod/Ports, Vlans\r\n");
            vlan_print.Append("---- -------------------------------- --------- ------- ------------------------\r\n");
            vlan_print.Append("1    default                          active    5       Fa0/1, Fa0/2, Fa0/3, Fa0/4\r\n");
            vlan_print.Append("                                                        Fa0/5, Fa0/6, Fa0/7, Fa0/8\r\n");
            vlan_print.Append("                                                        Fa0/9, Fa0/10, Fa0/11, Fa0/12\r\n");
            vlan_print.Append("                                                        Fa0/13, Fa0/14, Fa0/15, Fa0/16\r\n");

            // User VLANs are listed in the dictionary's enumeration order, between the fixed
            // default VLAN and the fixed 1002 to 1005 lines.
            foreach (KeyValuePair<int, data.Vlans> vlan in vlan_all)
            {
                // Columns are built by padding: the id to 5, the name to 33, fixed status text,
                // then the id again as IfIndex padded to 8. VLAN 20 named "lab" therefore starts
                // "20   lab" followed by spaces.
                vlan_print.Append(vlan.Key.ToString().PadRight(5, ' ') + vlan.Value.Name.PadRight(33, ' ') + "active    " + vlan.Key.ToString().PadRight(8, ' ') + vlan.Value.AttachInterface + "\r\n");
            }
            vlan_print.Append("1002 fddi-default                     active    17\r\n");
            vlan_print.Append("1003 token-ring-default               active    18\r\n");
            vlan_print.Append("1004 fddinet-default                  active    19\r\n");
            vlan_print.Append("1005 trnet-default                    active    20\r\n");
            vlan_print.Append("\r\n");
            // The extra tables are printed only for the two-word form, and they list only the
            // fixed VLANs, not user-added ones.
            if (action.Length == 2)
            {
                vlan_print.Append("VLAN Type  SAID       MTU   Parent RingNo BrdgNo Stp  BrdgMode Trans1 Trans2\r\n");
                vlan_print.Append("---- ----- ---------- ----- ------ ------ ------ ---- -------- ------ ------\r\n");
                vlan_print.Append("1    enet  100001     1500  -      -      -      -    -        0      0\r\n");
                vlan_print.Append("1002 fddi  101002     1500  -      -      -      -    -        0      0\r\n");
                vlan_print.Append("1003 trcrf 101003     1500  -      -      -      -    -        0      0\r\n");
                vlan_print.Append("1004 fdnet 101004     1500  -      -      -      -    -        0      0\r\n");
                vlan_print.Append("1005 trbrf 101005     1500  -      -      -      ibm  -        0      0\r\n");
                vlan_print.Append("\r\n");
                vlan_print.Append("VLAN DynCreated  RSPAN\r\n");
                vlan_print.Append("---- ---------- --------\r\n");
                vlan_print.Append("1    static     disabled\r\n");
                vlan_print.Append("1002 static     disabled\r\n");
                vlan_print.Append("1003 static     disabled\r\n");
                vlan_print.Append("1004 static     disabled\r\n");
                vlan_print.Append("1005 static     disabled\r\n");
                vlan_print.Append("\r\n");
                vlan_print.Append("VLAN AREHops STEHops Backup CRF 1q VLAN\r\n");
                vlan_print.Append("---- ------- ------- ---------- -------\r\n");
                vlan_print.Append("1003 7       7       off\r\n");
            }

            this.myRichTextBox1.WriteValue(vlan_print.ToString());

        }

        /// <summary>
        /// Prints fixed version text; only the configuration register line depends on state,
        /// choosing one of two values by whether the configuration has been saved.
        /// </summary>
        private void ShowVersion()
        {
            StringBuilder print_line = new StringBuilder();
            print_line.Append("Cisco Internetwork Operating System Software\r\n");
            print_line.Append("IOS (tm) 2500 Software (C2500-JK8OS-L), Version 12.2(1d)*1, RELEASE SOFTWARE (fc1)\r\n");
            print_line.Append("Copyright (c) 1986-2002 by cisco Systems, Inc.\r\n");
            print_line.Append("Compiled Sun 03-Feb-02 22:01 by srani\r\n");
            print_line.Append("Image text-base: 0x0307EEE0, data-base: 0x00001000\r\n");
            print_line.Append("\r\n");
            print_line.Append("ROM: System Bootstrap, Version 5.2(5), RELEASE SOFTWARE\r\n");
            print_line.Append("BOOTFLASH: 3000 Bootstrap Software (IGS-RXBOOT), Version 10.2(5), RELEASE SOFTWARE\r\n");
            print_line.Append(" (fc1)\r\n");
            print_line.Append("\r\n");
            print_line.Append("Router uptime is 3 hours, 22 minutes*2\r\n");
            print_line.Append("System returned to ROM by power-on\r\n");
            print_line.Append("System image file is (flash:c2500-jk8os-l.122-1d.bin)*3\r\n");
            print_line.Append("\r\n");
            print_line.Append("cisco 2500 (68030) processor (revision D) with 16384K/2048K bytes of memory.*4\r\n");
            print_line.Append("Processor board ID xxxxxxxx, with hardware revision 00000000\r\n");
            print_line.Append("Bridging software.\r\n");
            print_line.Append("X.25 software, Version 3.0.0.\r\n");
            print_line.Append("SuperLAT software (copyright 1990 by Meridian Technology Corp).\r\n");
            print_line.Append("TN3270 Emulation software.\r\n");
            print_line.Append("Basic Rate ISDN software, Version 1.1.\r\n");
            print_line.Append("1 Ethernet/IEEE 802.3 interface(s)*5\r\n");
            print_line.Append("2 Serial network interface(s)\r\n");
            print_line.Append("1 ISDN Basic Rate interface(s)\r\n");
            print_line.Append("32K bytes of non-volatile configuration memory.*6\r\n");
            print_line.Append("16384K bytes of processor board System flash (Read ONLY)*7\r\n");
            print_line.Append("\r\n");

            // write_memory is never reset in this class, so after one save the first line stays
            // selected, even after a Reload.
            if (this.write_memory)
            {
                print_line.Append("Configuration register is 0x2142*8\r\n");
            }
            else
            {
                print_line.Append("Configuration register is 0x2102*8\r\n");
            }

            this.myRichTextBox1.WriteValue(print_line.ToString());
        }

        /// <summary>
        /// Console entry point for show running-config: builds the text and also writes it out.
        /// </summary>
        private string ShowRunningConfig()
        {
            return ShowRunningConfig(true);
        }

        /// <summary>
        /// Builds the running configuration from the current state and returns it; view decides
        /// whether it is also written to the console. The Config property calls it with false, so
        /// both paths always give the same text.
        /// </summary>
        private string ShowRunningConfig(bool view)
        {
            var temp_setting = _Interface_all.Values();
            StringBuilder running_config = new StringBuilder();
            running_config.Append("Building configuration...\r\n");
            running_config.Append("Current configuration : 2161 bytes\r\n");
            running_config.Append("!\r\n");
            running_config.Append("version 12.2\r\n");
            running_config.Append("no service pad\r\n");
            running_config.Append("service timestamps debug datetime msec\r\n");
            running_config.Append("service timestamps log datetime msec\r\n");
            running_config.Append("no service password-encryption\r\n");
            running_config.Append("!\r\n");
            // The hostname is read from the window title, which the constructor, hostname and
            // Reload keep in step with the prompt.
            running_config.Append("hostname " + this.Text + "\r\n");
            running_config.Append("!\r\n");
            // The secret is printed as its stored MD5 hex with the type 5 marker, and it comes
            // before the plain enable password when both are set.
            if (secret_pass != "")
            {
                running_config.Append("enable secret 5 " + secret_pass + "\r\n");
            }
            if (password != "")
            {
                running_config.Append("enable password " + password + "\r\n");
            }

            running_config.Append("!\r\n");
            running_config.Append("no aaa new-model\r\n");
            running_config.Append("ip subnet-zero\r\n");
            running_config.Append("!\r\n");
            running_config.Append("!\r\n");
            running_config.Append("!\r\n");
            running_config.Append("!\r\n");
            running_config.Append("!\r\n");
            running_config.Append("!\r\n");
            running_config.Append("spanning-tree mode pvst\r\n");
            running_config.Append("spanning-tree extend system-id\r\n");
            running_config.Append("!\r\n");
            running_config.Append("vlan internal allocation policy ascending\r\n");
            running_config.Append("!\r\n");
            running_config.Append("!\r\n");
            running_config.Append("!\r\n");

            for (int i = 0; i < temp_setting.Count; ++i)
            {
                // Ports below 100 print as FastEthernet ports, and the rest as VLAN interfaces
                // with 100 taken off, so port 120 prints as interface Vlan20.
                if (temp_setting[i].Port < 100)
                {
                    running_config.Append("interface FastEthernet0/" + temp_setting[i].Port + "\r\n");
                }
                else
                {
                    running_config.Append("interface Vlan" + (temp_setting[i].Port - 100) + "\r\n");
                }
                if (temp_setting[i].IPAddress != "")
                {
                    running_config.Append(" ip address " + temp_setting[i].IPAddress + " " + temp_setting[i].Subnet + "\r\n");
                }
                else
                {
                    running_config.Append(" no ip address" + "\r\n");
                }
                if (temp_setting[i].AdminDown)
                {
                    running_config.Append(" shutdown" + "\r\n");
                }
                // Speed 0 means auto and prints no duplex line. A fixed speed prints its duplex as
                // full or half, and any duplex value other than full, Auto included, prints as
                // half.
                if (temp_setting[i].Speed == 0)
                {
                    running_config.Append(" speed Auto" + "\r\n");
                }
                else
                {
                    running_config.Append(" speed " + temp_setting[i].Speed + "\r\n");
                    if (temp_setting[i].Duplex == NetworkSimulator.data.DuplexMode.full)
                    {
                        running_config.Append(" duplex full" + "\r\n");
                    }
                    else
                    {
                        running_config.Append(" duplex half" + "\r\n");
                    }
                }
                running_config.Append("!\r\n");
            }
            // The RIP block appears only after rip_network has set Active; version 2 is written
            // explicitly, and no version line is written otherwise.
            if (rip_data.Active)
            {
                running_config.Append("router rip\r\n");
                // RIP entries are listed by position, and only those flagged myNetwork are printed
                // as network lines.
                if (rip_data.Version == 2)
                {
                    running_config.Append(" version 2\r\n");
                }
                for (int i = 0; i < rip_data.Values().Count; i++)
                {
                    if (rip_data[i].myNetwork)
                    {
                        running_config.Append(" network " + rip_data[i].Network + "\r\n");
                    }

                }
                running_config.Append("!\r\n");
            }
            running_config.Append("ip classless\r\n");

            // Only static entries are printed as ip route lines; connected routes come from
            // interface addresses and are left out.
            foreach (var item in ip_route)
            {
                if (item.Type == "S")
                {
                    running_config.Append("ip route " + item.DestIP + " " + item.Subnet + " " + item.Interface + "\r\n");
                }
            }
            running_config.Append("ip http server\r\n");
            running_config.Append("ip http secure-server\r\n");
            running_config.Append("!\r\n");
            running_config.Append("!\r\n");
            running_config.Append("control-plane\r\n");
            running_config.Append("!\r\n");
            running_config.Append("line con 0\r\n");
            running_config.Append("line vty 0 4\r\n");
            // The vty line always appears. Exec-timeout is printed only when set, and the password
            // is printed together with login only when set.
            if (vty_timeout != "")
            {
                running_config.Append(" exec-timeout " + vty_timeout + "\r\n");
            }
            if (vty_pass != "")
            {
                running_config.Append(" password " + vty_pass + "\r\n");
                running_config.Append(" login\r\n");
            }
            running_config.Append("!\r\n");
            running_config.Append("end\r\n");

            // The built text is returned whether or not it was printed.
            if (view)
            {
                this.myRichTextBox1.WriteValue(running_config.ToString());
            }
            return running_config.ToString();
        }

        /// <summary>
        /// Accepts "show ip interface" (three words) for detailed output of every interface, or a
        /// four-word form whose last word starts with "bri" for the one-line-per-interface table.
        /// Any other form, including an unknown fourth word, gets the invalid-input marker through
        /// ret.
        /// </summary>
        private void ShowIpInterface(string command)
        {
            var action = command.Split(' ');
            bool ret = false;
            var temp = _Interface_all.Values();

            // Output is written only inside this block; ret stays false for a four-word form
            // without "bri", so only the error is shown.
            if ((action.Length == 4)||(action.Length == 3))
            {
                StringBuilder return_ip_inter = new StringBuilder();
                string IPAddress = "";
                string Method = "";
                string Status = "";
                string protocol = "";
                string type = "";
                // Detailed form: interfaces with an address get the full block, and those without
                // one get a two-line stub.
                if (action.Length == 3)
                {
                    ret = true;
                    for (int i = 0; i < temp.Count; ++i)
                    {
                        if (temp[i].IPAddress != "")
                        {
                            if (temp[i].Port > 100)
                            {
                                type = "Vlan" + (temp[i].Port - 100);
                            }
                            else
                            {
                                type = "FastEthernet0/" + temp[i].Port;
                            }
                            // Admin shutdown forces both states down. Otherwise an attached
                            // interface reads up, with line protocol up unless Down is set, and an
                            // unattached one reads down on both.
                            if (temp[i].AdminDown)
                            {
                                protocol = "down";
                                Status = "down";
                            }
                            else
                            {
                                if (temp[i].LineAttach)
                                {
                                    protocol = "up";
                                    if (!temp[i].Down)
                                    {
                                        Status = "up";
                                    }
                                    else
                                    {
                                        Status = "down";
                                    }
                                }
                                else
                                {
                                    protocol = "down";
                                    Status = "down";
                                }
                            }
                            return_ip_inter.Append(type + " is " + protocol + ", line protocol is " + Status + "\r\n");
                            return_ip_inter.Append("  Internet address is " + temp[i].IPAddress + "/" + ReturnMask(temp[i].Subnet) + "\r\n");
                            return_ip_inter.Append("  Broadcast address is 255.255.255.255\r\n");
                            return_ip_inter.Append("  Address determined by non-volatile memory\r\n");
                            return_ip_inter.Append("  MTU is 1500 bytes\r\n");
                            return_ip_inter.Append("  Helper address is not set\r\n");
                            return_ip_inter.Append("  Directed broadcast forwarding is disabled\r\n");
                            return_ip_inter.Append("  Outgoing access list is not set\r\n");
                            return_ip_inter.Append("  Inbound  access list is not set\r\n");
                            return_ip_inter.Append("  Proxy ARP is enabled\r\n");
                            return_ip_inter.Append("  Local Proxy ARP is disabled\r\n");
                            return_ip_inter.Append("  Security level is default\r\n");
                            return_ip_inter.Append("  Split horizon is enabled\r\n");
                            return_ip_inter.Append("  ICMP redirects are always sent\r\n");
                            return_ip_inter.Append("  ICMP unreachables are always sent\r\n");
                            return_ip_inter.Append("  ICMP mask replies are never sent\r\n");
                            return_ip_inter.Append("  IP fast switching is disabled\r\n");
                            return_ip_inter.Append("  IP CEF switching is disabled\r\n");
                            return_ip_inter.Append("  IP Null turbo vector\r\n");
                            return_ip_inter.Append("  IP multicast fast switching is disabled\r\n");
                            return_ip_inter.Append("  IP multicast distributed fast switching is disabled\r\n");
                            return_ip_inter.Append("  IP route-cache flags are Fast\r\n");
                            return_ip_inter.Append("  Router Discovery is disabled\r\n");
                            return_ip_inter.Append("  IP output packet accounting is disabled\r\n");
                            return_ip_inter.Append("  IP access violation accounting is disabled\r\n");
                            return_ip_inter.Append("  TCP/IP header compression is disabled\r\n");
                            return_ip_inter.Append("  RTP/IP header compression is disabled\r\n");
                            return_ip_inter.Append("  Probe proxy name replies are disabled\r\n");
                            return_ip_inter.Append("  Policy routing is disabled\r\n");
                            return_ip_inter.Append("  Network address translation is disabled\r\n");
                            return_ip_inter.Append("  BGP Policy Mapping is disabled\r\n");
                        }
                        else
                        {
                            // An interface without an address is always reported as
                            // administratively down here, whatever its AdminDown and LineAttach
                            // flags are.
                            if (temp[i].Port >100)
                            {
                                return_ip_inter.Append("Vlan" + (temp[i].Port - 100) + " is administratively down, line protocol is down" + "\r\n");
                            }
                            else
                            {
                                return_ip_inter.Append("FastEthernet0/" + temp[i].Port + " is administratively down, line protocol is down" + "\r\n");
                            }
                            return_ip_inter.Append("  Inbound  access list is not set\r\n");
                        }
                    }
                }
                else
                {
                    // Brief form: one row per interface, with columns lined up by padding instead
                    // of tabs.
                    if (action[3].StartsWith("bri"))
                    {
                        ret = true;
                        return_ip_inter.Append("Interface              IP-Address      OK? Method Status                Protocol\r\n");
                        for (int i = 0; i < temp.Count; ++i)
                        {
                            // With an address, the IP column is padded to 16 and the method reads
                            // manual; without one, fixed unassigned and unset text of the same
                            // widths keeps the columns lined up.
                            if (temp[i].IPAddress != "")
                            {
                                IPAddress = temp[i].IPAddress.PadRight(16, ' ');
                                Method = "manual ";
                            }
                            else
                            {
                                IPAddress = "unassigned      ";
                                Method = "unset  ";
                            }

                            // The Status column is padded to 22 characters: administratively down
                            // when shut down, otherwise up or down by LineAttach. The Protocol
                            // column is up only when the interface is attached, not Down and not
                            // shut down.
                            if (temp[i].AdminDown)
                            {
                                Status = "administratively down ";
                                protocol = "down";
                            }
                            else
                            {
                                if (temp[i].LineAttach)
                                {
                                    Status = "up".PadRight(22, ' ');
                                    if (!temp[i].Down)
                                    {
                                        protocol = "up";
                                    }
                                    else
                                    {
                                        protocol = "down";
                                    }
                                }
                                else
                                {
                                    Status = "down".PadRight(22, ' ');
                                    protocol = "down";
                                }
                            }
                            if (temp[i].Port > 100)
                            {
                                type = "Vlan" + (temp[i].Port - 100);
                            }
                            else
                            {
                                type = "FastEthernet0/" + temp[i].Port;
                            }
                            // Row layout: the name is padded to 23, then the 16-wide address, "YES
                            // ", the 7-wide method, the 22-wide status and the protocol word.
                            return_ip_inter.Append(type.PadRight(23, ' ') + IPAddress + "YES " + Method + Status + protocol + "\r\n");
                        }
                    }
                }
                this.myRichTextBox1.WriteValue(return_ip_inter.ToString());
            }

            // Both invalid lengths and an unknown fourth word end here.
            if (!ret)
            {
                InvalidWrite(command);
            }
        }

        /// <summary>
        /// Prints the route legend and then one line per ip_route entry in list order; entries of
        /// types other than C, S and R are skipped.
        /// </summary>
        private void ShowIpRoute()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Codes: C - connected, S - static, R - RIP, M - mobile, B - BGP\r\n");
            sb.Append("       D - EIGRP, EX - EIGRP external, O - OSPF, IA - OSPF inter area\r\n");
            sb.Append("       N1 - OSPF NSSA external type 1, N2 - OSPF NSSA external type 2\r\n");
            sb.Append("       E1 - OSPF external type 1, E2 - OSPF external type 2\r\n");
            sb.Append("       i - IS-IS, su - IS-IS summary, L1 - IS-IS level-1, L2 - IS-IS level-2\r\n");
            sb.Append("       ia - IS-IS inter area, * - candidate default, U - per-user static route\r\n");
            sb.Append("       o - ODR, P - periodic downloaded static route\r\n");
            sb.Append("\r\n");
            // The gateway line appears only when the table is empty; a non-empty table prints
            // routes without it.
            if (ip_route.Count == 0)
            {
                sb.Append("Gateway of last resort is not set\r\n");
            }
            else
            {
                foreach (var item in ip_route)
                {
                    switch (item.Type)
                    {
                        case "C":
                            sb.Append(item.Type.PadRight(5, ' ') + item.DestIP + " is directly connected, " + item.Interface + "\r\n");
                            break;
                        case "S":
                            sb.Append(item.Type.PadRight(5, ' ') + item.DestIP + " [1/0] via, " + item.Interface + "\r\n");
                            break;
                        case "R":
                            // RIP lines take their distance from the current rip_data.Distance,
                            // not from a value stored with the route, so changing the distance
                            // changes every R line shown.
                            sb.Append(item.Type.PadRight(5, ' ') + item.DestIP + " [" + rip_data.Distance + "/0] via " + item.Interface + ", " + item.Forward + ", " + "\r\n");
                            break;
                    }
                }
            }
            this.myRichTextBox1.WriteValue(sb.ToString());
        }

        /// <summary>
        /// Prints RIP status only when RIP is active; otherwise the command writes nothing at all.
        /// </summary>
        private void ShowIpProtocols()
        {
            if (rip_data.Active)
            {
                StringBuilder sb = new StringBuilder();
                string receive_version = "";
                // Only version 2 is shown as receiving version 2; any other version value shows
                // receive version 1.
                if (rip_data.Version == 2)
                {
                    receive_version = "2  ";
                }
                else
                {
                    receive_version = "1  ";
                }
                sb.Append("  Routing Protocol is \"rip\"\r\n");
                sb.Append("  Outgoing update filter list for all interfaces is not set\r\n");
                sb.Append("  Incoming update filter list for all interfaces is not set\r\n");
                sb.Append("  Sending updates every 30 seconds, next due in 7 seconds\r\n");
                sb.Append("  Invalid after 180 seconds, hold down 180, flushed after 240\r\n");
                sb.Append("  Redistributing: rip\r\n");
                sb.Append("  Default version control: send version " + rip_data.Version + ", receive version " + receive_version + "\r\n");
                sb.Append("    Interface             Send  Recv  Triggered RIP  Key-chain\r\n");
                // Lists interfaces that send and receive RIP, taking the port each network was
                // bound to when it was added.
                foreach (var item in rip_data.Values())
                {
                    // Port 0 means getNetworkPort found no attached interface for that network, so
                    // the network is listed under Routing for Networks but not under interfaces.
                    if ((item.Port > 0) && (item.myNetwork))
                    {
                        sb.Append("    FastEthernet0/" + item.Port.ToString().PadRight(2, ' ') + "       " + rip_data.Version + "     "+receive_version+"\r\n");
                    }
                }
                sb.Append("  Automatic network summarization is in effect\r\n");
                sb.Append("  Maximum path: 4\r\n");
                sb.Append("  Routing for Networks:\r\n");
                // Every network flagged myNetwork is listed here, including those bound to no
                // interface.
                foreach (var item in rip_data.Values())
                {
                    if (item.myNetwork)
                    {
                        sb.Append("    "+item.Network + "\r\n");                        
                    }
                }
                sb.Append("  Routing Information Sources:\r\n");
                sb.Append("  Gateway         Distance      Last Update\r\n");
                // The information source line uses fixed text; only the distance column comes from
                // rip_data.
                sb.Append("    192.168.10.1    " + rip_data.Distance.ToString().PadRight(3, ' ') + "           00:00:00\r\n");
                sb.Append("  Distance: (default is " + rip_data.Distance.ToString().PadRight(3, ' ') + ")\r\n");

                this.myRichTextBox1.WriteValue(sb.ToString());
            }
        }

        /// <summary>
        /// Prints the local time of DateTime.Now in the "hh:mm:ss:fff" format, where hh is the
        /// 12-hour clock, followed by the date.
        /// </summary>
        private void ShowClock()
        {
            this.myRichTextBox1.WriteValue("*" + DateTime.Now.ToString("hh:mm:ss:fff") + " UTC " + DateTime.Now.ToString("ddd MM dd yyyy"));
        }

        /// <summary>
        /// "show interfaces" (two words) prints every interface. "show interfaces fa 0/N" prints
        /// port N by taking list position N - 1. Any other shape writes an empty string.
        /// </summary>
        private void ShowInterfaces(string command)
        {
            var temp = command.Split(' ');
            StringBuilder sb = new StringBuilder();
            List<NetworkSimulator.data.Interface> interface_list = _Interface_all.Values();
            string interface_name = "";
            string Status = "";
            string protocol = "";
            string duplex = "";
            string speed = "";

            // Each interface's strings are reset at the start of the loop, so values from the
            // previous interface do not carry over.
            if (temp.Length == 2)
            {
                for (int i = 0; i < interface_list.Count; ++i)
                {
                    Status = "down";
                    protocol = "down";
                    duplex = "Full";
                    speed = "100Mb/s";
                    // Not attached leaves both states down. When attached, admin shutdown shows
                    // administratively down, otherwise it shows up unless Down is set, and line
                    // protocol is up whenever CDP_Enable is false.
                    if (interface_list[i].LineAttach)
                    {
                        if (interface_list[i].AdminDown)
                        {
                            Status = "administratively down";
                        }
                        else if (!interface_list[i].Down)
                        {
                            Status = "up";
                        }

                        if (!interface_list[i].CDP_Enable)
                        {
                            protocol = "up";
                        }
                    }
                    switch (interface_list[i].Duplex)
                    {
                        case NetworkSimulator.data.DuplexMode.Auto:
                            duplex = "Auto";
                            break;
                        case NetworkSimulator.data.DuplexMode.full:
                            duplex = "Full";
                            break;
                        case NetworkSimulator.data.DuplexMode.half:
                            duplex = "Half";
                            break;
                        default:
                            break;
                    }
                    // The speed line always uses the stored number, so an interface left on auto
                    // (speed 0) prints "0Mb/s"; the "100Mb/s" set above is always overwritten.
                    speed = interface_list[i].Speed + "Mb/s";
                    if (interface_list[i].Port > 100)
                    {
                        interface_name = "Vlan" + (interface_list[i].Port - 100);
                    }
                    else
                    {
                        interface_name = "FastEthernet0/" + interface_list[i].Port;
                    }
                    sb.Append(interface_name +" is " + Status + ", line protocol is " + protocol + "\r\n");
                    sb.Append("Hardware is DEC21140, address is ca00.1308.0000 (bia ca00.1308.0000)\r\n");
                    sb.Append("MTU 1500 bytes, BW 100000 Kbit, DLY 100 usec,\r\n");
                    sb.Append("   reliability 255/255, txload 1/255, rxload 1/255\r\n");
                    sb.Append("Encapsulation ARPA, loopback not set\r\n");
                    sb.Append("Keepalive set (10 sec)\r\n");
                    sb.Append(duplex + "-duplex, " + speed + ", 100BaseTX/FX\r\n");
                    sb.Append("ARP type: ARPA, ARP Timeout 04:00:00\r\n");
                    sb.Append("Last input never, output never, output hang never\r\n");
                    sb.Append("Last clearing of \"show interface\" counters never\r\n");
                    sb.Append("Input queue: 0/75/0/0 (size/max/drops/flushes); Total output drops: 0\r\n");
                    sb.Append("Queueing strategy: fifo\r\n");
                    sb.Append("Output queue: 0/40 (size/max)\r\n");
                    sb.Append("5 minute input rate 0 bits/sec, 0 packets/sec\r\n");
                    sb.Append("5 minute output rate 0 bits/sec, 0 packets/sec\r\n");
                    sb.Append("   0 packets input, 0 bytes\r\n");
                    sb.Append("   Received 0 broadcasts, 0 runts, 0 giants, 0 throttles\r\n");
                    sb.Append("   0 input errors, 0 CRC, 0 frame, 0 overrun, 0 ignored\r\n");
                    sb.Append("   0 watchdog\r\n");
                    sb.Append("   0 input packets with dribble condition detected\r\n");
                    sb.Append("   0 packets output, 0 bytes, 0 underruns\r\n");
                    sb.Append("   0 output errors, 0 collisions, 0 interface resets\r\n");
                    sb.Append("   0 babbles, 0 late collision, 0 deferred\r\n");
                    sb.Append("   1 lost carrier, 0 no carrier\r\n");
                    sb.Append("   0 output buffer failures, 0 output buffers swapped out\r\n");
                }
            }
            else if (temp.Length == 4)
            {
                if (temp[2].StartsWith("fa") && temp[3].StartsWith("0/"))
                {
                    // "0/5" becomes 5 and then position 4. This assumes the Values list holds
                    // ports 1, 2, 3 in order from the start; Convert.ToInt32 throws on text that
                    // is not a number.
                    int no_interface = Convert.ToInt32(temp[3].Replace("0/", "")) - 1;
                    Status = "down";
                    protocol = "down";
                    if (interface_list[no_interface].LineAttach)
                    {
                        if (interface_list[no_interface].AdminDown)
                        {
                            Status = "administratively down";
                        }
                        else if (!interface_list[no_interface].Down)
                        {
                            Status = "up";
                        }

                        if (!interface_list[no_interface].CDP_Enable)
                        {
                            protocol = "up";
                        }
                    }
                    switch (interface_list[no_interface].Duplex)
                    {
                        case NetworkSimulator.data.DuplexMode.Auto:
                            duplex = "Auto";
                            break;
                        case NetworkSimulator.data.DuplexMode.full:
                            duplex = "Full";
                            break;
                        case NetworkSimulator.data.DuplexMode.half:
                            duplex = "Half";
                            break;
                        default:
                            break;
                    }
                    speed = interface_list[no_interface].Speed + "Mb/s";
                    if (interface_list[no_interface].Port > 100)
                    {
                        interface_name = "Vlan" + (interface_list[no_interface].Port - 100);
                    }
                    else
                    {
                        interface_name = "FastEthernet0/" + interface_list[no_interface].Port;
                    }
                    sb.Append(interface_name + " is " + Status + ", line protocol is " + protocol + "\r\n");
                    sb.Append("Hardware is DEC21140, address is ca00.1308.0000 (bia ca00.1308.0000)\r\n");
                    sb.Append("MTU 1500 bytes, BW 100000 Kbit, DLY 100 usec,\r\n");
                    sb.Append("   reliability 255/255, txload 1/255, rxload 1/255\r\n");
                    sb.Append("Encapsulation ARPA, loopback not set\r\n");
                    sb.Append("Keepalive set (10 sec)\r\n");
                    sb.Append(duplex + "-duplex, " + speed + ", 100BaseTX/FX\r\n");
                    sb.Append("ARP type: ARPA, ARP Timeout 04:00:00\r\n");
                    sb.Append("Last input never, output never, output hang never\r\n");
                    sb.Append("Last clearing of \"show interface\" counters never\r\n");
                    sb.Append("Input queue: 0/75/0/0 (size/max/drops/flushes); Total output drops: 0\r\n");
                    sb.Append("Queueing strategy: fifo\r\n");
                    sb.Append("Output queue: 0/40 (size/max)\r\n");
                    sb.Append("5 minute input rate 0 bits/sec, 0 packets/sec\r\n");
                    sb.Append("5 minute output rate 0 bits/sec, 0 packets/sec\r\n");
                    sb.Append("   0 packets input, 0 bytes\r\n");
                    sb.Append("   Received 0 broadcasts, 0 runts, 0 giants, 0 throttles\r\n");
                    sb.Append("   0 input errors, 0 CRC, 0 frame, 0 overrun, 0 ignored\r\n");
                    sb.Append("   0 watchdog\r\n");
                    sb.Append("   0 input packets with dribble condition detected\r\n");
                    sb.Append("   0 packets output, 0 bytes, 0 underruns\r\n");
                    sb.Append("   0 output errors, 0 collisions, 0 interface resets\r\n");
                    sb.Append("   0 babbles, 0 late collision, 0 deferred\r\n");
                    sb.Append("   1 lost carrier, 0 no carrier\r\n");
                    sb.Append("   0 output buffer failures, 0 output buffers swapped out\r\n");
                }
            }
            // Written even when nothing was built, so an unrecognised form prints an empty line
            // instead of an error.
            this.myRichTextBox1.WriteValue(sb.ToString());
        }
        #endregion


        #region "config コマンド"
        /// <summary>
        /// Caret placement with no offset, which points at the start of the last word.
        /// </summary>
        private void InvalidWrite(String command)
        {
            InvalidWrite(command, 0);
        }
        /// <summary>
        /// Prints a caret under the last word of the command followed by the invalid input message.
        /// The indent is the prompt length plus every word but the last, each with its following
        /// space. For prompt "Switch1(config)#" (16 characters) and "hostname a b", that is 16 + 9
        /// + 2 = 27 spaces, putting the caret under "b".
        /// </summary>
        private void InvalidWrite(String command, int optionMinus)
        {
            var temp = command.Split(' ');
            string err_str = "";
            // The prompt length is counted because the typed command is shown right after the host
            // name and mode suffix.
            for (int i = 0; i < (this.myRichTextBox1.HeaderLine1 + this.myRichTextBox1.HeaderLine2).Length; ++i)
            {
                err_str += " ";
            }
            // Counts each word's length plus one separator, assuming single spaces; the command
            // text is used as typed.
            for (int i = 0; i < (temp.Length - 1); ++i)
            {
                for (int n = 0; n < temp[i].Length; ++n)
                {
                    err_str += " ";
                }
                err_str += " ";
            }
            // A negative optionMinus moves the caret left by removing trailing spaces, and a
            // positive one moves it right; Interface uses 2 and -2.
            if (optionMinus < 0)
            {
                err_str = err_str.Substring(0, err_str.Length + optionMinus);
            }
            else if (optionMinus > 0)
            {
                for (int i = 0; i < optionMinus; ++i)
                {
                    err_str += " ";
                }
            }
            this.myRichTextBox1.WriteValue(err_str + "^\r\n% Invalid input detected at '^' marker.\r\n");
        }

        /// <summary>
        /// Needs exactly "hostname NAME": more words are rejected. The new name goes to both the
        /// prompt and the window title, which running-config reads.
        /// </summary>
        private void hostname(string command)
        {
            var temp = command.Split(' ');
            if (temp.Length > 2)
            {
                InvalidWrite(command);
            }
            else
            {
                this.myRichTextBox1.HeaderLine1 = temp[1];
                this.Text = temp[1];
            }
        }

        /// <summary>
        /// Takes exactly three words. Level 0 stores the plain enable password, and level 1 stores
        /// only the MD5 hex of the secret, which the login check compares against. Other levels are
        /// ignored.
        /// </summary>
        private void setPassword(string command, int pass_level)
        {
            var temp = command.Split(' ');
            if (temp.Length == 3)
            {
                switch (pass_level)
                {
                    case 0:
                        password = temp[2];
                        break;
                    case 1:
                        secret_pass = setMD5(temp[2]);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                InvalidWrite(command);
            }
        }

        /// <summary>
        /// Takes "ip route NETWORK MASK NEXT" as exactly five words. The mask must give a non-zero
        /// prefix and the network must parse as an address before a static route is stored; other
        /// word counts are ignored without a message.
        /// </summary>
        private void setIpRoute(string command)
        {
            var temp = command.Split(' ');
            bool ret = false;
            if (temp.Length == 5)
            {
                System.Net.IPAddress adr;
                string forward = "";
                if (ReturnMask(temp[3]) == 0)
                {
                    ret = false;
                }
                else
                {
                    if (System.Net.IPAddress.TryParse(temp[2], out adr))
                    {
                        ret = true;
                        // A next hop that parses as an address is stored in normalized form.
                        // Otherwise it is taken as an interface name with "fa" expanded, so
                        // "fa0/2" is stored as "FastEthernet0/2".
                        if (System.Net.IPAddress.TryParse(temp[4], out adr))
                        {
                            forward = adr.ToString();
                        }
                        else
                        {
                            forward = temp[4].Replace("fa", "FastEthernet");
                        }
                    }
                }

                if (ret)
                {
                    var shortnet = temp[2].Split('.');
                    ip_route.Add(new NetworkSimulator.data.RootInfo("S", GetNetworkAddress(temp[2], temp[3]), temp[3], shortnet[0] + "." + shortnet[1] + "." + shortnet[2] + ".1", forward));
                }
                else
                {
                    InvalidWrite(command);
                }
            }
        }

        /// <summary>
        /// "vlan N" creates VLAN N with empty fields if it is missing, then enters Vlan mode with
        /// addKey set to N so that name applies to it. A number that does not parse does nothing
        /// and prints no error.
        /// </summary>
        private void vlan(string command)
        {
            var temp = command.Split(' ');
            if (temp.Length == 2)
            {
                int vlan_num = 0;

                if (Int32.TryParse(temp[1], out vlan_num))
                {
                    if (!vlan_all.ContainsKey(vlan_num))
                    {
                        vlan_all.Add(vlan_num, new NetworkSimulator.data.Vlans("", ""));
                    }
                    ChangeAuth(NetworkSimulator.data.AuthMode.Vlan);
                    // addKey is set after the mode change, and vlan_name reads it as the
                    // dictionary key.
                    addKey = vlan_num;
                }
            }
            else
            {
                InvalidWrite(command);
            }
        }

        /// <summary>
        /// Renames the VLAN that the last vlan command selected; it needs exactly "name X", so
        /// names with spaces are rejected.
        /// </summary>
        private void vlan_name(string command)
        {
            var temp = command.Split(' ');
            if (temp.Length == 2)
            {
                vlan_all[addKey].Name = temp[1];
            }
            else
            {
                InvalidWrite(command);
            }
        }

        /// <summary>
        /// Takes exactly "password X" in vty mode and stores X as typed, which running-config
        /// prints back.
        /// </summary>
        private void vty_Password(string command)
        {
            var temp = command.Split(' ');
            if (temp.Length == 2)
            {
                vty_pass = temp[1];
            }
            else
            {
                InvalidWrite(command);
            }
        }

        /// <summary>
        /// Takes "exec-timeout A B", where both words must parse as integers. The values are stored
        /// as the two original texts joined by a space, without range checks.
        /// </summary>
        private void vty_Exec_Timeout(string command)
        {
            var temp = command.Split(' ');
            bool ret = false;
            if (temp.Length == 3)
            {
                int timeout_1 = 0;
                int timeout_2 = 0;
                if (Int32.TryParse(temp[1], out timeout_1) && Int32.TryParse(temp[2], out timeout_2))
                {
                    ret = true;
                    vty_timeout = temp[1] + " " + temp[2];
                }
            }
            if (!ret)
            {
                InvalidWrite(command);
            }
        }

        /// <summary>
        /// "interface fa 0/N" with N from 1 to 16 enters Interface mode on port N. "interface vl
        /// N" needs an existing VLAN and creates its interface under key N + 100.
        /// </summary>
        private void Interface(string command)
        {
            var temp = command.Split(' ');
            if (temp.Length == 3)
            {
                if (temp[1].StartsWith("fa"))
                {
                    // The port word only has to contain "0/" somewhere; the number after the first
                    // slash is then parsed.
                    if (temp[2].IndexOf("0/") >= 0)
                    {
                        int port_num = 0;
                        var set_port = temp[2].Split('/');
                        if (Int32.TryParse(set_port[1], out port_num))
                        {
                            // Only ports 1 to 16 are accepted. addKey is set to the port so that
                            // the later speed, duplex, ip and shutdown commands edit it through
                            // Keys.
                            if (0 < port_num && port_num <= 16)
                            {
                                addKey = port_num;
                                ChangeAuth(NetworkSimulator.data.AuthMode.Interface);
                            }
                            else
                            {
                                // Shifts the caret two columns right, past the "0/" part of the
                                // port word, to the port number.
                                InvalidWrite(command, 2);
                            }
                        }
                        else
                        {
                            InvalidWrite(command);
                        }
                    }
                    else
                    {
                        // Shifts the caret two columns left when the port word has no "0/" at all.
                        InvalidWrite(command, -2);
                    }
                }
                else if (temp[1].StartsWith("vl"))
                {
                    int vlan_num = 0;
                    if (Int32.TryParse(temp[2], out vlan_num))
                    {
                        if (vlan_all.ContainsKey(vlan_num))
                        {
                            // VLAN interfaces are kept under the VLAN number plus 100, so VLAN 10
                            // becomes key 110, which the show commands print back as Vlan10.
                            addKey = vlan_num + 100;
                            // Adds a new interface record each time the command succeeds, then
                            // enters Interface mode on it.
                            _Interface_all.Add(new NetworkSimulator.data.Interface(addKey, 0, NetworkSimulator.data.DuplexMode.Auto, "", "", true, false));
                            ChangeAuth(NetworkSimulator.data.AuthMode.Interface);
                        }
                        else
                        {
                            InvalidWrite(command);
                        }
                    }
                    else
                    {
                        InvalidWrite(command);
                    }
                }
            }
            else
            {
                InvalidWrite(command);
            }
        }

        /// <summary>
        /// Takes exactly "speed N" with N equal to 10, 100 or 1000; anything else, including
        /// "auto", is rejected with the caret message.
        /// </summary>
        private void int_Speed(string command)
        {
            var temp = command.Split(' ');
            bool ret = false;

            if (temp.Length == 2)
            {
                int speed = 0;
                if (Int32.TryParse(temp[1], out speed))
                {
                    if (speed == 10 || speed == 100 || speed == 1000)
                    {
                        _Interface_all.Keys(addKey).Speed = speed;
                        // Other devices are told about the new speed only when it is accepted.
                        CDP_Event();
                        ret = true;
                    }
                }
            }

            if (!ret)
            {
                InvalidWrite(command);
            }
        }

        /// <summary>
        /// Takes exactly "duplex full" or "duplex half"; other words, including "auto", are
        /// rejected, and no CDP event is raised.
        /// </summary>
        private void int_Duplex(string command)
        {
            var temp = command.Split(' ');
            bool ret = false;

            if (temp.Length == 2)
            {
                if (temp[1] == "full" || temp[1] == "half")
                {
                    ret = true;
                    if (temp[1] == "full")
                    {
                        _Interface_all.Keys(addKey).Duplex = NetworkSimulator.data.DuplexMode.full;
                    }
                    else
                    {
                        _Interface_all.Keys(addKey).Duplex = NetworkSimulator.data.DuplexMode.half;
                    }
                }
            }

            if (!ret)
            {
                InvalidWrite(command);
            }
        }

        /// <summary>
        /// Takes "ip address ADDR MASK". Both words only need to parse as IP addresses, so the mask
        /// is not checked for contiguous bits. The typed text, not the normalized form, is stored.
        /// </summary>
        private void int_IpAddress(string command)
        {
            var temp = command.Split(' ');
            bool ret = false;

            if (temp.Length == 4)
            {
                System.Net.IPAddress adr;
                if (System.Net.IPAddress.TryParse(temp[2], out adr))
                {
                    if (System.Net.IPAddress.TryParse(temp[3], out adr))
                    {
                        // Storing the address lets the ConnectedRoute call after this command add
                        // the port's connected route if the port is attached and up.
                        _Interface_all.Keys(addKey).IPAddress = temp[2];
                        _Interface_all.Keys(addKey).Subnet = temp[3];
                        ret = true;
                    }
                }
            }

            if (!ret)
            {
                InvalidWrite(command);
            }
        }

        /// <summary>
        /// Clears the admin shutdown and raises the CDP event so other devices can react to the
        /// port being back up.
        /// </summary>
        private void int_NoShutdown()
        {
            _Interface_all.Keys(addKey).AdminDown = false;
            CDP_Event();
        }

        /// <summary>
        /// Speed 0 and Auto duplex mean autonegotiation: running-config then prints speed Auto, and
        /// the CDP event reports 0.
        /// </summary>
        private void int_NoSpeed()
        {
            _Interface_all.Keys(addKey).Speed = 0;
            _Interface_all.Keys(addKey).Duplex = NetworkSimulator.data.DuplexMode.Auto;
            CDP_Event();
        }

        /// <summary>
        /// Clears the address and mask; any connected route added before stays in ip_route, since
        /// ConnectedRoute only adds.
        /// </summary>
        private void int_NoIPAddress()
        {
            _Interface_all.Keys(addKey).IPAddress = "";
            _Interface_all.Keys(addKey).Subnet = "";
        }

        /// <summary>
        /// Sets the admin shutdown flag only; no event is raised, unlike no shutdown.
        /// </summary>
        private void int_Shutdown()
        {
            _Interface_all.Keys(addKey).AdminDown = true;
        }

        /// <summary>
        /// Reports the current speed of the interface at addKey to subscribers; with no subscriber,
        /// nothing happens.
        /// </summary>
        private void CDP_Event()
        {
            if (onCDP != null) { onCDP(this, _Interface_all.Keys(addKey).Speed); }
        }
        #endregion
        #region "RIP"
        /// <summary>
        /// Sets the administrative distance shown by show ip route and show ip protocols;
        /// Convert.ToInt32 throws on text that is not a number, and no range is checked.
        /// </summary>
        private void rip_distance(string command)
        {
            rip_data.Distance = Convert.ToInt32(command.Split(' ')[1]);
        }

        /// <summary>
        /// Any integer is stored; only the value 2 changes running-config and the receive version
        /// text.
        /// </summary>
        private void rip_version(string command)
        {
            rip_data.Version = Convert.ToInt32(command.Split(' ')[1]);
        }

        private void rip_network(string command)
        {
            var temp = command.Split(' ');
            System.Net.IPAddress adr;
            if (System.Net.IPAddress.TryParse(temp[1], out adr))
            {
                string Setnetwork = "";
                int port = 0;
                string[] temp_addr = adr.ToString().Split('.');
                // The test uses the normalized address text, so leading zeros or other typed forms
                // do not change which range is chosen.
                if (adr.ToString().StartsWith("10."))
                {
                    Setnetwork = "10.0.0.0";
                }
                else if (adr.ToString().StartsWith("172."))
                {
                    Setnetwork = temp_addr[0] + "." + temp_addr[1] + ".0.0";
                }
                else if (adr.ToString().StartsWith("192."))
                {
                    Setnetwork = temp_addr[0] + "." + temp_addr[1] + "." + temp_addr[2] + ".0";
                }
                // Addresses outside these three ranges are ignored without a message, and RIP
                // stays inactive if it was not active already.
                if (Setnetwork == "") { return; }
                rip_data.Active = true;
                // The port is fixed when the network is added; a port that is attached or
                // addressed later does not update it, and 0 means no match was found.
                port = getNetworkPort(Setnetwork);
                // The new network is handed to rip_data through the Add property, flagged
                // myNetwork so the show commands list it.
                rip_data.Add = new data.NetworkInfo(port, Setnetwork, true);

                // Subscribers receive the whole RIP object after each successful add.
                if (onRIP != null) { onRIP(this, rip_data); }
            }

        }

        /// <summary>
        /// Takes "no network ADDR". The third word is normalized and passed to Remove as it is,
        /// without the classful rounding used when adding, and subscribers are told only when
        /// Remove reports success.
        /// </summary>
        private void rip_no_network(string command)
        {
            var temp = command.Split(' ');
            System.Net.IPAddress adr;
            if (System.Net.IPAddress.TryParse(temp[2], out adr))
            {
                // Remove returns whether an entry went away; on false the command is silent and no
                // event is raised.
                if (rip_data.Remove(adr.ToString()))
                {
                    if (onRIP != null) { onRIP(this, rip_data); }
                }
            }
        }
        #endregion
        #endregion
    }
}
