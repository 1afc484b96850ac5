/*
 * Declares the prompt modes and interface duplex settings; each member keeps its default value,
 * counting from zero.
 */
namespace NetworkSimulator.data
{
    public enum AuthMode
    {
        Normal,
        Enable,
        Configuration,
        Interface,
        OSPF,
        RIP,
        Vlan,
        Vty
    }

    public enum DuplexMode
    {
        half,
        full,
        Auto
    }
}
