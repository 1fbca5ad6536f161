/*
 * Checks that SplineActions whose Triggers parameter is set to null exposes no spline triggers and
 * reports itself as not enabled.
 */
using Landalia.TechnologyCore;
using Xunit;

namespace Technology.Tests
{
    public class SplineActionsTests
    {
        [Fact]
        public void SplineActionsWithoutTriggersAreNotEnabled()
        {
            var actions = new SplineActions();
            actions.GetParameter("Triggers").Value = null;

            Assert.Null(actions.SplineTriggers);
            Assert.False(actions.Enabled);
        }
    }
}
