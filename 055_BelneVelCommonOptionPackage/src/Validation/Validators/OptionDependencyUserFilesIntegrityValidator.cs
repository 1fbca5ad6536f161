/*
 * Checks that the user files in an option package which depend on an option refer to an option the
 * package declares. It walks the directory tree under UserFilesDirectory and builds dependency
 * containers for each directory's files with the injected builder, using each file's PathOnDisk.
 * The base class then compares every dependency found with the declared dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Interfaces;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Validation.Validators
{
    public class OptionDependencyUserFilesIntegrityValidator : OptionDependencyIntegrityValidatorBase
    {
        private readonly IDependencyFileInfoBuilder dependencyFileInfoBuilder;

        /// <summary>
        /// The builder is required, and null is rejected at construction.
        /// </summary>
        public OptionDependencyUserFilesIntegrityValidator(
            [NotNull] IDependencyFileInfoBuilder dependencyFileInfoBuilder)
        {
            if (dependencyFileInfoBuilder == null)
            {
                throw new ArgumentNullException(nameof(dependencyFileInfoBuilder));
            }

            this.dependencyFileInfoBuilder = dependencyFileInfoBuilder;
        }

        /// <summary>
        /// The walk starts at the directories directly beneath UserFilesDirectory, and each is
        /// searched recursively.
        /// </summary>
        protected override IEnumerable<DependentModification> GetModifications(IOptionPackage optionPackage)
        {
            foreach (var optionPackageDirectory in optionPackage.UserFilesDirectory.Directories)
            {
                foreach (var dependency in GetDependencies(optionPackageDirectory))
                {
                    yield return dependency;
                }
            }
        }

        /// <summary>
        /// The recursion is depth first: the dependencies of all subdirectories are yielded before
        /// those of this directory's own files. The nested yields are lazy, so the builder runs per
        /// directory only as enumeration reaches it.
        /// </summary>
        private IEnumerable<DependentModification> GetDependencies(IOptionPackageDirectory optionPackageDirectory)
        {
            foreach (var subDirectory in optionPackageDirectory.Directories)
            {
                foreach (var dependency in GetDependencies(subDirectory))
                {
                    yield return dependency;
                }
            }

            // The file objects and their disk paths are passed as two parallel sequences built
            // from the same Files collection.
            var containers = this.dependencyFileInfoBuilder.BuildDependencyFileInfoContainersFromReferenceObjectsAndFilePaths(
                optionPackageDirectory.Files,
                optionPackageDirectory.Files.Select(file => file.PathOnDisk));
            foreach (var fileContainer in containers)
            {
                // A file with no OptionDependencyNodeData is skipped. Otherwise only the first
                // option entry is reported, identified by the file's PathInKop.
                var dependencyNodeData = fileContainer.DependencyFileInfo.DependencyNodeDatas.OfType<OptionDependencyNodeData>().FirstOrDefault();
                if (dependencyNodeData == null)
                {
                    continue;
                }

                yield return new DependentModification
                {
                    CauserType = GetCauserType(fileContainer),
                    CauserIdentifier = fileContainer.ReferenceClass.PathInKop,
                    Dependency = dependencyNodeData.Option,
                };
            }
        }
    }
}
