/*
 * Yields the fixed rule set, the option check first and then the DeviceNet check, creating fresh
 * rule instances each time GetRules is enumerated.
 */
using System.Collections.Generic;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.CodeGeneration.Contracts;

namespace BelneVel.CodeGeneration.CodeGeneration.Rules
{
    public class CodeGenerationRuleSource : IRuleSource
    {
        public IEnumerable<ICodeGenerationRule> GetRules()
        {
            yield return new AllOptionsInstalledRule(new OptionDescriptionExtensionWrapper());
            yield return new DeviceNetMasterHasSlaveRule();
        }
    }
}
