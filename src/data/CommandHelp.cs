/*
 * Holds one command's text, its help string, the AuthMode it belongs to and an integer level, set
 * through the constructor and exposed as plain properties. No values are checked, so null strings
 * or any level are stored as given.
 */
using System;

namespace NetworkSimulator.data
{
    public class CommandHelp
    {
        string _command;
        string _help;
        AuthMode _auth;
        int _level;

        public String Command
        {
            get
            {
                return _command;
            }
            set
            {
                _command = value;
            }
        }

        public String Help
        {
            get
            {
                return _help;
            }
            set
            {
                _help = value;
            }
        }

        public AuthMode Auth
        {
            get
            {
                return _auth;
            }
            set
            {
                _auth = value;
            }
        }

        public int Level
        {
            get
            {
                return _level;
            }
            set
            {
                _level = value;
            }
        }

        /// <summary>
        /// Assigns through the properties, whose setters only store the value, so the order of the
        /// four assignments has no effect.
        /// </summary>
        public CommandHelp(string f_command, string f_help, AuthMode f_auth, int f_level)
        {
            Command = f_command;
            Help = f_help;
            Auth = f_auth;
            Level = f_level;
        }
    }
}
