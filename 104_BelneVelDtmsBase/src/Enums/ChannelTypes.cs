/*
 * Channel kinds; Unknown, the zero value, is what an unset field holds.
 */
namespace BelneVel.Dtms.Base.Enums
{
    public enum ChannelTypes
    {
        Unknown = 0,
        Required = 1,
        Supported = 2,
        IoChannel = 3,
        Master = 4,
    }
}
