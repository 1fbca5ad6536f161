/*
 * Supplies the prerequisites that Program checks or installs at startup. The list holds a single
 * DisabledSigningCheckPrerequisite built from two fixed strings, and a new list is built on each
 * call.
 */
using System.Collections.Generic;
using BelneVel.AFApplicationCore.Prerequisites;

namespace BelneVel.BackupManager.Implementation
{
    class BackupManagerPrerequisitesCheck : GenericPrerequisitesCheck
    {
        public override IEnumerable<IPrerequisite> GetPrerequisites()
        {
            var prerequisites = new List<IPrerequisite>();
			// Certificate/Digest used by Microsoft Windows Hardware Compatibility Publisher
            prerequisites.Add(new DisabledSigningCheckPrerequisite(new[] { "55558f70c9068f5b", "3d67ed1f87d44c89" }));
            return prerequisites;
        }
    }
}
