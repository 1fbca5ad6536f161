/*
 * Holds the text for a property tooltip, a description and a list of lock reasons, and precomputes
 * flags so a view can choose which sections to show. Null inputs become an empty string or an
 * empty list, so readers never check for null.
 */
using System;
using System.Collections.Generic;

namespace LanviTix.Properties.Editors
{
    internal class PropertyToolTipData
    {
        public PropertyToolTipData(string description, IReadOnlyList<string> lockReasons)
        {
            Description = description ?? string.Empty;
            LockReasons = lockReasons ?? Array.Empty<string>();
            // A description made only of whitespace counts as absent. For example, "  " sets
            // ContainsDescription to false, and with no lock reasons ContainsAnyData is false too.
            ContainsDescription = !string.IsNullOrWhiteSpace(Description);
            ContainsLockReasons = this.LockReasons.Count > 0;
            ContainsAnyData = ContainsDescription || ContainsLockReasons;
            ContainsAllData = ContainsDescription && ContainsLockReasons;
        }

        public bool ContainsAnyData { get; }

        public bool ContainsDescription { get; }

        public bool ContainsLockReasons { get; }

        public bool ContainsAllData { get; }

        public string Description { get; }

        public IReadOnlyList<string> LockReasons { get; }

        /// <summary>
        /// Shared instance with all four flags false.
        /// </summary>
        public static readonly PropertyToolTipData Empty = new PropertyToolTipData(null, null);
    }
}
