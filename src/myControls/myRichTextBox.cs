/*
 * Turns a rich text box into a command-line console whose last line is a prompt (HeaderLine1 plus
 * HeaderLine2) followed by the user's input. Key handling keeps the caret at the end, blocks edits
 * into the prompt, walks an input history with Up and Down, and completes words on Tab. On Return
 * the input is passed, with AuthLevel, to a CommandClass instance, and the result is either
 * printed or raised through onInputCommand. Password and save-question lines skip the command
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NetworkSimulator.data;

namespace NetworkSimulator.myControls
{
    public partial class myRichTextBox : RichTextBox
    {
        /// <summary>
        /// Its length marks where input starts on the last line, so it is rebuilt whenever either
        /// prompt part changes.
        /// </summary>
        private string HeaderLine = "";
        /// <summary>
        /// -1 means no history browsing is in progress.
        /// </summary>
        private int HistoryIndex = -1;
        private List<string> InputHistory = new List<string>();
        private CommandClass commands = new CommandClass();
        /// <summary>
        /// Holds the f_return flag of the last WriteValue call; while it is false, Return prints no
        /// new prompt.
        /// </summary>
        private bool ReturnCheck = true;

        private string _HeaderLine1 = "Switch1";

        public string HeaderLine1
        {
            get
            {
                return _HeaderLine1;
            }
            set
            {
                _HeaderLine1 = value;
                CreateHeader();
            }
        }
        private string _HeaderLine2 = ">";

        public string HeaderLine2
        {
            get
            {
                return _HeaderLine2;
            }
            set
            {
                _HeaderLine2 = value;
                CreateHeader();
            }
        }

        private AuthMode _AuthLevel = AuthMode.Normal;

        public AuthMode AuthLevel
        {
            get
            {
                return _AuthLevel;
            }
            set
            {
                _AuthLevel = value;
                // Also passes the new mode to CreateCommandAll, so mode changes must go through
                // this property, not through _AuthLevel.
                commands.CreateCommandAll(value);
            }
        }

        public delegate void RunCommandInputed(string sender, string e);

        public event RunCommandInputed onInputCommand;

        public myRichTextBox()
        {
            InitializeComponent();
            this.ContextMenu = new ContextMenu();
            this.Text = "";
            CreateHeader();
        }

        /// <summary>
        /// On Ctrl+V the caret moves to the end of the text before base handling runs, so pasted
        /// text goes after the current input.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((keyData & Keys.Control) == Keys.Control)
            {
                if ((keyData & Keys.KeyCode) == Keys.V)
                {
                    this.SelectionStart =this.TextLength;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void CreateHeader()
        {
            HeaderLine = HeaderLine1 + HeaderLine2;
        }

        /// <summary>
        /// True when the caret is at or before the end of the prompt. Example: with prompt
        /// "Switch1&gt;" (8 characters) and the caret 8 characters into the line, 8 &gt;= 8 gives
        /// true, so Left and Backspace are blocked.
        /// </summary>
        private bool CheckHeaderPos()
        {
            if (HeaderLine.Length >= (this.SelectionStart - this.GetFirstCharIndexOfCurrentLine ()))
            {
                return true;
            }
            return false;
        }

        private void ShowHistory(bool Back)
        {
            if (InputHistory.Count > 0)
            {
                // The first Up steps from Count, so it lands on the last entry; for example, with
                // 3 entries, Up shows index 2. A first Down starts on the last entry itself.
                if (HistoryIndex == -1)
                {
                    HistoryIndex = Back ? InputHistory.Count : InputHistory.Count - 1;
                }
                // Back stops at index 0 and forward stops at the last entry, so repeated presses
                // keep showing the oldest or newest entry.
                if (Back)
                {
                    if (HistoryIndex > 0)
                    {
                        HistoryIndex--;
                    }
                }
                else
                {
                    if (HistoryIndex < (InputHistory.Count - 1))
                    {
                        HistoryIndex++;
                    }
                }
                WriteLastLine(InputHistory[HistoryIndex]);
            }
            this.SelectionStart = this.TextLength;
        }

        /// <summary>
        /// Replaces only the text after the prompt on the current line. This relies on the caret
        /// being on the last line, which OnKeyDown ensures by moving it to the end first.
        /// </summary>
        private void WriteLastLine(string write_value)
        {
            int f_length = this.GetFirstCharIndexOfCurrentLine() + HeaderLine.Length;
            this.SelectionStart = f_length;
            this.SelectionLength = this.TextLength - f_length;
            this.SelectedText = write_value;
            this.SelectionStart = this.TextLength;
        }

        private void WriteHeader(string option_word)
        {
            if (!this.IsDisposed)
            {
                this.Text = this.Text + "\r\n" + HeaderLine + option_word;
                this.SelectionStart = this.TextLength;
            }
        }

        /// <summary>
        /// Password and save-question lines are returned whole, so callers still see their fixed
        /// prefix. Any other line loses its first HeaderLine.Length characters, its tabs and its
        /// outer spaces; for example, "Switch1&gt;  sh ver " gives "sh ver".
        /// </summary>
        private string GetInputLine()
        {
            if (this.Lines[this.Lines.Length - 1].StartsWith("Password:"))
            {
                return this.Lines[this.Lines.Length - 1];
            }
            else if (this.Lines[this.Lines.Length - 1].StartsWith("System configuration has been modified. Save? [yes/no]:"))
            {
                return this.Lines[this.Lines.Length - 1];
            }
            else
                return  (this.Lines[this.Lines.Length - 1].Substring(HeaderLine.Length)).Replace("\t","").Trim();
        }
        public void WriteValue(string f_value)
        {
            WriteValue(f_value, true);
        }

        /// <summary>
        /// The value is written on its own new line. A prompt follows it only when the previous
        /// call passed false and this call passes true.
        /// </summary>
        public void WriteValue(string f_value, bool f_return)
        {
            this.Text = this.Text + "\r\n" + f_value;
            if (!(ReturnCheck || !f_return))
            {
                WriteHeader("");
            }
            ReturnCheck = f_return; 
            this.SelectionStart = this.TextLength;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // The first prompt is written after a line break, so the console's first line stays
            // empty.
            WriteHeader("");
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Setting Text again re-enters this handler, but the second pass finds no tab and
            // stops.
            if (this.Text.IndexOf('\t') >= 0)
            {
                this.Text=this.Text.Replace("\t","");
                this.SelectionStart = this.TextLength;
            }
        }

        //input key event
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            string option_word = "";
            //end of input position set
            this.SelectionStart = this.TextLength;
            switch (e.KeyCode)
            {
                case Keys.Left:
                    // Left is handled only at the prompt boundary, so the caret cannot move into
                    // the prompt.
                    e.Handled = CheckHeaderPos();
                    break;
                // The key press is suppressed only when it would delete prompt characters.
                case Keys.Back:
                    //backspace
                    e.SuppressKeyPress = CheckHeaderPos();
                    break;
                case Keys.Up:
                    //upper key input
                    e.Handled = true;
                    ShowHistory(true);
                    break;
                case Keys.Down:
                    //Down key input
                    e.Handled = true;
                    ShowHistory(false);
                    break;
                // The CommandClass completion is tried first. The fixed expansions ("sh" in Enable
                // mode; "int", "ena", "rou" in Configuration mode) apply only when it returns an
                // empty string; any other input is left as it is.
                case Keys.Tab:
                    e.Handled = true;
                    string complition_msg = commands.GetComplitaionCommand(GetInputLine());
                    if (complition_msg != "")
                    {
                        WriteLastLine(complition_msg);
                    }
                    else if (AuthLevel == AuthMode.Enable && GetInputLine() == "sh")
                    {
                        WriteLastLine("show ");
                    }
                    else if(_AuthLevel == AuthMode.Configuration)
                    {
                        switch(GetInputLine())
                        {
                            case "int":
                                WriteLastLine("interface ");
                                break;
                            case "ena":
                                WriteLastLine("enable ");
                                break;
                            case "rou":
                                WriteLastLine("router ");
                                break;
                        }
                    }
                    break;
                case Keys.Return:
                    e.SuppressKeyPress = true;
                    HistoryIndex = -1;
                    // For a password line, both event arguments are the text after the first
                    // colon, cut at any second colon; neither passwords nor save answers enter the
                    // history.
                    string t = GetInputLine(); 
                    //password input event
                    if (t.StartsWith("Password:"))
                    {
                        //event invoke
                        onInputCommand.Invoke(t.Split(':')[1], t.Split(':')[1]);
                    }
                    else if (t.StartsWith("System configuration has been modified. Save? [yes/no]:"))
                    {
                        // The answer is everything after the fixed question text, untrimmed, and
                        // is sent as both event arguments.
                        string answer = t.Substring("System configuration has been modified. Save? [yes/no]:".Length);
                        onInputCommand.Invoke(answer, answer); 
                    }
                    else
                    {
                        if (t != "")
                        {
                            InputHistory.Add(t);
                        }
                        //write help command
                        if (t.IndexOf('?') >= 0)
                        {
                            // A "?" anywhere in the line lists help instead of running a command.
                            // The line without its question marks is then written after the new
                            // prompt so the user can continue typing it.
                            string help_command = commands.GetQuestionCommandList(t, AuthLevel);
                            if (help_command != "")
                            {
                                this.Text = this.Text + "\r\nExec commands:\r\n"+ help_command;
                            }
                            else
                            {
                                this.Text += "\r\n% Unrecognized command\r\n";
                            }
                            //remove the "?"
                            option_word = t.Replace("?", "");
                        }
                        else if (t != "")
                        {
                            // Results starting with "%" are printed as errors. Any other result
                            // goes to onInputCommand together with the typed line, and nothing is
                            // printed here.
                            string Res = commands.GetRunCommand(t,_AuthLevel);
                            if (Res.StartsWith("%"))
                            {
                                this.Text = this.Text + "\r\n" + Res;
                            }
                            else
                            {

                                if (onInputCommand != null)
                                {
                                    onInputCommand.Invoke(Res, t);
                                }
                            }
                        }
                        // When the last WriteValue passed false, no prompt is written here; a
                        // later WriteValue with true writes it.
                        if (ReturnCheck)
                        {
                            WriteHeader(option_word);
                        }
                    }
                    break;
                case Keys.Right:
                    break;
            }
        }
    }
}
