namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// A device of a TCI subsystem with its modules.
    /// </summary>
    public interface IDeviceItem : IAbstractDeviceItem
    {
        IModuleList ModuleList { get; set; }
        new string SystemTag { get; set; }
    }
}
