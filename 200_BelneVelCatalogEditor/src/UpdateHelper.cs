/*
 * Upgrades an object store's solution from a given version to PlatformVersion by running a
 * SolutionUpdaterManager without user interaction. Upgrade passes its inputs to Update and
 * requires the result Changed. Update checks its required arguments and fetches the store's
 * IProgress service before it builds the manager.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.BrisaLio.SolutionUpdateUtilities;
using System;

namespace BelneVel.CatalogEditor
{
  internal class UpdateHelper : IUpgrader
  {
    public void Upgrade(IObjectStore objectStore, Version solutionVersion, string fileName, string serverPath)
    {
      // Any result other than Changed becomes NotSupportedException.
      if (Update(objectStore, solutionVersion, PlatformVersion, fileName, serverPath) != UpdateResult.Changed)
        throw new NotSupportedException();
    }

    public static UpdateResult Update([NotNull] IObjectStore objectStore, [NotNull] Version fromVersion, [NotNull] Version toVersion, [NotNull] string fileName, string serverPath)
    {
      if (objectStore == null)
        throw new ArgumentNullException(nameof(objectStore));
      if (fromVersion == null)
        throw new ArgumentNullException(nameof(fromVersion));
      if (toVersion == null)
        throw new ArgumentNullException(nameof(toVersion));
      if (fileName == null)
        throw new ArgumentNullException(nameof(fileName));

      // The store's IProgress service goes to the updater, so a store without one fails before any
      // update starts.
      IProgress serviceRequired = objectStore.GetService<IProgress>();

      if (serviceRequired == null)
        throw new ServiceNotFoundException(typeof(IProgress).ToString());
      return new SolutionUpdaterManager(objectStore, fileName, fromVersion, toVersion, serviceRequired)
      {
        UserInteractive = false
      }.DoUpdate();
    }

    /// <summary>
    /// Must be set before Upgrade runs, because a null value here makes Update throw
    /// ArgumentNullException for toVersion.
    /// </summary>
    internal static Version PlatformVersion { get; set; }
  }
}
