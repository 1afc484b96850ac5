/*
 * Holds a version, a distance, an active flag and a list of NetworkInfo entries. Entries are kept
 * unique by their Network string: they are added through the write-only Add property, checked with
 * Contains and dropped with Remove.
 */
using System;
using System.Collections.Generic;

namespace NetworkSimulator.data
{
    public class RIP
    {
        private bool _active;
        private int _version;
        private int _distance;
        private List<NetworkInfo> _network = new List<NetworkInfo>();

        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                _active = value;
            }
        }

        public int Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        public int Distance
        {
            get
            {
                return _distance;
            }
            set
            {
                _distance = value;
            }
        }
        
        /// <summary>
        /// Setter-only. Assigning a NetworkInfo appends it unless an entry with the same Network
        /// string already exists, in which case the assignment is silently ignored.
        /// </summary>
        public NetworkInfo Add
        {
            set
            {
                if (!Contains(value.Network))
                {
                    _network.Add(value);
                }
            }
        }

        /// <summary>
        /// Removes only the first entry with a matching Network and returns true. Returning right
        /// after RemoveAt means the foreach never resumes over the changed list. Returns false when
        /// nothing matches.
        /// </summary>
        public bool Remove(string network_address)
        {
            int i = 0;
            foreach (NetworkInfo net in _network)
            { 
                if(net.Network == network_address)
                {
                    _network.RemoveAt(i);
                    return true;
                }
                i++;
            }
            return false;
        }
        /// <summary>
        /// Writes through the indexer skip the duplicate check that Add performs.
        /// </summary>
        public NetworkInfo this[int i]
        {
            get
            {
                return _network[i];
            }
            set
            {
                _network[i] = value;
            }
        }

        public List<NetworkInfo> Values()
        {
            return _network;
        }

        public bool Contains(string f_value)
        {
            foreach (NetworkInfo netinfo in _network)
            {
                if (netinfo.Network == f_value)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// New instances start inactive, with version 1, distance 120 and an empty list.
        /// </summary>
        public RIP()
        {
            Version = 1;
            Distance = 120;
            Active = false;
            _network.Clear();
        }
    }
}
