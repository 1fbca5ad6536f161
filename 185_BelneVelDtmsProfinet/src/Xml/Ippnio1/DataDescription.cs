/*
 * Marks data as Input (0) or Output (1), with Input as the default.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum DataDescription
    {
        Input,
        Output
    }
}
