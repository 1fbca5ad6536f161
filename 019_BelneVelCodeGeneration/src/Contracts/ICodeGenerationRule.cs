/*
 * A rule examines the given controllers and object store and yields zero or more validation
 * results.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.CodeGeneration.Contracts
{
    public interface ICodeGenerationRule
    {
        IEnumerable<RuleValidationResult> Validate([NotNull] IRuleParameter ruleParameter);
    }
}
