/*
 * Each value is a character code, so a revision letter such as 'V' casts straight to Release; any
 * other letter gives an unnamed value.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum SoftwareRevisionType : int
    {
        Unknown = 0,
        Prototype = 'P',
        Release = 'V',
        Revision = 'R',
        TestDevice = 'T',
        UnderTest = 'U'
    }
}
