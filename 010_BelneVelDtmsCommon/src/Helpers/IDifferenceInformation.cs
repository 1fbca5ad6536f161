using System.Collections.Generic;

namespace BelneVel.Dtms.Common.Helpers
{
    /// <summary>
    /// One line of a configuration comparison: the old and new text, the kind of difference and the
    /// lines below it.
    /// </summary>
    public interface IDifferenceInformation
    {
        /// <summary>The lines below this one.</summary>
        IEnumerable<IDifferenceInformation> Children { get; }

        /// <summary>The kind of difference.</summary>
        DifferenceInformationType DiffType { get; }

        /// <summary>The text of the new configuration.</summary>
        string NewValue { get; }

        /// <summary>The text of the old configuration.</summary>
        string OldValue { get; }
    }
}
