using System;
using System.Drawing;
using System.Windows.Forms;
using NetworkSimulator.data;
using NetworkSimulator.myControls;

namespace NetworkSimulator
{
    /// <summary>
    /// Starts the main window: two switch icons linked on FastEthernet0/1.
    /// </summary>
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(CreateMainForm());
        }

        /// <summary>
        /// Builds the main window without running the message loop.
        /// </summary>
        public static Form CreateMainForm()
        {
            Form main_form = new Form();
            main_form.Text = "NetworkSimulator";
            rPictureBox switch1 = CreateSwitch("Switch1", new Point(40, 40));
            rPictureBox switch2 = CreateSwitch("Switch2", new Point(160, 40));
            switch1.other_networks.Add(switch2);
            switch2.other_networks.Add(switch1);
            main_form.Controls.Add(switch1);
            main_form.Controls.Add(switch2);
            return main_form;
        }

        /// <summary>
        /// FastEthernet0/1 (index 0) is the only attached port and the one the CDP check compares.
        /// </summary>
        private static rPictureBox CreateSwitch(string f_hostname, Point f_location)
        {
            rPictureBox icon = new rPictureBox();
            icon.HostName = f_hostname;
            icon.Location = f_location;
            Interfaces ports = new Interfaces();
            ports[0].CDP = true;
            icon.setInterfaces(ports);
            bool[] lines = new bool[16];
            lines[0] = true;
            icon.setLine(lines);
            return icon;
        }
    }
}
