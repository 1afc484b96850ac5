/*
 * Holds a name and an attached-interface string for one entry, both given to the constructor and
 * stored unchecked. The attached interface is plain text, not an Interface object.
 */
namespace NetworkSimulator.data
{
    public class Vlans
    {
        string _name;
        string _attachint;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string AttachInterface
        {
            get
            {
                return _attachint;
            }
            set
            {
                _attachint = value;
            }
        }

        public Vlans(string f_name, string f_attach)
        {
            Name = f_name;
            AttachInterface = f_attach;
        }
    }
}
