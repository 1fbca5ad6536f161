using System.Collections.Generic;
using BelneVel.Dtms.Common.Helpers;

namespace BelneVel.Dtms.Common.Interfaces
{
    /// <summary>
    /// A DTM whose configuration can be compared with and taken over from another DTM of its kind
    /// (project merge).
    /// </summary>
    public interface IMergeableDtm
    {
        /// <summary>Whether the other DTM holds the same configuration.</summary>
        bool HasSameConfig(IMergeableDtm dtm);

        /// <summary>Takes the configuration over from the other DTM.</summary>
        bool Transfer(IMergeableDtm dtm);

        /// <summary>Whether the configuration of the other DTM can be taken over.</summary>
        bool IsCompatible(IMergeableDtm dtm);

        /// <summary>The differences between this and the other DTM's configuration.</summary>
        IEnumerable<IDifferenceInformation> GetDifferences(IMergeableDtm dtm);
    }
}
