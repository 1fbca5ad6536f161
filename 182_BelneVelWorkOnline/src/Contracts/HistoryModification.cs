/*
 * Records the earlier name, path, type and children of an item, together with the modification
 * that now stands for it and when this was captured.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BelneVel.WorkOnline.Contracts
{
    public class HistoryModification
    {
        public ICollection<string> Children { get; set; }

        public Modification CurrentModification { get; set; }

        public string OldName { get; set; }

        public string OldPath { get; set; }

        public ModificationType OldType { get; set; }

        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Combines the current parent's path with the old name; for example, parent path C:\Repo
        /// and old name A.src give C:\Repo\A.src. CurrentModification and its Parent must both be
        /// set.
        /// </summary>
        public string GetExpectedPath()
        {
            return Path.Combine(this.CurrentModification.Parent.CurrentPath, this.OldName);
        }

        /// <summary>
        /// Children shows as a count or as the word null, formatted with the invariant culture.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                "History -> OldName: {0}, OldType: {1}, Children: {2}, OldPath: {3}, CurrentModification: ({4})",
                this.OldName,
                this.OldType,
                null == this.Children ? "null" : this.Children.Count.ToString(System.Globalization.CultureInfo.InvariantCulture), 
                this.OldPath,
                this.CurrentModification);
        }
    }
}
