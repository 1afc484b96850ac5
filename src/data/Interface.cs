/*
 * Models one port's settings and state as plain stored values, and derives from them whether the
 * port counts as down. Down is false only when the port is not administratively down and its line
 * is attached; when CDP is set, CDP_Enable must also be true.
 */
namespace NetworkSimulator.data
{
    public class Interface
    {
        //port
        int _port;
        //speed
        int _speed;
        //dulplexmode
        DuplexMode _dulmode;
        //IP address
        string _ip;
        //Subnetmask
        string _submask;
        //Administration state
        bool _admindown;
        //LineStatus(if there is a problem with the line (joint, cable, NIC), return false)
        bool _line;
        /// <summary>
        /// Read by Down: when true, the port is up only if CDP_Enable is also true.
        /// </summary>
        bool _cdp;
        //cdp command is enable(return true)
        bool _cdp_enable;

        public int Port
        {
            get
            {
                return _port;
            }
            set
            {
                _port = value;
            }
        }

        public int Speed
        {
            get
            {
                return _speed;
            }
            set
            {
                _speed = value;
            }
        }

        public DuplexMode Duplex
        {
            get
            {
                return _dulmode;
            }
            set
            {
                _dulmode = value;
            }
        }

        public string IPAddress
        {
            get
            {
                return _ip;
            }
            set
            {
                _ip = value;
            }
        }

        public string Subnet
        {
            get
            {
                return _submask;
            }
            set
            {
                _submask = value;
            }
        }

        public bool AdminDown
        {
            get
            {
                return _admindown;
            }
            set
            {
                _admindown = value;
            }
        }

        public bool LineAttach
        {
            get
            {
                return _line;
            }
            set
            {
                _line = value;
            }
        }

        public bool CDP
        {
            get
            {
                return _cdp;
            }
            set
            {
                _cdp = value;
            }
        }

        public bool CDP_Enable
        {
            get
            {
                return _cdp_enable;
            }
            set
            {
                _cdp_enable = value;
            }
        }

        /// <summary>
        /// Computed on each read and never stored. Example: AdminDown false, LineAttach true, CDP
        /// true and CDP_Enable false give true; the same with CDP_Enable true gives false;
        /// AdminDown true gives true whatever the other flags are.
        /// </summary>
        public bool Down
        {
            get
            {
                if (!AdminDown && LineAttach && !CDP)
                {
                    return false;
                }
                else if (!AdminDown && LineAttach && CDP)
                {
                    if (!CDP_Enable)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // Reached when the port is administratively down or its line is not attached.
                    return true;
                }
            }
        }

        /// <summary>
        /// LineAttach and CDP_Enable are not parameters, so both start false, which makes Down true
        /// for every newly built port until LineAttach is set.
        /// </summary>
        public Interface(int f_port, int f_speed, DuplexMode f_dup, string f_ip, string f_sub, bool f_admin, bool f_cdp)
        {
            Port = f_port;
            Speed = f_speed;
            Duplex = f_dup;
            IPAddress = f_ip;
            Subnet = f_sub;
            AdminDown = f_admin;
            CDP = f_cdp;
        }
    }
}
