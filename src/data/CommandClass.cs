/*
 * Holds the command words and patterns of a simulated device console for one mode at a time, and
 * answers three kinds of console request against them. CreateCommandAll fills the Commands
 * dictionary, keyed by full command text, with a pair of regex patterns for each command of the
 * chosen mode; the constructor loads the Normal set and each later call replaces it.
 * GetComplitaionCommand completes the last typed word by prefix matching over the keys,
 * GetRunCommand picks the one key whose pattern matches the line, and GetQuestionCommandList lists
 * rows of a fixed help table filtered by mode, word position and the keys now loaded. Completion
 * and help both depend on which mode was loaded last.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;

namespace NetworkSimulator.data
{
    public class CommandClass
    {
        //key:command valu:regix
        private Dictionary<string, CommandAll> Commands = new Dictionary<string, CommandAll>();
        /// <summary>
        /// DescriptionText
        /// </summary>
        private Dictionary<string, string> CommandDescription = new Dictionary<string, string>();
        /// <summary>
        /// Help rows as word, text, mode and word position (Level, counted from 0). The constructor
        /// fills this list once and nothing clears it, while Commands is rebuilt for each mode.
        /// </summary>
        private List<CommandHelp> CommandHelpList = new List<CommandHelp>();
        /// <summary>
        /// CreateCommandAll runs first, so the Normal set (exit and enable) is ready; the help
        /// table does not depend on it.
        /// </summary>
        public CommandClass()
        {
            CreateCommandAll(AuthMode.Normal);

            CreateCommandDescription();
        }
        /// <summary>
        /// 補正コマンドを取得する
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public string GetComplitaionCommand(string command)
        {
            // Splitting on single spaces means a trailing or doubled space gives an empty word,
            // and since every string starts with the empty string, that word matches any key word
            // in its position.
            string[] input = command.Split(' ');
            string ret = "";
            int hit_num = 0;//コマンド一致数
            foreach (string com in Commands.Keys)
            {
                bool ishit = true;
                string[] com_split = com.Split(' ');

                for (int i = 0; i < input.Length; i++)
                {
                    // A key with fewer words than the input can never match, so it is rejected
                    // before com_split is indexed past its end.
                    if (com_split.Length >= input.Length)
                    {
                        // StartsWith is case-sensitive here, unlike the IgnoreCase matching in
                        // GetRunCommand, so "SH" completes nothing.
                        if (!com_split[i].StartsWith(input[i]))
                        {
                            ishit = false;
                            break;
                        }
                    }
                    else
                    {
                        ishit = false;
                        break;
                    }
                }
                // Hits are counted per key, so several keys that share a typed word make the input
                // ambiguous; in Enable mode "sh" hits every show key and gets no completion.
                if (ishit)
                {
                    hit_num++;
                    ret = com;
                }
            }

            // Only a unique hit is completed. Every word but the last is kept as typed and the
            // last is replaced by the key's word at that position, followed by a space: in Enable
            // mode "sh ru" hits only "show running-config" and returns "sh running-config ". Zero
            // hits or several hits return an empty string.
            if (hit_num == 1)
            {
                string[] ret_split = ret.Split(' ');
                string s_ret = "";
                for (int i = 0; i < input.Length; i++)
                {
                    if (i >= input.Length - 1)
                    {
                        s_ret += ret_split[i] + " ";
                        break;
                    }
                    s_ret += input[i] + " ";
                }
                return s_ret;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// コマンドリストから入力されれたかコマンドが一致するかを判定する
        /// </summary>
        /// <param name="command"></param>
        /// 
        /// <returns></returns>
        public string GetRunCommand(string command, AuthMode myAuthLevel)
        {
            // Tries every loaded pattern against the line, ignoring case. Regex.IsMatch searches
            // anywhere in the text, so a pattern without ^ can also match inside a longer line.
            // The key is returned only when exactly one pattern matches; otherwise one of two
            // messages starting with "%" comes back, and no key starts with "%".
            int ret_num = 0;
            string ret = "";

            foreach (KeyValuePair<string, CommandAll> item in Commands)
            {

                Regex r = new Regex(item.Value.RunRegex, RegexOptions.IgnoreCase);
                if (r.IsMatch(command))
                {
                    ret_num++;
                    ret = item.Key;
                }
            }

            if (ret_num == 1)
            {
                return ret;
            }
            else if (ret_num > 1)
            {
                return "% Ambiguous command:" + command;
            }
            else
            {
                return "% Incomplete command.";
            }
        }

        /// <summary>
        /// ？入力時のリストを返す
        /// 範囲指定の"?"がある場合もここで絞る
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string GetQuestionCommandList(string input, AuthMode f_auth)
        {
            // Builds the reply to a "?" request: one line per qualifying help row of mode f_auth,
            // with the word padded by exPadRight to a common width and CRLF after it.
            StringBuilder question_ret = new StringBuilder();

            String[] command_input = input.Split(' ');
            foreach (CommandHelp item in CommandHelpList)
            {
                bool hit_flag = false;
                if (item.Auth == f_auth)
                {
                    // A lone "?" lists every Level 0 row of the mode without consulting Commands.
                    if (input == "?")
                    {
                        if (item.Level == 0)
                        {
                            hit_flag = true;
                        }
                    }
                    else
                    {
                        //スペースによるレベル一致
                        List<string> hitcom = new List<string>();
                        // Collects the loaded keys that have at least as many words as the input
                        // and whose words before the last input word start with the typed words;
                        // the last word, which holds the "?", is not checked. These keys come from
                        // the set loaded now, not from f_auth, so that set should belong to the
                        // same mode.
                        foreach (string com in Commands.Keys)
                        {
                            bool ishit = true;
                            string[] com_split = com.Split(' ');

                            if (com_split.Length >= command_input.Length)
                            {

                                for (int i = 0; i < command_input.Length - 1; i++)
                                {
                                    // There is no break here, but the result is the same as in the
                                    // completion loop: any failed word leaves ishit false.
                                    if (!com_split[i].StartsWith(command_input[i]))
                                    {
                                        ishit = false;
                                    }
                                }

                                if (ishit)
                                {
                                    hitcom.Add(com);
                                }
                            }
                        }

                        // A separate "?" asks for every word at the next position: "show ?" has
                        // two words, so Level 1 rows are the candidates.
                        if (command_input[command_input.Length - 1] == "?")
                        {
                            if (item.Level == command_input.Length - 1)
                            {
                                hit_flag = true;
                            }
                        }
                        else
                        {
                            // A "?" glued to a word, as in "show cl?", is stripped, and Level 1
                            // rows starting with the rest are kept, here "clock".
                            string cms = command_input[command_input.Length - 1].Replace("?", "");

                            if (item.Level == command_input.Length - 1)
                            {
                                hit_flag = item.Command.StartsWith(cms);
                            }

                        }

                        // A candidate stays only if its word occurs as a substring of some
                        // collected key. In Enable mode, "show ip ?" keeps "interface" and "route"
                        // from the Level 2 rows but drops "rip" and "startup-config". Because this
                        // is a substring test, in Configuration mode "router ?" lists "route" as
                        // well as "ospf" and "rip", since "route" occurs inside "router".
                        if (hit_flag)
                        {
                            hit_flag = false;
                            foreach (string hitcomand in hitcom)
                            {
                                if (hitcomand.IndexOf(item.Command) >= 0)
                                {
                                    hit_flag = true;
                                    break;
                                }
                            }
                        }

                    }
                }
                if (hit_flag)
                {
                    // The three-space indent and the padded word put all help texts into one
                    // column.
                    question_ret.Append("   " + exPadRight(item.Command) + item.Help + "\r\n");
                }
            }//for
            return question_ret.ToString();
        }

        /// <summary>
        /// Replaces the whole command set with the one for level. Every mode gets exit, and every
        /// mode except Enable and Normal also gets end; a mode with no case below gets only those.
        /// Keys must be unique within one call, because Dictionary.Add throws on a duplicate.
        /// GetRunCommand matches with the pattern CommandAll exposes as RunRegex, while completion
        /// and help match against the words of the key.
        /// </summary>
        public void CreateCommandAll(AuthMode level)
        {
            // Without this Clear, a second call would throw when it added exit again, and it would
            // keep the previous mode's commands.
            Commands.Clear();
            if (level != AuthMode.Enable && level != AuthMode.Normal)
            {
                Commands.Add("end", new CommandAll("^end", "^end"));
            }
            Commands.Add("exit", new CommandAll("^exit?", "^exit?"));

            switch (level)
            {
                case AuthMode.Normal:
                    Commands.Add("enable", new CommandAll("en(able)?", "en(able)?"));
                    break;

                case AuthMode.Enable:
                    Commands.Add("copy running-config startup-config", new CommandAll("co(py)? run(ning-config)? start(up-config)?", "co(py)? run(ning-config)? start(up-config)?"));
                    Commands.Add("configure terminal", new CommandAll("confi?g?u?r?e? te?r?m?i?n?a?l?", "confi?g?u?r?e? te?r?m?i?n?a?l?"));
                    Commands.Add("ping", new CommandAll("ping?", "ping? \\d{1,3}.\\d{1,3}.\\d{1,3}.\\d{1,3}"));
                    Commands.Add("show clock", new CommandAll("sh(ow)? clo(ck)?", "sh(ow)? clo(ck)?"));
                    Commands.Add("show ip interface", new CommandAll("sho?w? ip? inte?r?f?a?c?e?", "sho?w? ip? inte?r?f?a?c?e?"));
                    Commands.Add("show ip route", new CommandAll("sho?w? ip? rout?e?", "sho?w? ip? rout?e?"));
                    Commands.Add("show ip protocols", new CommandAll("sho?w? ip? pro(tocols)?", "sho?w? ip? pro(tocols)?"));
                    Commands.Add("show interfaces", new CommandAll("sh(ow)? int(erfaces)?", "sh(ow)? int(erfaces)? *"));
                    Commands.Add("show running-config", new CommandAll("sh(ow)? run(ning-config)?", "sh(ow)? run(ning-config)?"));
                    Commands.Add("show vlan", new CommandAll("sh(ow)? vl(an)?", "sh(ow)? vl(an)? *"));
                    Commands.Add("show version", new CommandAll("sh(ow)? ver(sion)?", "sh(ow)? ver(sion)?"));
                    Commands.Add("reload", new CommandAll("relo?a?d?", "relo?a?d?"));

                    Commands.Add("write memory", new CommandAll("wr(ite)? m(emory)?", "wr(ite)? m(emory)?"));

                    break;

                case AuthMode.Configuration:
                    Commands.Add("enable password", new CommandAll("ena(ble)? pass(word)?", "ena(ble)? pass(word)? *"));
                    Commands.Add("enable secret", new CommandAll("ena(ble)? sec(ret)?", "ena(ble)? sec(ret)? *"));
                    Commands.Add("hostname", new CommandAll("hos?t?n?a?m?e?", "hos?t?n?a?m?e? .*"));
                    Commands.Add("ip route", new CommandAll("ip route", "ip route \\d{1,3}.\\d{1,3}.\\d{1,3}.\\d{1,3} \\d{1,3}.\\d{1,3}.\\d{1,3}.\\d{1,3} (\\d{1,3}.\\d{1,3}.\\d{1,3}.\\d{1,3}|fa0/\\d{1,2})"));
                    Commands.Add("interface fastethernet", new CommandAll("int(erface)? fa(stethernet)?", "int(erface)? fa(stethernet)? *"));
                    Commands.Add("line vty", new CommandAll("li(ne)? v(ty)?", "li(ne)? v(ty)? . ."));
                    Commands.Add("router rip", new CommandAll("rout?e?r? rip", "rout?e?r? rip"));
                    Commands.Add("router ospf", new CommandAll("rout?e?r? ospf", "rou(ter)? ospf \\d{1,5}"));
                    Commands.Add("vlan", new CommandAll("vl(an)?", "vl(an)? \\d{1,4}"));
                    break;

                case AuthMode.Vlan:
                    Commands.Add("name", new CommandAll("na(me)?", "na(me)? *"));
                    break;

                case AuthMode.Interface:
                    Commands.Add("speed", new CommandAll("^spe(ed)?", "^spe(ed)? \\d{1,4}"));
                    Commands.Add("duplex", new CommandAll("^du(plex)?", "^du(plex)? *"));
                    Commands.Add("ip address", new CommandAll("^ip add(ress)?", "^ip add(ress)? * *"));
                    Commands.Add("no shutdown", new CommandAll("^n(o)? shut(down)?", "^n(o)?\\sshut(down)?"));
                    Commands.Add("no speed", new CommandAll("^n(o)? sp(eed)?", "^n(o)?\\ssp(eed)?"));
                    Commands.Add("no ip address", new CommandAll("^n(o)? ip add(ress)?", "^n(o)? ip add(ress)?"));
                    Commands.Add("shutdown", new CommandAll("^shut(down)?", "^shut(down)?"));
                    break;
                case AuthMode.Vty:
                    Commands.Add("password", new CommandAll("pass(word)?", "pass(word)? .*"));
                    Commands.Add("exec-timeout", new CommandAll("exec-t(imeout)?", "exec-t(imeout)? \\d \\d"));
                    break;
                case AuthMode.RIP:
                    Commands.Add("distance", new CommandAll("dis(tance)?", "dis(tance)? \\d{1,3}"));
                    Commands.Add("network", new CommandAll("^net(work)?", "^net(work)? \\d{1,3}.\\d{1,3}.\\d{1,3}.\\d{1,3}"));
                    Commands.Add("no network", new CommandAll("no net(work)?", "no net(work)? \\d{1,3}.\\d{1,3}.\\d{1,3}.\\d{1,3}"));
                    Commands.Add("version", new CommandAll("ver(sion)?", "ver(sion)? (1|2)"));
                    break;
                case AuthMode.OSPF:
                    Commands.Add("network", new CommandAll("^net(work)?", "^net(work)? \\d{1,3}.\\d{1,3}.\\d{1,3}.\\d{1,3} \\d{1,3}.\\d{1,3}.\\d{1,3}.\\d{1,3} area \\d{1,3}"));
                    break;
            }

        }

        /// <summary>
        /// The order of this list is the order in which GetQuestionCommandList prints rows. A word
        /// used in several modes or positions needs one row for each, as end and exit have. A row
        /// at Level 1 or higher appears only when its word occurs inside a loaded key, so a row
        /// such as bgp, which no key contains, is never listed.
        /// </summary>
        private void CreateCommandDescription()
        {
            CommandHelpList.Add(new CommandHelp("bgp", "Border Gateway Protocol (BGP)", AuthMode.Configuration, 1));
            CommandHelpList.Add(new CommandHelp("configure", "Enter configuration mode", AuthMode.Enable, 0));
            CommandHelpList.Add(new CommandHelp("copy", "Copy from one file to another", AuthMode.Enable, 0));
            CommandHelpList.Add(new CommandHelp("clock", "Display the system clock", AuthMode.Enable, 1));
            CommandHelpList.Add(new CommandHelp("duplex", "Configure duplex operation.", AuthMode.Interface, 0));
            CommandHelpList.Add(new CommandHelp("distance", "Define an administrative distance", AuthMode.RIP, 0));
            CommandHelpList.Add(new CommandHelp("eigrp", "Enhanced Interior Gateway Routing Protocol (EIGRP)", AuthMode.Configuration, 1));
            CommandHelpList.Add(new CommandHelp("enable", "Turn on privileged commands", AuthMode.Normal, 0));
            CommandHelpList.Add(new CommandHelp("enable", "Modify enable password parameters", AuthMode.Configuration, 0));
            CommandHelpList.Add(new CommandHelp("end", "Move Enable Mode", AuthMode.Configuration, 0));
            CommandHelpList.Add(new CommandHelp("end", "Move Enable Mode", AuthMode.Interface, 0));
            CommandHelpList.Add(new CommandHelp("end", "Move Enable Mode", AuthMode.OSPF, 0));
            CommandHelpList.Add(new CommandHelp("end", "Move Enable Mode", AuthMode.RIP, 0));
            CommandHelpList.Add(new CommandHelp("end", "Move Enable Mode", AuthMode.Vlan, 0));
            CommandHelpList.Add(new CommandHelp("end", "Move Enable Mode", AuthMode.Vty, 0));
            CommandHelpList.Add(new CommandHelp("exit", "Exit from the EXEC", AuthMode.Normal, 0));
            CommandHelpList.Add(new CommandHelp("exit", "Exit from the EXEC", AuthMode.Enable, 0));
            CommandHelpList.Add(new CommandHelp("exit", "Exit from configure mode", AuthMode.Configuration, 0));
            CommandHelpList.Add(new CommandHelp("exit", "Exit from interface configuration mode", AuthMode.Interface, 0));
            CommandHelpList.Add(new CommandHelp("exit", "Apply changes, bump revision number, and exit mode", AuthMode.Vlan, 0));
            CommandHelpList.Add(new CommandHelp("exit", "Exit from line configuration mode", AuthMode.Vty, 0));
            CommandHelpList.Add(new CommandHelp("exit", "Exit from routing protocol configuration mode", AuthMode.RIP, 0));
            CommandHelpList.Add(new CommandHelp("exit", "Exit from routing protocol configuration mode", AuthMode.OSPF, 0));
            CommandHelpList.Add(new CommandHelp("exec-timeout", "Set the EXEC timeout", AuthMode.Vty, 0));
            CommandHelpList.Add(new CommandHelp("fastethernet", "Select an interface to configure", AuthMode.Configuration, 1));
            CommandHelpList.Add(new CommandHelp("hostname", "Set system's network name", AuthMode.Configuration, 0));
            CommandHelpList.Add(new CommandHelp("isis", "ISO IS-IS", AuthMode.Configuration, 1));
            CommandHelpList.Add(new CommandHelp("ip", "IP information", AuthMode.Enable, 1));
            CommandHelpList.Add(new CommandHelp("ip", "Global IP configuration subcommands", AuthMode.Configuration, 0));
            CommandHelpList.Add(new CommandHelp("ip", "Interface Internet Protocol config commands", AuthMode.Interface, 0));
            CommandHelpList.Add(new CommandHelp("interface", "Select an interface to configure", AuthMode.Configuration, 0));
            CommandHelpList.Add(new CommandHelp("interface", "Interface status and configuration", AuthMode.Enable, 1));
            CommandHelpList.Add(new CommandHelp("interface", "IP interface status and configuration", AuthMode.Enable, 2));
            CommandHelpList.Add(new CommandHelp("line", "Configure a terminal line", AuthMode.Configuration, 0));
            CommandHelpList.Add(new CommandHelp("memory", "Write to NV memory", AuthMode.Enable, 1));
            CommandHelpList.Add(new CommandHelp("name", "Ascii name of the VLAN", AuthMode.Vlan, 0));
            CommandHelpList.Add(new CommandHelp("network", "Enable routing on an IP network", AuthMode.RIP, 0));
            CommandHelpList.Add(new CommandHelp("network", "Enable routing on an IP network", AuthMode.OSPF, 0));
            CommandHelpList.Add(new CommandHelp("no", "Negate a command or set its defaults", AuthMode.Interface, 0));
            CommandHelpList.Add(new CommandHelp("no", "Negate a command or set its defaults", AuthMode.RIP, 0));
            CommandHelpList.Add(new CommandHelp("no", "Negate a command or set its defaults", AuthMode.OSPF, 0));
            CommandHelpList.Add(new CommandHelp("ospf", "Open Shortest Path First (OSPF)", AuthMode.Configuration, 1));
            CommandHelpList.Add(new CommandHelp("password", "Set a password", AuthMode.Vty, 0));
            CommandHelpList.Add(new CommandHelp("password", "Assign the privileged level password", AuthMode.Configuration, 1));
            CommandHelpList.Add(new CommandHelp("ping", "Send echo messages", AuthMode.Enable, 0));
            CommandHelpList.Add(new CommandHelp("rip", "IP RIP show commands", AuthMode.Enable, 2));
            CommandHelpList.Add(new CommandHelp("route", "IP routing table", AuthMode.Enable, 2));
            CommandHelpList.Add(new CommandHelp("route", "Establish static routes", AuthMode.Configuration, 1));
            CommandHelpList.Add(new CommandHelp("running-config", "Current operating configuration", AuthMode.Enable,1)); 
            CommandHelpList.Add(new CommandHelp("reload", "Halt and perform a cold restart", AuthMode.Enable, 0));
            CommandHelpList.Add(new CommandHelp("rip", "Routing Information Protocol (RIP)", AuthMode.Configuration, 1));
            CommandHelpList.Add(new CommandHelp("secret", "Assign the privileged level secret", AuthMode.Configuration, 1));
            CommandHelpList.Add(new CommandHelp("startup-config", "Copy from startup configuration", AuthMode.Enable, 2));
            CommandHelpList.Add(new CommandHelp("show", "Show running system information", AuthMode.Enable, 0));
            CommandHelpList.Add(new CommandHelp("shutdown", "Shutdown the selected interface", AuthMode.Interface, 0));
            CommandHelpList.Add(new CommandHelp("speed", "Configure speed operation.", AuthMode.Interface, 0));
            CommandHelpList.Add(new CommandHelp("terminal", "Configure from the terminal", AuthMode.Enable, 1));
            CommandHelpList.Add(new CommandHelp("version", "Set routing protocol version", AuthMode.RIP, 0));
            CommandHelpList.Add(new CommandHelp("version", "System hardware and software status", AuthMode.Enable, 1));
            CommandHelpList.Add(new CommandHelp("vlan", "VTP VLAN status", AuthMode.Enable, 1));
            CommandHelpList.Add(new CommandHelp("vlan", "Vlan commands", AuthMode.Configuration, 0));
            CommandHelpList.Add(new CommandHelp("vty", "Virtual terminal", AuthMode.Configuration, 1));
            CommandHelpList.Add(new CommandHelp("write", "Write running configuration to memory, network, or terminal", AuthMode.Enable, 0));
        }
        /// <summary>
        /// Appends spaces until the text measures at least 150 pixels in the font named here. Text
        /// already that wide comes back unchanged. A throwaway PictureBox supplies the Graphics
        /// used for measuring. The text is measured with a dot after it, less the dot alone, so
        /// that trailing spaces count where the renderer leaves them out of the width.
        /// </summary>
        private String exPadRight(String s)
        {
            PictureBox pb = new PictureBox();
            Graphics g = pb.CreateGraphics();
            Font ft = new Font("ＭＳ ゴシック", 9);
            int dot_width = TextRenderer.MeasureText(g, ".", ft).Width;
            while (true)
            {
                if (150 <= TextRenderer.MeasureText(g, s + ".", ft).Width - dot_width)
                {
                    break;
                }
                s += " ";
            }
            // The Graphics, Font and PictureBox are created and disposed on every call, that is,
            // once for each printed help row.
            g.Dispose();
            ft.Dispose();
            pb.Dispose();
            return s;
        }
    }
}
