/*
 * Pairs a port number with a network string and a flag, and reports the entry as active only when
 * both the port and the network are set.
 */
namespace NetworkSimulator.data
{
    public class NetworkInfo
    {
        private int _port;
        private string _network;
        private bool _mynetwork;

        public bool Active
        {
            get
            {
                // A port of 0 or an empty network makes the entry inactive; for example, port 1
                // with network "" gives false. A null network is not equal to "", so with a
                // nonzero port it counts as active.
                if (Port != 0 && Network != "")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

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

        public string Network
        {
            get
            {
                return _network;
            }
            set
            {
                _network = value;
            }
        }

        public bool myNetwork
        {
            get
            {
                return _mynetwork;
            }
            set
            {
                _mynetwork = value;
            }
        }

        public NetworkInfo(int f_port,string f_network,bool f_mynet)
        {
            Port = f_port;
            Network = f_network;
            myNetwork = f_mynet;
        }
    }
}
