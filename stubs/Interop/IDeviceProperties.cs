// Stand-in for the Landalia EtherNet/IP device DTM COM type library (interop of a fieldbus DTM of another maker, not installed here): only the members this code calls.
namespace Interop
{
    /// <summary>The device parameters of an EtherNet/IP device DTM.</summary>
    public interface IDeviceProperties
    {
        /// <summary>The parameters as XML (one element per parameter with id and value attributes).</summary>
        void GetDevicePropertiesViewData(out string xmlString);

        void SetDevicePropertiesEngineerValue(uint parameterId, string value);
    }
}
