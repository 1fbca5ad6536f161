/*
 * Declares a channel interface that adds no members to IChannelBase.
 */
namespace BelneVel.Dtms.Base.Base
{
    public interface IIoChannelBase : IChannelBase
    {
    }
}
