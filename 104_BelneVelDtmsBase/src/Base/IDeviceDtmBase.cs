/*
 * Declares an interface that adds no members to IDtmBase.
 */
namespace BelneVel.Dtms.Base.Base
{
    public interface IDeviceDtmBase : IDtmBase
    {
    }
}
