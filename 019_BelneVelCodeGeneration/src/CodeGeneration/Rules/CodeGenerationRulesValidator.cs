/*
 * Runs every rule from the injected rule source over the active controllers, logs each result, and
 * returns whether no blocking error was found. A result is logged as an error only when the rules
 * section is active and the result is marked as an error. Every other result, errors included, is
 * written as a warning, so with the section inactive the method returns true.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration.Contracts;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.CodeGeneration.CodeGeneration.Rules
{
    public interface ICodeGenerationRulesValidator
    {
        bool ValidateProjectBeforeCodeGeneration(
            [NotNull] ICollection<IDeviceController> activeDeviceControllers,
            [NotNull] IObjectStore projectObjectStore,
            bool isRulesSectionActive);
    }

    public class CodeGenerationRulesValidator : ICodeGenerationRulesValidator
    {
        [NotNull]
        private readonly IRuleSource ruleSource;

        public CodeGenerationRulesValidator([NotNull]IRuleSource ruleSource)
        {
            if (ruleSource == null)
            {
                throw new ArgumentNullException("ruleSource");
            }

            this.ruleSource = ruleSource;
        }

        public bool ValidateProjectBeforeCodeGeneration(ICollection<IDeviceController> activeDeviceControllers, IObjectStore projectObjectStore, bool isRulesSectionActive)
        {
            {
                var errorOccured = false;
                foreach (var codeGenerationRule in this.ruleSource.GetRules())
                {
                    // A new parameter object is built for each rule, always over the same
                    // controllers and object store.
                    foreach (var ruleValidationResult in codeGenerationRule.Validate(
                        new CodeGenerationRuleParameter(projectObjectStore, activeDeviceControllers)))
                    {
                        // Example: a result with IsError true while isRulesSectionActive is false
                        // is logged as a warning and leaves errorOccured false.
                        if (isRulesSectionActive && ruleValidationResult.IsError)
                        {
                            MessageLogger.WriteError(
                                "General",
                                ruleValidationResult.MessageKey,
                                null,
                                ruleValidationResult.Parameters.ToArray());
                            errorOccured = true;
                        }
                        else
                        {
                            MessageLogger.WriteWarning(
                                "General",
                                ruleValidationResult.MessageKey,
                                null,
                                ruleValidationResult.Parameters.ToArray());
                        }
                    }
                }

                // True when no error was logged, including when no rule yielded any result.
                return !errorOccured;
            }
        }
    }
}
