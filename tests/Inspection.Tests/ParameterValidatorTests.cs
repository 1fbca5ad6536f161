/*
 * Checks ValidateParameterDefinitions when a default is null. Identical definitions that both have
 * a null default validate as true instead of throwing. A stored definition whose default changed
 * to "$OUT[1]" validates as false against the installed null default.
 */
using System.Collections.Generic;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Logic;
using Xunit;

namespace Inspection.Tests
{
    public class ParameterValidatorTests
    {
        [Fact]
        public void ParametersWithoutDefaultValueAreValidatedInsteadOfThrowing()
        {
            var installed = new List<ParameterDefinition> { new ParameterDefinition("TextToSearchFor", "Text", typeof(string), null, "Text to search for") };
            var stored = new List<ParameterDefinition> { new ParameterDefinition("TextToSearchFor", "Text", typeof(string), null, "Text to search for") };
            var changed = new List<ParameterDefinition> { new ParameterDefinition("TextToSearchFor", "Text", typeof(string), "$OUT[1]", "Text to search for") };

            // The stored definitions come first and the installed ones second.
            Assert.True(new ParameterValidator().ValidateParameterDefinitions(stored, installed));
            Assert.False(new ParameterValidator().ValidateParameterDefinitions(changed, installed));
        }
    }
}
