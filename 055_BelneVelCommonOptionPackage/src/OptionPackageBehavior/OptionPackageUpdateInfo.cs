/*
 * Carries what an option package update needs: whether the schema is old, whether to back up
 * first, and the store updaters to run.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using BelneVel.Common.OptionPackage.SchemaUpdate;

namespace BelneVel.Common.OptionPackage.OptionPackageBehavior
{
    public class OptionPackageUpdateInfo
    {
        public OptionPackageUpdateInfo()
        {
            this.Updaters = new Collection<IOptionPackageStoreUpdater>();
            
            // Backup stays on unless a caller turns it off.
            this.GenerateBackup = true;
        }

        public bool IsOldSchemaVersion { get; set; }

        public bool GenerateBackup { get; set; }

        public ICollection<IOptionPackageStoreUpdater> Updaters { get; private set; }
    }
}
