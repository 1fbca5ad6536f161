using System.Collections.Generic;
using BelneVel.AFApplicationCore.Prerequisites;

namespace BelneVel.ParallelBackup.Implementation
{
    /// <summary>
    /// Legacy unsigned guest and group would impede the unsigned check of KRC set software
    /// </summary>
    /// <seealso cref="GenericPrerequisitesCheck" />
    internal class ParallelBackupPrerequisites : GenericPrerequisitesCheck
    {
        #region Methods

        /// <summary>
        /// Builds a fresh list on every call, so callers may change the returned sequence without
        /// affecting later checks.
        /// </summary>
        public override IEnumerable<IPrerequisite> GetPrerequisites()
        {
            var prerequisites = new List<IPrerequisite>();

            // The listed identifiers are passed to the signing check as they stand and must match
            // exactly what that check expects.
            prerequisites.Add(new DisabledSigningCheckPrerequisite(new[]
                                                                   {
                                                                       "55558f70c9068f5b", "3d67ed1f87d44c89",
                                                                   }));

            return prerequisites;
        }

        #endregion Methods
    }
}
