using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.UpdateManager.Contracts;
using BelneVel.Update.Core;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    /// <summary>
    /// Reads and writes bundle files in BundleDirectoryPath.
    /// </summary>
    public interface IBundlePersistence : IReservedNameProvider
    {
        string BundleDirectoryPath { get; }

        IEnumerable<string> GetBundles();

        /// <summary>
        /// Returns the used extension
        /// </summary>
        /// <param name="fileName">Bundle name with extension</param>
        /// <returns>null when no bundle was found</returns>
        BundleExtension? GetExtension(string fileName);

        IUpdateInstructionSet Load(string bundleFilePath);

        void Save([NotNull] IBundle bundleToSave, [NotNull] IBundleSettings bundleSettingsToSave);
    }
}
