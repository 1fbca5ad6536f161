/*
 * Signal role: master or slave, with Unknown as the default value.
 */
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcSignals1
{
    public enum SignalType
    {
        Unknown,
        Master,
        Slave,
    }
}
