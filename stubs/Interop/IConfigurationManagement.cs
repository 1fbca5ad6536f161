// Stand-in for the Landalia EtherNet/IP device DTM COM type library (interop of a fieldbus DTM of another maker, not installed here): only the members this code calls.
namespace Interop
{
    /// <summary>The configuration of an EtherNet/IP device DTM as XML text.</summary>
    public interface IConfigurationManagement
    {
        void GetConfig(out string config);

        bool SetConfig(string config, out string diagnosticMessages);

        bool CompareConfig(string config);

        /// <summary>"0" when the configuration fits this device.</summary>
        string IsCompatible(string config);

        /// <summary>True when <paramref name="config"/> differs; the modifications as XML.</summary>
        bool GetConfigModification(string config, out string modifications);
    }
}
