/*
 * Ushort user structure identifiers from 0x8000 upward. ExtensibleChannelDiagnosis and
 * ManufacturerExtensionChannelDiagnosis are aliases equal to 0x8002 and 0x8003, so each of those
 * two values has two names.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum UserStructureIdentifier : ushort
    {
        ChannelDiagnosis = 0x8000,
        Multiple = 0x8001,

        ExtChannelDiagnosis = 0x8002,

        QualifiedChannelDiagnosis = 0x8003,

        Maintenance = 0x8100,

        UploadAndRetrieval = 0x8200,
        iParameter = 0x8201,

        SequenceOfEvents = 0x8300,
        ExtensibleChannelDiagnosis = ExtChannelDiagnosis,
        ManufacturerExtensionChannelDiagnosis = QualifiedChannelDiagnosis
    }
}
