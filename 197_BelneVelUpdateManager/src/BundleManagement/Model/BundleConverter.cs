/*
 * Turns an edited bundle into an update instruction set and lists the package files, download URLs
 * and file names it refers to. Every public method first clears a checksum cache. The cache holds
 * SHA1 values computed from local package files during one conversion. Package file names are
 * built as "Name Version.Format". When instructions share such a name but differ in checksum, an
 * index suffix keeps the files apart. The download URL of each instruction depends on whether the
 * bundle is saved as a job or as a package.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;
using BelneVel.Update.Core;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    using BelneVel.UpdateManager.Utils;

    [UsedImplicitly]
    public class BundleConverter : IBundleConverter
    {
        private readonly IBundleManagerSettings bundleManagerSettings;
        /// <summary>
        /// Filled only by GetOrCreateChecksum with hashes read from disk, so each file is hashed at
        /// most once per public call.
        /// </summary>
        private readonly Dictionary<IInstruction, string> checksumCache = new Dictionary<IInstruction, string>();
        private readonly ChecksumType defaultCheckSumType = ChecksumType.Sha1;
        private readonly IFileSystemAccess fileSystemAccess;
        private readonly Utils.IPath path;

        public BundleConverter([NotNull] IBundleManagerSettings bundleManagerSettings,
                               [NotNull] IFileSystemAccess fileSystemAccess,
                               [NotNull] Utils.IPath path)
        {
            this.bundleManagerSettings = bundleManagerSettings ?? throw new ArgumentNullException(nameof(bundleManagerSettings));
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
            this.path = path ?? throw new ArgumentNullException(nameof(path));
        }

        public IUpdateInstructionSet ConvertToInstructionSet(IBundle bundle, IBundleSettings settings)
        {
            checksumCache.Clear();
            var attributes = CreateAttributes(bundle.Attributes);
            return new UpdateInstructionSet(CreateUpdateInstructions(bundle.Instructions, settings), attributes);
        }

        /// <summary>
        /// Lazy: names, and any file hashing they need, are computed only when the result is
        /// enumerated. Only the first instruction for each file name is kept.
        /// </summary>
        public IEnumerable<(string path, Contracts.IPackage package)> GetPackagesFrom(IBundle bundle)
        {
            checksumCache.Clear();
            return bundle.Instructions
                         .Where(instruction => instruction.Package != null)
                         .Select(instruction => (GetPackageFileName(instruction, bundle.Instructions), instruction.Package))
                         .DistinctBy(p => p.Item1);
        }

        public IEnumerable<(string name, string url)> GetDownloadUrlsFrom(IBundle bundle)
        {
            checksumCache.Clear();
            // Unlike GetPackagesFrom, this does not remove duplicates, so each instruction with a
            // package yields one pair.
            return bundle.Instructions
                         .Where(instruction => instruction.Package != null)
                         .Select(instruction => (GetPackageFileName(instruction, bundle.Instructions), instruction.DownloadUrl));
        }

        public IEnumerable<string> GetPackageReferences(IBundle bundle)
        {
            checksumCache.Clear();
            // Covers every instruction, including those without a package, and removes repeated
            // names.
            return bundle.Instructions.Select(instruction => GetPackageFileName(instruction, bundle.Instructions)).Distinct();
        }

        private static IDictionary<string, string> CreateAttributes(ViewModel.ObservableKeyValuePairCollection<string, string> attributes)
        {
            // Every key that occurs more than once is collected, so the exception names them all.
            // ToDictionary would otherwise fail on the first duplicate.
            var duplicatedAttributes = attributes.GroupBy(x => x.Key)
                                                 .Select(x => new {Name = x.Key, Count = x.Count()})
                                                 .Where(x => x.Count > 1)
                                                 .Select(x => x.Name)
                                                 .ToHashSet();

            if (duplicatedAttributes.Count > 0)
            {
                throw new DuplicatedAttributeException(duplicatedAttributes);
            }

            return attributes.ToDictionary(x => x.Key, x => x.Value);
        }

        private static IUpdatePackage CreateUpdatePackage(IInstruction instruction, string downloadUrl, ChecksumType checksumType, string checksum)
        {
            return new UpdatePackage(instruction.Version, downloadUrl, instruction.PackageFormat, checksumType, checksum);
        }

        private static string GetPackageFileName(IInstruction instruction)
        {
            return instruction.PackageName + " " + instruction.Version + "." + instruction.PackageFormat;
        }

        private static string IsConditionForceInstall(string condition)
        {
            // The force-install marker is written as a null condition. Any other condition passes
            // through unchanged.
            return condition == ViewModel.BundleViewModel.ForceInstallString ? null : condition;
        }

        private static bool ShouldPackageSaveAsJob(IBundleSettings settings)
        {
            // True when a bundle opened from a package file is now being saved as a job.
            return settings.Extension == BundleExtension.Job && settings.HasFile && settings.OriginalFileExtension == BundleExtension.Package;
        }

        private IUpdateInstruction CreateUpdateInstruction(IInstruction instruction, IEnumerable<IInstruction> instructions, IBundleSettings settings)
        {
            // An uninstall carries no package, download URL or checksum, and it is allowed only
            // for the "option" package type.
            if (instruction.DesiredAction == InstallationAction.Uninstall)
            {
                if (instruction.PackageType != "option")
                {
                    throw new InvalidOperationException("non-option package uninstall :" + instruction.PackageName);
                }

                return UpdateInstruction.CreateUninstallInstruction(instruction.PackageName, instruction.PackageType, instruction.Condition);
            }

            var downloadUrl = GenerateDownloadUrl(instruction, settings, instructions);
            var checksum = GetOrCreateChecksum(instruction, out var checksumType);
            var updatePackage = CreateUpdatePackage(instruction, downloadUrl, checksumType, checksum);

            return new UpdateInstruction(instruction.PackageName,
                                         instruction.PackageType,
                                         instruction.DesiredAction,
                                         IsConditionForceInstall(instruction.Condition),
                                         instruction.UpgradeStrategy,
                                         instruction.ErrorBehaviour,
                                         instruction.RestartBehaviour,
                                         updatePackage);
        }

        private IReadOnlyList<IUpdateInstruction> CreateUpdateInstructions(IEnumerable<IInstruction> instructions, IBundleSettings settings)
        {
            // The list is built once, so the name check for each instruction scans the same
            // materialized sequence.
            var instructionList = instructions.ToList();
            return instructionList.Select(instruction => CreateUpdateInstruction(instruction, instructionList, settings)).ToList();
        }

        private string GenerateDownloadUrl(IInstruction instruction, IBundleSettings settings, IEnumerable<IInstruction> instructions)
        {
            // In this case the package files live in a folder named after the job under the
            // resource path. That folder uses the plain name without the index suffix.
            if (ShouldPackageSaveAsJob(settings))
            {
                return path.Combine(bundleManagerSettings.ResourcePath, settings.NameWithExtension, GetPackageFileName(instruction));
            }

            // A package bundle refers to its files by the file name with the suffix. A job, or a
            // package saved as a job, keeps the instruction's own URL.
            return settings.Extension != BundleExtension.Job ? GetPackageFileName(instruction, instructions) : instruction.DownloadUrl;
        }

        private string GetOrCreateChecksum(IInstruction instruction, out ChecksumType checksumType)
        {
            // An explicit checksum wins and keeps the instruction's own type. A computed or cached
            // value is always SHA1.
            checksumType = instruction.ChecksumType;

            if (!string.IsNullOrEmpty(instruction.Checksum))
            {
                return instruction.Checksum;
            }

            if (checksumCache.ContainsKey(instruction))
            {
                checksumType = defaultCheckSumType;
                return checksumCache[instruction];
            }

            // DownloadUrl is treated as a local path. If no file exists there, the instruction's
            // empty or null checksum is returned.
            if (fileSystemAccess.FileExists(instruction.DownloadUrl))
            {
                var checksum = PackageInfoFactory.CalculateCheckSumSha1(instruction.DownloadUrl);
                checksumCache.Add(instruction, checksum);
                checksumType = defaultCheckSumType;
                return checksum;
            }

            return instruction.Checksum;
        }

        private string GetPackageFileName(IInstruction instruction, IEnumerable<IInstruction> instructions)
        {
            // Compares the plain file names, then groups the matches by checksum. GroupBy keeps
            // the order of first appearance, so the first checksum seen gets index 0.
            var instructionsWithSameName = instructions.Where(x => GetPackageFileName(instruction) == GetPackageFileName(x)).ToList();
            var instructionGroupsWithDifferentChecksum =
                instructionsWithSameName.GroupBy(x => GetOrCreateChecksum(x, out _)).ToList();

            if (instructionGroupsWithDifferentChecksum.Count <= 1)
            {
                return GetPackageFileName(instruction);
            }

            var index = instructionGroupsWithDifferentChecksum.FindIndex(x => x.Key == GetOrCreateChecksum(instruction, out _));
            // Index 0 keeps the plain name. For example, with checksums a, a, b for "Tool
            // 1.2.zip", the b instruction becomes "Tool 1.2 (1).zip".
            return index <= 0
                       ? GetPackageFileName(instruction)
                       : $"{instruction.PackageName} {instruction.Version} ({index}).{instruction.PackageFormat}";
        }
    }
}
