/*
 * Marks an object that is bound to a DTM and exposes that owning DTM.
 */
using BelneVel.Dtms.Base.Base;

namespace BelneVel.Dtms.Base.Interfaces
{
    [System.CLSCompliant(false)]
    public interface IOwnedByDtm
    {
        IDtmBase Owner { get; }
    }
}
