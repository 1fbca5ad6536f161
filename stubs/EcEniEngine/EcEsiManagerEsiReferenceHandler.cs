// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcEniEngine
{
    /// <summary>
    /// Receives what the ESI manager finds while it reads the ESI files: references between ESI files,
    /// invalid files and devices, and devices that two files describe.
    /// </summary>
    public abstract class EcEsiManagerEsiReferenceHandler
    {
        public abstract void OnDuplicateDeviceFound(string fullEsiName1, string fullEsiName2, uint vendorId, uint productCode, uint revisionNo, string device1, string device2);

        public abstract void OnEsiReferenceFound(string esiName, string reference);

        public abstract void OnInvalidDeviceFound(string fullEsiName, uint vendorId, uint productCode, uint revisionNo, string device1, string device2);

        public abstract void OnInvalidEsiFound(string fullEsiName, int line, int pos, string msg);

        public abstract void OnInvalidEsiReferenceFound(string fullEsiName, string fullReference, int line, int pos, string msg);
    }
}
