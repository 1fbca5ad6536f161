// Stand-in for the Interop.LandaliaEIPDTMInterfaces COM type library (interop of a fieldbus DTM of another maker, not installed here): only the members this code calls.
namespace Interop.LandaliaEIPDTMInterfaces
{
    /// <summary>The local slave connections of an EtherNet/IP scanner DTM and their parameters.</summary>
    public interface ILocalSlaveAdministration
    {
        uint GetNumberOfLocalSlaves();

        /// <summary>The parameter's description as XML (its value in a ControlData element).</summary>
        string GetLocalSlaveParameterDescription(uint localSlaveNumber, uint parameterId);

        /// <summary>Returns an error text, empty when the value was taken.</summary>
        string SetLocalSlaveParameterEngineeringValue(uint localSlaveNumber, uint parameterId, string value);
    }
}
