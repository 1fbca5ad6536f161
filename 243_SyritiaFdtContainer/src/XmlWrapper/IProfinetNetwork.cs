namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The network settings of a Profinet device.
    /// </summary>
    public interface IProfinetNetwork
    {
        string NameOfStation { get; set; }

        string IpAddress { get; set; }

        string IpSubnetMask { get; set; }

        string IpDefaultGateway { get; set; }
    }
}
