/*
 * Keeps an ordered list of Interface objects, prefilled with seventeen ports. Entries are looked
 * up either by list position through the indexer or by port number through Keys.
 */
using System.Collections.Generic;

namespace NetworkSimulator.data
{
    public class Interfaces
    {
        List<Interface> RouterInterface = new List<Interface>();

        public Interfaces()
        {
            for (int I = 0; I < 16; I++)
            {
                RouterInterface.Add(new Interface(I + 1, 0, DuplexMode.Auto, "", "", true, false));
            }
            // Appended after the loop, so it sits at index 16, while the first sixteen ports sit
            // one index below their port number (index 0 is port 1).
            RouterInterface.Add(new Interface(101, 0, DuplexMode.Auto, "", "", true, false));
        }

        public Interface this[int i]
        {
            get
            {
                return RouterInterface[i];
            }
            set
            {
                RouterInterface[i] = value;
            }
        }

        public void Add(Interface addData)
        {
            RouterInterface.Add(addData);
        }

        public List<Interface> Values()
        {
            return RouterInterface;
        }

        /// <summary>
        /// Linear scan that returns the first entry whose Port matches, or null. A duplicate port
        /// added later through Add is never returned.
        /// </summary>
        public Interface Keys(int port)
        {
            for (int I = 0; I < RouterInterface.Count; I++)
            {
                if (RouterInterface[I].Port == port)
                {
                    return RouterInterface[I];
                }
            }
            return null;
        }
    }
}
