using System;
using System.Reflection;
using System.Windows.Forms;
using NetworkSimulator;
using NetworkSimulator.myControls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NetworkSimulator.Tests
{
    /// <summary>
    /// The started main window with its two linked switch icons, and the console of each as a
    /// user drives it: typed characters and key presses go through the console's own window
    /// procedure, as the keyboard's messages do.
    /// </summary>
    public class Lab : IDisposable
    {
        public readonly Form Main = Program.CreateMainForm();
        public readonly rPictureBox Icon1;
        public readonly rPictureBox Icon2;

        public Lab()
        {
            Icon1 = (rPictureBox)Main.Controls[0];
            Icon2 = (rPictureBox)Main.Controls[1];
            Main.Show();
            Pump();
        }

        public static void Pump()
        {
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
            }
        }

        public static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void DoubleClick(rPictureBox icon)
        {
            typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(icon, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0) });
            Pump();
        }

        /// <summary>
        /// Opens the icon's console with a double-click, as a user does.
        /// </summary>
        public SwitchConsole Open(rPictureBox icon)
        {
            DoubleClick(icon);
            return new SwitchConsole((SwitchForm)Field(icon, "switch_form"));
        }

        public void Dispose()
        {
            Main.Close();
            Main.Dispose();
        }
    }

    public class SwitchConsole
    {
        const int WM_KEYDOWN = 0x0100;
        const int WM_KEYUP = 0x0101;
        const int WM_CHAR = 0x0102;
        public readonly SwitchForm Form;
        public readonly myRichTextBox Box;

        public SwitchConsole(SwitchForm form)
        {
            Form = form;
            Box = (myRichTextBox)Lab.Field(form, "myRichTextBox1");
        }

        public string LastLine { get { return Box.Lines[Box.Lines.Length - 1]; } }

        void Send(int msg, int param)
        {
            object[] args = { Message.Create(Box.Handle, msg, (IntPtr)param, IntPtr.Zero) };
            typeof(RichTextBox).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Box, args);
        }

        /// <summary>
        /// A key's down message, the character it types, if any, and its up message.
        /// </summary>
        void Stroke(Keys key, char typed)
        {
            Send(WM_KEYDOWN, (int)key);
            if (typed != '\0')
            {
                Send(WM_CHAR, typed);
            }
            Send(WM_KEYUP, (int)key);
        }

        public void Type(string text)
        {
            foreach (char c in text)
            {
                Stroke(char.IsLetterOrDigit(c) ? (Keys)char.ToUpperInvariant(c) : c == ' ' ? Keys.Space : Keys.Oem8, c);
            }
        }

        public void Press(Keys key)
        {
            Stroke(key, key == Keys.Return ? '\r' : key == Keys.Back ? '\b' : key == Keys.Tab ? '\t' : '\0');
            Lab.Pump();
        }

        /// <summary>
        /// Types a line, presses Return and gives back all that the console wrote after it.
        /// </summary>
        public string Run(string line)
        {
            Type(line);
            int start = Box.TextLength;
            Press(Keys.Return);
            return Box.Text.Substring(Math.Min(start, Box.TextLength));
        }

        public void RunAll(params string[] lines)
        {
            foreach (string line in lines)
            {
                Run(line);
            }
        }
    }
}
