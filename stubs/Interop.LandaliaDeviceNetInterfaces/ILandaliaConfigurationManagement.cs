// Stand-in for the Interop.LandaliaDeviceNetInterfaces COM type library (interop of a fieldbus DTM of another maker, not installed here): only the members this code calls.
namespace Interop.LandaliaDeviceNetInterfaces
{
    /// <summary>The configuration of a DeviceNet DTM as XML text.</summary>
    public interface ILandaliaConfigurationManagement
    {
        void GetConfig(out string config);

        bool SetConfig(string config, out string diagnosticMessages);

        bool CompareConfig(string config);

        /// <summary>True when <paramref name="config"/> differs; the hint is the modifications as XML.</summary>
        bool GetConfigModification(string config, out string diffHint);
    }
}
