namespace NetworkSimulator.data
{
    /// <summary>
    /// One entry of the command table: the pattern of the command itself and the pattern a typed
    /// line must match for the command to run.
    /// </summary>
    public class CommandAll
    {
        string _command_regex;
        string _run_regex;

        public string CommandRegex
        {
            get
            {
                return _command_regex;
            }
            set
            {
                _command_regex = value;
            }
        }

        public string RunRegex
        {
            get
            {
                return _run_regex;
            }
            set
            {
                _run_regex = value;
            }
        }

        public CommandAll(string f_command, string f_run)
        {
            CommandRegex = f_command;
            RunRegex = f_run;
        }
    }
}
