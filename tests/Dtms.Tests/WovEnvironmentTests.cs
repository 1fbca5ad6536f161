using BelneVel.Dtms.Base.Infrastructure;
using Xunit;

namespace Dtms.Tests
{
    /// <summary>
    /// Preferred connections and sources name the controllers and robots they apply to (104 <see cref="WovEnvironment"/>).
    /// </summary>
    public class WovEnvironmentTests
    {
        /// <summary>
        /// A requirement that lists two controllers separated by ';' accepts a target with either of them.
        /// </summary>
        [Fact]
        public void ARequirementListingSeveralControllersAcceptsOneOfThem()
        {
            var requirement = new WovEnvironment("KR C2;KR C4", null, null);

            Assert.True(requirement.IsExecutableOn(new WovEnvironment("KR C4", "KR 6", "KR6")));
        }
    }
}
