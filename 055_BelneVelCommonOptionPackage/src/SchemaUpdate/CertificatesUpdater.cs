/*
 * Moves certificate files ending in .appcert or .polcert from the package's KRC setup folder into
 * its certificates directory. FileUpdater does the searching, moving and deleting, and this class
 * supplies only the patterns, the destination, the dialog text, the icon and the file-type label.
 */
using System.Collections.Generic;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;

namespace BelneVel.Common.OptionPackage.SchemaUpdate
{
    internal class CertificatesUpdater : FileUpdater
    {
        public CertificatesUpdater(IOptionPackage optionPackage) : base(optionPackage)
        {
        }

        public override string Message
        {
            get
            {
                return Resources.UpdateOptionPackageDialogMoveableFilesToCertificatesExists;
            }
        }

        public override string IconResourceName
        {
            get
            {
                return "UpdaterCertificates.png";
            }
        }

        protected override IEnumerable<string> SearchPatterns
        {
            get
            {
                // Each pattern is searched recursively on its own, and the file counts and file
                // lists of both are joined.
                yield return "*.appcert";
                yield return "*.polcert";
            }
        }

        protected override string FileType
        {
            get
            {
                return Resources.Certificates;
            }
        }

        protected override IOptionPackageDirectory DestinationDirectory
        {
            get
            {
                return this.OptionPackage.CpcCertificatesDirectory;
            }
        }
    }
}
