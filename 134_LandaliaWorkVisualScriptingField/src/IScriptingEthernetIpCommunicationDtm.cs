namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// An EtherNet/IP communication DTM (scanner and adapter) and the devices configured below it, addressed by their
    /// slave index.
    /// </summary>
    public interface IScriptingEthernetIpCommunicationDtm : IScriptingCommunicationDtm
    {
        /// <summary>Gets or sets the adapter's bus timeout (-1: not set).</summary>
        int AdapterBusTimeout { get; set; }

        /// <summary>Gets or sets the IP address of the interface.</summary>
        string IpAddress { get; set; }

        /// <summary>Gets or sets the scanner's bus timeout (-1: not set).</summary>
        int ScannerBusTimeout { get; set; }

        uint GetBusErrorBitOffset(uint slaveIndex);

        uint GetConfigurationAssemblyNumber(uint slaveIndex);

        uint GetConfigurationByteSize(uint slaveIndex);

        string GetDeviceName(uint slaveIndex);

        uint GetDeviceNumber(uint slaveIndex);

        bool GetEnableBusErrorBit(uint slaveIndex);

        uint GetInputAssemblyNumber(uint slaveIndex);

        uint GetInputByteSize(uint slaveIndex);

        bool GetIsActive(uint slaveIndex);

        bool GetIsSafeDevice(uint slaveIndex);

        uint GetOutputAssemblyNumber(uint slaveIndex);

        uint GetOutputByteSize(uint slaveIndex);

        bool SetDeviceName(uint slaveIndex, string name);

        bool SetInputByteSize(uint slaveIndex, uint byteSize);

        bool SetIsActive(uint slaveIndex, bool value);

        bool SetOutputByteSize(uint slaveIndex, uint byteSize);

        /// <summary>Gets the number of devices configured below the DTM.</summary>
        uint GetNumberOfDevices();
    }
}
