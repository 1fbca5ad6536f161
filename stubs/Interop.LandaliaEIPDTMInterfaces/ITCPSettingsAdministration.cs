// Stand-in for the Interop.LandaliaEIPDTMInterfaces COM type library (interop of a fieldbus DTM of another maker, not installed here): only the members this code calls.
namespace Interop.LandaliaEIPDTMInterfaces
{
    /// <summary>The TCP/IP settings parameters of an EtherNet/IP DTM.</summary>
    public interface ITCPSettingsAdministration
    {
        /// <summary>The parameter's description as XML (its value in a ControlData element).</summary>
        string GetTCPSettingsParameterDescription(uint parameterId);

        /// <summary>Returns an error text, empty when the value was taken.</summary>
        string SetTCPSettingsParameterEngineeringValue(uint parameterId, string value);
    }
}
