/*
 * Keeps the critical-parameters record in step with a set of providers, each reporting named
 * checksums for a device controller. For a full refresh it builds a fresh tree from every
 * provider, recomputes the master checksums through the accessor, and then either writes the tree
 * or diffs it against the stored record. When a provider raises its change event, only that
 * provider's entries are merged into the stored record by case-insensitive name, and the record is
 * rewritten. Subscriptions are made in the constructor and removed on Dispose. Backup and Rollback
 * copy the record file directly with System.IO.File.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.CriticalParameters;
using BelneVel.Contracts.CriticalParameters;

namespace BelneVel.AtomsServices.CriticalParameters
{
    using CriticalParameters = BelneVel.Contracts.CriticalParameters.CriticalParameters;

    [SuppressMessage("ReSharper", "SuggestBaseTypeForParameter")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Calling method shall not know if arror is caused.By method or not...")]
    public class CriticalParametersManager : ICriticalParametersManager, IDisposable
    {
        [NotNull]
        private readonly ICriticalParametersAccessor criticalParametersAccessor;

        [NotNull]
        private readonly ICriticalParametersComparer criticalParametersComparer;

        /// <summary>
        /// Called at each use rather than once, so a lambda that reads a property sees its current
        /// value every time.
        /// </summary>
        [NotNull]
        private readonly Func<IDeviceController> getDeviceContollerFunc;

        /// <summary>
        /// Enumerated by the constructor, by Dispose and by every refresh, so a lazily produced
        /// sequence is produced again on each pass.
        /// </summary>
        [NotNull]
        private readonly IEnumerable<ICriticalParameterProvider> providers;

        private bool disposed;

        public CriticalParametersManager(
                [NotNull] IEnumerable<ICriticalParameterProvider> providers,
                [NotNull] ICriticalParametersAccessor criticalParametersAccessor,
                [NotNull] ICriticalParametersComparer criticalParametersComparer,
                [NotNull] Func<IDeviceController> getDeviceContollerFunc)
        {
            if (providers == null)
            {
                throw new ArgumentNullException("providers");
            }

            if (criticalParametersAccessor == null)
            {
                throw new ArgumentNullException("criticalParametersAccessor");
            }

            if (criticalParametersComparer == null)
            {
                throw new ArgumentNullException("criticalParametersComparer");
            }

            if (getDeviceContollerFunc == null)
            {
                throw new ArgumentNullException("getDeviceContollerFunc");
            }

            this.criticalParametersAccessor = criticalParametersAccessor;
            this.criticalParametersComparer = criticalParametersComparer;
            this.getDeviceContollerFunc = getDeviceContollerFunc;
            this.providers = providers;
            // Null providers are skipped when subscribing, and Dispose unsubscribes the same
            // filtered set.
            foreach (var provider in this.providers.Where(prov => prov != null))
            {
                provider.CriticalParameterChanged += ProviderCriticalParameterChanged;
            }
        }

        public void Backup(string intoBackupPath)
        {
            var originalFilePath = this.criticalParametersAccessor.GetFilePath();
            // With no record file nothing is copied, and no backup file is created.
            if (File.Exists(originalFilePath))
            {
                // Without the overwrite flag File.Copy throws if a file already exists at
                // intoBackupPath.
                File.Copy(originalFilePath, intoBackupPath);
            }
        }

        public void RefreshProvidersAndWriteCriticalParameters(IDeviceController deviceController)
        {
            // An explicit controller takes precedence; the factory function is only consulted when
            // the argument is null.
            var devController = deviceController ?? getDeviceContollerFunc();
            var criticalParamsFromProviders =
                    GetCriticalParametersFromProviders(providers, devController, criticalParametersAccessor);
            criticalParametersAccessor.WriteCriticalParameters(criticalParamsFromProviders);
        }

        /// <summary>
        /// This is an iterator, so nothing runs until the result is enumerated: not the controller
        /// lookup, the provider calls, the file read, nor the null-controller exception.
        /// Enumerating it twice repeats all of this.
        /// </summary>
        public IEnumerable<NamedChecksum> RefreshProvidersAndGetChangedCriticalParameters(
                IDeviceController deviceController)
        {
            var devController = deviceController ?? getDeviceContollerFunc();
            var criticalParamsFromProviders =
                    GetCriticalParametersFromProviders(providers, devController, criticalParametersAccessor);
            CriticalParameters currentCriticalParameters;
            try
            {
                currentCriticalParameters = criticalParametersAccessor.GetCriticalParameters();
            }
            catch
            {
                // An unreadable record counts as empty here, so every entry is reported as
                // changed and a deployment rewrites the whole record.
                currentCriticalParameters = new CriticalParameters();
            }

            // The stored record is the "current" side and the provider tree the "comparative"
            // side. Names present on only one side are reported, and so are shared names whose
            // checksum differs.
            var changedNamedChecksums =
                    criticalParametersComparer.GetChanges(currentCriticalParameters, criticalParamsFromProviders);
            foreach (var changedNamedChecksum in changedNamedChecksums)
            {
                yield return changedNamedChecksum;
            }
        }

        public void Rollback(string fromBackupPath)
        {
            // Resolved before the check so the delete branch targets the live record path.
            var originalFilePath = this.criticalParametersAccessor.GetFilePath();
            if (!string.IsNullOrEmpty(fromBackupPath) && File.Exists(fromBackupPath))
            {
                File.Copy(fromBackupPath, originalFilePath, true);
            }
            else
            {
                // With no usable backup the record is deleted. This returns to the state before a
                // backup was taken when there was no file then.
                File.Delete(originalFilePath);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Adds directly under the root master, so the root must already be set. A master node
        /// keeps its own children and goes into the master list; anything else is a leaf.
        /// </summary>
        private static void AddChecksum(NamedChecksum namedChecksum, CriticalParameters criticalParameters)
        {
            var filesCrc = namedChecksum as MasterNamedChecksum;
            if (filesCrc != null)
            {
                criticalParameters.MasterNamedChecksum.MasterChecksumChildren.Add(filesCrc);
            }
            else
            {
                criticalParameters.MasterNamedChecksum.ChecksumChildren.Add(namedChecksum);
            }
        }

        /// <summary>
        /// Depth-first search that checks the leaves at each level, then each master by name before
        /// descending into it. Names match
        /// case-insensitively, and the first hit wins when a name occurs in more than one place.
        /// </summary>
        private static NamedChecksum FindChecksum(MasterNamedChecksum masterNamedChecksum, string name)
        {
            var foundChild =
                    masterNamedChecksum.ChecksumChildren.FirstOrDefault(
                            crc => string.Equals(name, crc.Name, StringComparison.InvariantCultureIgnoreCase));
            if (foundChild != null)
            {
                return foundChild;
            }

            foreach (var child in masterNamedChecksum.MasterChecksumChildren)
            {
                if (string.Equals(name, child.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return child;
                }

                foundChild = FindChecksum(child, name);
                if (foundChild != null)
                {
                    return foundChild;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a complete new tree from scratch; nothing from the stored record is carried over.
        /// Entries are kept in provider order and then reported order.
        /// </summary>
        private static CriticalParameters GetCriticalParametersFromProviders(
                IEnumerable<ICriticalParameterProvider> providers,
                IDeviceController deviceController,
                ICriticalParametersAccessor criticalParametersAccessor)
        {
            // Checked here so a missing controller fails with a clear message before any provider
            // is asked.
            if (deviceController == null)
            {
                throw new ArgumentNullException(
                        "deviceController", "Can not provide critical parameters if device controller is null");
            }

            var result = new CriticalParameters { MasterNamedChecksum = new MasterNamedChecksum() };
            foreach (var old in providers)
            {
                foreach (var namedCrc in old.GetCriticalParameters(deviceController))
                {
                    AddChecksum(namedCrc, result);
                }
            }

            // Master checksums are computed only after every provider's entries are in place,
            // because each master's value depends on all the leaves beneath it.
            criticalParametersAccessor.BuildMasterChecksums(result);
            return result;
        }

        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                foreach (var provider in this.providers.Where(prov => prov != null))
                {
                    provider.CriticalParameterChanged -= ProviderCriticalParameterChanged;
                }

                // Only set on the disposing path, so repeated Dispose calls unsubscribe once.
                disposed = true;
            }
        }

        /// <summary>
        /// Asks the controller function each time, so the provider sees the current controller
        /// rather than one captured at construction.
        /// </summary>
        private void ProviderCriticalParameterChanged(ICriticalParameterProvider provider)
        {
            var newValue = provider.GetCriticalParameters(this.getDeviceContollerFunc());
            UpdateChecksum(newValue);
        }

        /// <summary>
        /// Merges one provider's report into the stored record instead of rebuilding the whole
        /// tree. An exception from reading the record propagates here, unlike in the refresh
        /// method.
        /// </summary>
        private void UpdateChecksum(IEnumerable<NamedChecksum> namedChecksums)
        {
            var criticalParams = criticalParametersAccessor.GetCriticalParameters();

            foreach (var namedChecksum in namedChecksums)
            {
                // Each entry is validated inside the loop before the single write at the end, so
                // an invalid entry throws and leaves the file as it was.
                if (string.IsNullOrEmpty(namedChecksum.Name))
                {
                    throw new InvalidOperationException("'Name' should be set");
                }

                // Masters may arrive without a checksum because BuildMasterChecksums recomputes
                // them below; leaves must carry one.
                if (!(namedChecksum is MasterNamedChecksum) && string.IsNullOrEmpty(namedChecksum.Checksum))
                {
                    throw new InvalidOperationException("'Checksum' should be set");
                }

                // A missing file reads back as a record with no root, so one is created before the
                // first lookup.
                if (criticalParams.MasterNamedChecksum == null)
                {
                    criticalParams.MasterNamedChecksum = new MasterNamedChecksum();
                }

                // The lookup is case-insensitive and the first match wins, so "Foo" reported by a
                // provider updates a stored "foo" wherever it sits in the tree.
                var namedCrcFromFileToUpdate = FindChecksum(criticalParams.MasterNamedChecksum, namedChecksum.Name);
                if (namedCrcFromFileToUpdate != null)
                {
                    // The checksum is copied and a matching node keeps its place; a matching
                    // master takes the reported children.
                    namedCrcFromFileToUpdate.Checksum = namedChecksum.Checksum;
                    var masterFromFileToUpdate = namedCrcFromFileToUpdate as MasterNamedChecksum;
                    var reportedMaster = namedChecksum as MasterNamedChecksum;
                    if (masterFromFileToUpdate != null && reportedMaster != null)
                    {
                        masterFromFileToUpdate.MasterChecksumChildren = reportedMaster.MasterChecksumChildren;
                        masterFromFileToUpdate.ChecksumChildren = reportedMaster.ChecksumChildren;
                    }
                }
                else
                {
                    // An unmatched name is added at the root level, not under any nested master.
                    AddChecksum(namedChecksum, criticalParams);
                }
            }

            // Recomputes every master after the merge, so the checksum just copied onto a matching
            // master is replaced by a value derived from its leaves.
            criticalParametersAccessor.BuildMasterChecksums(criticalParams);
            criticalParametersAccessor.WriteCriticalParameters(criticalParams);
        }
    }
}
