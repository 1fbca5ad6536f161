/*
 * Configures the FileUpdater base for KXR data. It supplies the resource label and dialog message,
 * an icon name, and the file patterns *.kxr and *.kxz. The option package's KxrDirectory is given
 * as the destination.
 */
using System.Collections.Generic;

using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;

namespace BelneVel.Common.OptionPackage.SchemaUpdate
{
    internal class KxrUpdater : FileUpdater
    {
        public KxrUpdater(IOptionPackage optionPackage) : base(optionPackage)
        {
        }

        protected override string FileType => Resources.KxrFiles;
        public override string IconResourceName => @"UpdaterKxrFile.png";
        public override string Message => Resources.UpdateOptionPackageDialogMoveableFilesToKxrExists;

        protected override IEnumerable<string> SearchPatterns
        {
            get
            {
                yield return "*.kxr";
                yield return "*.kxz";
            }
        }

        protected override IOptionPackageDirectory DestinationDirectory => OptionPackage.KxrDirectory;
    }
}
