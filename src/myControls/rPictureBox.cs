/*
 * Represents one simulated device on the canvas as a picture that creates and owns its console
 * window, a SwitchForm. Host name, interfaces, line flags and RIP data are kept in fields until
 * the first paint while Enabled; that paint builds the form from them, subscribes to its CDP, RIP
 * and ping events and hides it, and a double-click then toggles it. The event handlers look at the
 * neighbour controls in other_networks: RIP merges their networks into this form's routes, CDP
 * compares interface speeds, and ping checks the form's route table. A timer repeats the RIP
 * exchange every 30 s.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using NetworkSimulator.data;

namespace NetworkSimulator.myControls
{
    public class rPictureBox : PictureBox
    {
        
        /// <summary>
        /// Neighbouring controls also read this field directly in their CDP handler, so any control
        /// listed in another's other_networks needs setInterfaces called.
        /// </summary>
        private Interfaces _interfaces;

        /// <summary>
        /// The form receives these flags once, when it is created; setLine stores the caller's
        /// array itself.
        /// </summary>
        private bool[] _Lines = new bool[16];
        private SwitchForm switch_form;
        /// <summary>
        /// Only a seed: the form receives it at creation, and it decides whether the timer starts
        /// then. After that, RipData reads the form's RIP_Data instead.
        /// </summary>
        private RIP _rip_data = new RIP();
        /// <summary>
        /// Interval is 30000 ms, set in InitializeComponent; each tick reruns the RIP exchange with
        /// the form's data.
        /// </summary>
        private Timer RipTimer;
        private String hostName;
        public String HostName
        {
            get { return hostName; }
            set {
                hostName = value;
            }
        }
        
        /// <summary>
        /// Neighbouring devices, visited in list order by RipProcess and switch_form_onCDP.
        /// </summary>
        public List<rPictureBox> other_networks = new List<rPictureBox>();
        private Dictionary<int, Vlans> VLAN_ALL = new Dictionary<int, Vlans>();
         public rPictureBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Needs a paint to have created the form first; a disabled control ignores the
        /// double-click.
        /// </summary>
        private void rPictureBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if(Enabled){
                if (switch_form.Visible)
                {
                    switch_form.Visible = false;
                }
                else
                {
                    switch_form.Visible = true;
                    switch_form.Activate();

                }
            }
        }


        public string getRouterConfig()
        {
            if (switch_form != null)
            {
                return switch_form.Config;
            }
            return "";
        }


        /// <summary>
        /// Needs the form to exist, so a paint while Enabled must come before this call.
        /// </summary>
        public bool getWriteMemory()
        {
            return switch_form.ConfigSaved;
        }


        /// <summary>
        /// Before the form exists, the getter returns a new empty RIP each time, not _rip_data. The
        /// setter only changes the seed, which has no effect once the form has been created.
        /// </summary>
        public RIP RipData
        {
            get
            {
                if(switch_form != null){
                    return switch_form.RIP_Data;
                }
                else
                {
                    return new RIP();
                }
            }
            set { _rip_data = value; }
        }


        public void setLine(bool[] f_attach_line)
        {
            _Lines = f_attach_line;
        }

        public void setInterfaces(Interfaces f_int)
        {
            _interfaces = f_int;
        }

        /// <summary>
        /// Does work only while switch_form is null; later paints just draw the image. A
        /// SystemException is written to the console and swallowed; if the SwitchForm constructor
        /// threw, switch_form stays null and the next paint tries again.
        /// </summary>
        private void rPictureBox_Paint(object sender, PaintEventArgs e)
        {
            if (Enabled)
            {
                try
                {
                    if (switch_form == null)
                    {
                        switch_form = new SwitchForm(HostName);
                        switch_form.InterfaceAll = _interfaces;
                        switch_form.LineAttachment(_Lines);
                        switch_form.RIP_Data = _rip_data;
                        switch_form.onCDP += new SwitchForm.CDP(switch_form_onCDP);
                        switch_form.onRIP += new SwitchForm.RipEvent(switch_form_onRIP);
                        switch_form.onPing += new SwitchForm.PingEvent(switch_form_onPing);

                            // The timer starts here only when the seed is already active;
                            // otherwise the form's RIP event starts it.
                            if (_rip_data.Active)
                            {
                                RipTimer.Start();
                            }
                            switch_form.Visible = false;
                    }

                }
                catch (SystemException se)
                {
                    Console.WriteLine(se.Message);
                }
            }
        }

        /// <summary>
        /// Merges routes from each neighbour that runs the same RIP version and shares at least one
        /// network with rip. All of that neighbour's networks are added to this form's RIP data,
        /// and each one not known before also gets an R route on FastEthernet0/port, with the
        /// network itself as next hop. shares_network is cleared after each match, so every
        /// neighbour is judged on its own.
        /// </summary>
        private void RipProcess(RIP rip)
        {
            
            bool shares_network = false;
            foreach (rPictureBox con in other_networks)
            {
                
                // A device whose form is not created yet gives an empty RIP, so it is skipped.
                if (rip.Version == con.RipData.Version)
                {
                    foreach (NetworkInfo ni in con.RipData.Values())
                    {
                        foreach (NetworkInfo ni2 in rip.Values())
                        {
                            if (ni.Network == ni2.Network)
                            {
                                shares_network = true;
                                break;
                            }
                        }

                        if (shares_network)
                        {
                            break;
                        }
                    }
                }

                if (shares_network)
                {

                    foreach (NetworkInfo ni in con.RipData.Values())
                    {
                        // Must be read before the Add below; once the network has been added it
                        // would count as known, and no route would be created.
                        bool known_network = switch_form.RIP_Data.Contains(ni.Network);

                        NetworkInfo n = new NetworkInfo(ni.Port, ni.Network, false);
                        switch_form.RIP_Data.Add = n;

                        if (!known_network)
                        {
                            //自装置の転送先と同じ場合は追加しない
                            string net_mask = "";
                            if (ni.Network.StartsWith("10."))
                            {
                                net_mask = "255.0.0.0";
                            }
                            else if (ni.Network.StartsWith("172."))
                            {
                                net_mask = "255.255.0.0";
                            }
                            else if (ni.Network.StartsWith("192"))
                            {
                                net_mask = "255.255.255.0";
                            }
                            
                            switch_form.ip_route.Add(new RootInfo("R",ni.Network, net_mask, ni.Network, "FastEthernet0/" + n.Port));
                        }
                    }

                    shares_network = false;
                }
            }
        }

        private void RipTimer_Tick(object sender, EventArgs e)
        {
            RipProcess(switch_form.RIP_Data);
        }

        /// <summary>
        /// Makes sure the timer is running, then either stops it again when the form reports RIP
        /// inactive or runs an exchange at once with the RIP data the event carries.
        /// </summary>
        public void switch_form_onRIP(object sender, RIP e)
        {
            if (!RipTimer.Enabled)
            {
                RipTimer.Start();
            }
            
            
            if(!switch_form.RIP_Data.Active){
                RipTimer.Stop();
            }
            else
            {
                RipProcess(e);
            }
        }

        /// <summary>
        /// For each neighbour, only its first interface with CDP set is compared, and a speed of 0
        /// on either side counts as a match. Every neighbour with such an interface overwrites this
        /// form's interface 0 setting, so the last one decides.
        /// </summary>
        private void switch_form_onCDP(object sender, int speed)
        {

            foreach (rPictureBox con in other_networks)
            {
                foreach (Interface i in con._interfaces.Values())
                {
                    if (i.CDP)
                    {
                        if (i.Speed == 0 || speed == 0 || i.Speed == speed)
                        {
                            switch_form.InterfaceAll[0].CDP_Enable = true;
                        }
                        else
                        {
                            switch_form.InterfaceAll[0].CDP_Enable = false;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the console reply for a ping without sending anything: the ping succeeds when the
        /// target lies strictly inside the range of any route in the form's table.
        /// </summary>
        private void switch_form_onPing(object sender, string ip)
        {

            bool ret = false;

            string netadr = returnNetAddress(ip);

            //テキストボックス、ダミーでぴんぐ
            string text = "\r\n";
            text += "Type escape sequence to abort.\r\n";
            text += "Sending 5, 100-byte ICMP Echos to 192.168.10.2, timeout is 1 seconds:\r\n";

            string[] piip = ip.Split('.');
            string piipstr = "";

            for (int i = 0; i < 4; i++)
            {
                piipstr += Convert.ToString(Convert.ToInt32(piip[i]), 2).PadLeft(8, '0');
            }
            int pibyte = Convert.ToInt32(piipstr, 2);

            foreach (RootInfo ri in switch_form.ip_route)
            {
                int RiMin = returnNetworkRange(ri.Forward, ri.Subnet,'0');
                int RiMax = returnNetworkRange(ri.Forward, ri.Subnet,'1');
                
                if (RiMin < pibyte && pibyte < RiMax)
                {
                    ret = true;
                    break;
                }//if
            }

            if (ret)
            {

                text += "!!!!!\r\n";
                text += "Success rate is 100 percent (5/5), round-trip min/avg/max = 4/4/4 ms\r\n";
            }
            else
            {
                text += ".....\r\n";
                text += "Success rate is 0 percent (0/5)";
            }

            switch_form.RecivePing(text);
        }

        /// <summary>
        /// Gives the classful network text for first octets 10, 172 and 192, and an empty string
        /// for any other. For 192, the second octet is written as 168 whatever the input holds.
        /// </summary>
        private string returnNetAddress(string address)
        {
            string[] iparray = address.Split('.');
            string retAddress = "";
            switch (iparray[0])
            {
                case "10":
                    retAddress = "10.0.0.0";
                    break;

                case "172":
                    retAddress = "172." + iparray[1] + ".0.0";
                    break;

                case "192":
                    retAddress = "192.168." + iparray[2] + ".0";
                    break;

                default:
                    break;
            }

            return retAddress;

        }

        /// <summary>
        /// Only the exact dotted text of the 32 contiguous masks is recognised; anything else,
        /// including an empty string, gives 0.
        /// </summary>
        private int returnNetworkCider(string mask)
        {
            int NetCider = 0;

            switch (mask)
            {

                case "255.255.255.255":
                    NetCider = 32;
                    break;

                case "255.255.255.254":
                    NetCider = 31;
                    break;

                case "255.255.255.252":
                    NetCider = 30;
                    break;

                case "255.255.255.248":
                    NetCider = 29;
                    break;

                case "255.255.255.240":
                    NetCider = 28;
                    break;

                case "255.255.255.224":
                    NetCider = 27;
                    break;

                case "255.255.255.192":
                    NetCider = 26;
                    break;

                case "255.255.255.128":
                    NetCider = 25;
                    break;

                case "255.255.255.0":
                    NetCider = 24;
                    break;

                case "255.255.254.0":
                    NetCider = 23;
                    break;

                case "255.255.252.0":
                    NetCider = 22;
                    break;

                case "255.255.248.0":
                    NetCider = 21;
                    break;

                case "255.255.240.0":
                    NetCider = 20;
                    break;

                case "255.255.224.0":
                    NetCider = 19;
                    break;

                case "255.255.192.0":
                    NetCider = 18;
                    break;

                case "255.255.128.0":
                    NetCider = 17;
                    break;

                case "255.255.0.0":
                    NetCider = 16;
                    break;

                case "255.254.0.0":
                    NetCider = 15;
                    break;

                case "255.252.0.0":
                    NetCider = 14;
                    break;

                case "255.248.0.0":
                    NetCider = 13;
                    break;

                case "255.240.0.0":
                    NetCider = 12;
                    break;

                 case "255.224.0.0":
                    NetCider = 11;
                    break;

                case "255.192.0.0":
                    NetCider = 10;
                    break;

                case "255.128.0.0":
                    NetCider = 9;
                    break;

                case "255.0.0.0":
                    NetCider = 8;
                    break;

                case "254.0.0.0":
                    NetCider = 7;
                    break;

                case "252.0.0.0":
                    NetCider = 6;
                    break;

                case "248.0.0.0":
                    NetCider = 5;
                    break;

                case "240.0.0.0":
                    NetCider = 4;
                    break;

                case "224.0.0.0":
                    NetCider = 3;
                    break;

                case "192.0.0.0":
                    NetCider = 2;
                    break;

                case "128.0.0.0":
                    NetCider = 1;
                    break;

                default:
                    break;

            }

            return NetCider;
        }

        private int returnNetworkRange(string address, string mask,char addChar)
        {

            int networkNum = returnNetworkCider(mask);
            
            string[] iparray = address.Split('.');
            string networkStr = "";
            for (int i = 0; i < 4; i++)
            {
                networkStr += Convert.ToString(Convert.ToInt32(iparray[i]), 2).PadLeft(8, '0');
            }
            networkStr = networkStr.Substring(0, networkNum).PadRight(32, addChar);

            return Convert.ToInt32(networkStr, 2);
        }

        public void setVlan(Dictionary<int, Vlans> f_vlaue)
        {
            VLAN_ALL = f_vlaue;
        }

        /// <summary>
        /// Returns the form's VLAN table when the form exists and has one, and otherwise what
        /// setVlan stored.
        /// </summary>
        public Dictionary<int, Vlans> getVlan()
        {

            if (switch_form != null)
            {
                if (switch_form.VLANS != null)
                {
                    return switch_form.VLANS;
                }
            }

            return VLAN_ALL;
        }


        /// <summary>
        /// After Close, the next paint creates a fresh form from the stored fields, so state held
        /// only in the closed form is not carried over. The RIP timer stops with the form; the
        /// paint that creates the next one starts it again while RIP is active.
        /// </summary>
        public void RestartRouter()
         {
             if (switch_form != null)
             {
                 RipTimer.Stop();
                 switch_form.Close();
                 switch_form = null;
                 this.Refresh();
             }
         }

        #region Component コード

        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The form is not held in components, so it is disposed here on its own.
            if (disposing && (switch_form != null))
            {
                switch_form.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(rPictureBox));
            this.RipTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // RipTimer
            // 
            this.RipTimer.Interval = 30000;
            this.RipTimer.Tick += new System.EventHandler(this.RipTimer_Tick);
            // 
            // rPictureBox
            // 
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Image = ((System.Drawing.Image)(resources.GetObject("$this.Image")));
            this.Size = new System.Drawing.Size(70, 45);
            this.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.rPictureBox_Paint);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.rPictureBox_MouseDoubleClick);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
