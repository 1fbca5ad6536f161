/*
 * Checks that each external file of the option description which depends on an option refers to an
 * option the package declares. It turns external files into dependency containers with the
 * injected builder, using each file's ArchiveFolderPath as the path. The base class then compares
 * the results with the declared dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Interfaces;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Validation.Validators
{
    public class OptionDependencyExternalFileIntegrityValidator : OptionDependencyIntegrityValidatorBase
    {
        private readonly IDependencyFileInfoBuilder dependencyFileInfoBuilder;

        /// <summary>
        /// The builder is required, and a null builder fails here at construction rather than later
        /// during validation.
        /// </summary>
        public OptionDependencyExternalFileIntegrityValidator(
            [NotNull] IDependencyFileInfoBuilder dependencyFileInfoBuilder)
        {
            if (dependencyFileInfoBuilder == null)
            {
                throw new ArgumentNullException(nameof(dependencyFileInfoBuilder));
            }

            this.dependencyFileInfoBuilder = dependencyFileInfoBuilder;
        }

        /// <summary>
        /// This is an iterator, so the builder is called only when the base class enumerates the
        /// result inside Validate.
        /// </summary>
        protected override IEnumerable<DependentModification> GetModifications(IOptionPackage optionPackage)
        {
            var extendedExternalFiles = dependencyFileInfoBuilder.BuildDependencyFileInfoContainersFromReferenceObjectsAndFilePaths(
                optionPackage.OptionDescription.ExternalFiles,
                optionPackage.OptionDescription.ExternalFiles.Select(file => file.ArchiveFolderPath));
            foreach (var fileContainer in extendedExternalFiles)
            {
                // Only the first OptionDependencyNodeData of a container is checked, and files
                // without one are skipped.
                var dependencyNodeData =
                    fileContainer.DependencyFileInfo.DependencyNodeDatas.OfType<OptionDependencyNodeData>()
                        .FirstOrDefault();
                if (dependencyNodeData == null)
                {
                    continue;
                }

                // The external file is identified by its manifest's ActionParameter, so the error
                // text names that value.
                yield return new DependentModification
                {
                    CauserType = GetCauserType(fileContainer),
                    CauserIdentifier = fileContainer.ReferenceClass.Manifest.ActionParameter,
                    Dependency = dependencyNodeData.Option,
                };
            }
        }
    }
}
