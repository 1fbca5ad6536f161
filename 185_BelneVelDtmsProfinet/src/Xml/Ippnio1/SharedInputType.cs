/*
 * SharedInput is 0, NoSharedInput is 1 and Invalid is 2, so the default is SharedInput, not
 * Invalid.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum SharedInputType
    {
        SharedInput,
        NoSharedInput,
        Invalid
    }
}
