/*
 * Exposes one read-only IEnvironment, the one its implementer prefers.
 */
using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.Dtms.EtherCat.Configuration.Interfaces
{
    public interface IPreferredEnvironment
    {
        IEnvironment PreferredEnvironment { get; }
    }
}
