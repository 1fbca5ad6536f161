/*
 * Three-state setting with false, true and automatic values.
 */
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethercat.EcatSysX44
{
    public enum DCMode
    {
        False,
        True,
        Auto
    }
}
