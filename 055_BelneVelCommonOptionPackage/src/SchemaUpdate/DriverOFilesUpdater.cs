/*
 * Moves compiled .o driver files found anywhere under the package's KRC setup folder into its
 * drivers directory. FileUpdater does the searching, counting, moving and deleting, and this class
 * supplies only the pattern, the destination, the dialog message, the icon name and the label used
 * in logged errors.
 */
using System.Collections.Generic;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;

namespace BelneVel.Common.OptionPackage.SchemaUpdate
{
    internal class DriverOFilesUpdater : FileUpdater
    {
        public DriverOFilesUpdater(IOptionPackage optionPackage) : base(optionPackage)
        {
        }

        public override string Message
        {
            get
            {
                return Resources.UpdateOptionPackageDialogMoveableFilesToDriverExists;
            }
        }

        public override string IconResourceName
        {
            get
            {
                return "UpdaterOFiles.png";
            }
        }

        protected override IEnumerable<string> SearchPatterns
        {
            get
            {
                // With a single pattern and no subfolder moving, the progress count equals the
                // number of matching files.
                yield return "*.o";
            }
        }

        protected override string FileType
        {
            get
            {
                return Resources.DriverFiles;
            }
        }

        protected override IOptionPackageDirectory DestinationDirectory
        {
            get
            {
                return this.OptionPackage.DriversDirectory;
            }
        }
    }
}
