/*
 * Configures FileUpdater to move every file, with subfolders, from a Trace folder under
 * Constants.RelativeRoboterFolderPath into the option package's trace directory. Update is not
 * overridden here, so the move itself is done by the base class using these properties.
 */
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;
using System.Collections.Generic;
using System.IO;
using Syritia.Components;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.Common.OptionPackage.SchemaUpdate
{
    internal class TraceUpdater : FileUpdater
    {
        public TraceUpdater(IOptionPackage optionPackage) : base(optionPackage)
        {
        }

        public override string IconResourceName
        {
            get { return "UpdaterTrace.png"; }
        }

        public override string Message
        {
            get { return Resources.UpdateOptionPackageDialogMoveableFilesToTraceExists; }
        }

        protected override IOptionPackageDirectory DestinationDirectory
        {
            get { return OptionPackage.TraceDirectory; }
        }

        protected override string FileType
        {
            get { return Resources.TraceFiles; }
        }

        protected override string SubSearchDirectory
        {
            get { return Path.Combine(Constants.RelativeRoboterFolderPath, "Trace"); }
        }

        protected override IEnumerable<string> SearchPatterns
        {
            // "*" matches any file name, so no file in the source folder is filtered out by name.
            get { yield return "*"; }
        }

        protected override bool MoveSubFolders
        {
            get { return true; }
        }
    }
}
