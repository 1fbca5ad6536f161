namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The standard menu entries of a DTM node.
    /// </summary>
    public enum UIMenuItemID
    {
        DisconnectAndOnlineConnect,
        Disconnect,
        UploadParameter,
        DownloadParameter,
        ScanNodeTopology,
        ScanDeviceTopology
    }
}
