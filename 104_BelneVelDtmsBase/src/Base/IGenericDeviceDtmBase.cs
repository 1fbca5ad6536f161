/*
 * Declares a second interface over IDtmBase with no members of its own.
 */
namespace BelneVel.Dtms.Base.Base
{
    public interface IGenericDeviceDtmBase : IDtmBase
    {
    }
}
