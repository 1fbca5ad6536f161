/*
 * Tracks which editor frame has which bundle settings open. Name checks can then see names used by
 * other open editors. Reserve links a frame to a settings object, and Release removes the link and
 * hands the settings back. Each frame and each settings object can appear in at most one pair.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.UpdateManager.BundleManagement.Model;

using Syritia.UIFramework;

namespace BelneVel.UpdateManager.BundleManagement
{
    internal class OpenedBundleProvider : IOpenedBundleProvider, IReservedNameProvider
    {
        private readonly ConcurrentDictionary<IEditorFrame2, IBundleSettings> openedBundles;

        public OpenedBundleProvider()
        {
            openedBundles = new ConcurrentDictionary<IEditorFrame2, IBundleSettings>();
        }

        public IEnumerable<string> GetReservedNames()
        {
            // Names carry their extension, so the same name as a job and as a package counts as
            // two names.
            return openedBundles.Values.Select(bundle => bundle.NameWithExtension).ToList();
        }

        public bool IsNameReserved(IBundleSettings excludedBundle, string itemName)
        {
            // The excluded bundle is skipped by reference, so a bundle never clashes with its own
            // name.
            return openedBundles.Values.Where(reservedBundle => reservedBundle != excludedBundle).Any(reservedBundle => reservedBundle.NameWithExtension == itemName);
        }

        public IBundleSettings Release([NotNull] IEditorFrame2 container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // Releasing a frame that was never reserved, or was already released, throws.
            if (!openedBundles.TryRemove(container, out var bundle))
            {
                throw new InvalidOperationException("container not found");
            }

            return bundle;
        }

        public void Reserve([NotNull] IEditorFrame2 container, [NotNull] IBundleSettings bundle)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (bundle == null)
            {
                throw new ArgumentNullException(nameof(bundle));
            }

            // Settings are compared by reference, so two distinct objects with the same name may
            // both be reserved.
            if (openedBundles.Values.Any(openedBundle => openedBundle == bundle))
            {
                throw new InvalidOperationException("bundle is already reserved");
            }

            if (!openedBundles.TryAdd(container, bundle))
            {
                throw new InvalidOperationException("container is already reserved");
            }
        }
    }
}
