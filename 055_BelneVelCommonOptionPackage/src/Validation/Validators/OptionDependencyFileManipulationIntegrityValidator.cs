/*
 * Reports each file manipulation container that depends on an option, identified by the name of
 * its reference object. The base class checks that option against the package's declared
 * dependencies.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Validation.Validators
{
    public class OptionDependencyFileManipulationIntegrityValidator : OptionDependencyIntegrityValidatorBase
    {
        /// <inheritdoc />
        protected override IEnumerable<DependentModification> GetModifications(IOptionPackage optionPackage)
        {
            // Containers whose dependency data holds no OptionDependencyNodeData are skipped. For
            // the rest, only the first option entry is reported.
            foreach (var fileCommitActionContainer in optionPackage.FileManipulationContainers)
            {
                var dependencyNodeDatas = fileCommitActionContainer.DependencyFileInfo.DependencyNodeDatas;
                var dependencyNodeData =
                    dependencyNodeDatas.OfType<OptionDependencyNodeData>().FirstOrDefault();
                if (dependencyNodeData == null)
                {
                    continue;
                }

                yield return new DependentModification
                {
                    CauserType = GetCauserType(fileCommitActionContainer),
                    CauserIdentifier = fileCommitActionContainer.ReferenceClass.Name,
                    Dependency = dependencyNodeData.Option,
                };
            }
        }
    }
}
