/*
 * Supplies the code generation rules that the validator runs.
 */
using System.Collections.Generic;

namespace BelneVel.CodeGeneration.Contracts
{
    public interface IRuleSource
    {
        IEnumerable<ICodeGenerationRule> GetRules();
    }
}
