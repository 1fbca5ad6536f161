/*
 * Checks that a configured Int32 value equal to the definition's default counts as the default.
 * Both values are 5 here; the configuration declares the type as "System.Int32" and holds the
 * value as a boxed int.
 */
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
using Xunit;

namespace Inspection.Tests
{
    public class MappedParameterTests
    {
        [Fact]
        public void ConfiguredNumberEqualToTheDefaultCountsAsDefault()
        {
            var definition = new ParameterDefinition("MaxFiles", "Max files", typeof(int), 5, "Most files to check");
            var mapped = new MappedParameter(new ParameterConfiguration("MaxFiles", "System.Int32", 5), definition, false);

            Assert.True(mapped.IsParameterConfigurationValueDefault);
        }
    }
}
