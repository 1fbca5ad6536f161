/*
 * States whether a value format is signed or unsigned.
 */
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo1
{
    public enum FormatType
    {
        Signed,
        Unsigned
    }
}
