/*
 * Stores five strings for one entry: a type, a destination IP, a subnet, a forward value and an
 * interface string. The constructor sets them all and each can be replaced through its property.
 * Nothing is parsed or checked, so null or empty values are kept as the caller passed them.
 */
using System;

namespace NetworkSimulator.data
{
    public class RootInfo
    {
        private string _type;
        private string _destip;
        private string _subnet;
        private string _forward;
        private string _interface;
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
        public string DestIP
        {
            get
            {
                return _destip;
            }
            set
            {
                _destip = value;
            }
        }
        public string Subnet
        {
            get
            {
                return _subnet;
            }
            set
            {
                _subnet = value;
            }
        }

        public string Forward
        {
            get
            {
                return _forward;
            }
            set
            {
                _forward = value;
            }
        }

        /// <summary>
        /// A string property that shares its name with the Interface class of this namespace;
        /// inside this class, the simple name refers to the property.
        /// </summary>
        public string Interface
        {
            get
            {
                return _interface;
            }
            set
            {
                _interface = value;
            }
        }

        public RootInfo(string f_type,string f_dest,string f_subnet,string f_forward,string f_int)
        {
            Type = f_type;
            DestIP = f_dest;
            Subnet = f_subnet;
            Forward = f_forward;
            Interface = f_int;
        }
    }
}
