/*
 * Checks how SplineTriggers names a new trigger once a middle one has been removed.
 */
using System.Linq;
using Landalia.TechnologyCore;
using Xunit;

namespace Technology.Tests
{
    public class SplineTriggersTests
    {
        [Fact]
        public void AddingATriggerAfterAMiddleOneWasRemovedTakesAFreeName()
        {
            var triggers = new SplineTriggers();
            triggers.AddTrigger();
            triggers.AddTrigger();
            triggers.AddTrigger();
            triggers.RemoveParameter("Trigger2");

            // With Trigger1 and Trigger3 left, the new trigger becomes Trigger4, not the freed
            // Trigger2, and the count is back to three.
            triggers.AddTrigger();

            Assert.Equal(3, triggers.Triggers.Count());
            Assert.True(triggers.ContainsParameter("Trigger1"));
            Assert.True(triggers.ContainsParameter("Trigger3"));
            Assert.True(triggers.ContainsParameter("Trigger4"));
        }
    }
}
