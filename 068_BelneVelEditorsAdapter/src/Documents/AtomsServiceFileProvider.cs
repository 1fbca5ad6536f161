using System;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.EditorsAdapter.Common.Documents;
using BelneVel.Krl2.Contracts;
using AtomsServicesInterfaces = BelneVel.AtomsServicesInterfaces;

namespace BelneVel.EditorsAdapter.Documents
{
    /// <summary>
    /// Provides files from the atoms services.
    /// </summary>
    public class AtomsServiceFileProvider : FileProvider
    {
        private readonly AtomsServicesInterfaces.IAtomsServices atomsServices;

        /// <summary>
        /// Initializes a new instance of the <see cref="AtomsServiceFileProvider"/> class.
        /// </summary>
        /// <param name="atomsServices">The atoms services.</param>
        /// <param name="krlModelManager">The krl model manager.</param>
        public AtomsServiceFileProvider([NotNull] AtomsServicesInterfaces.IAtomsServices atomsServices,
            IKrlModelManager krlModelManager)
            : base(krlModelManager)
        {
            // Checked eagerly, because GetExternalFile dereferences the services on every call.
            if (atomsServices == null)
            {
                throw new ArgumentNullException("atomsServices");
            }

            this.atomsServices = atomsServices;
        }

        /// <summary>
        /// Gets the external file from the atoms services.
        /// </summary>
        public override IExternalFile GetExternalFile(string filePath)
        {
            // The file path is turned into an archive URI first; lookups are made by URI, not by
            // path.
            var uri = ExternalFilesUtilities.CreateArchiveFileUri(filePath);
            return ExternalFilesUtilities.GetExternalFile(atomsServices, uri);
        }
    }
}
