using System.Linq;
using BelneVel.Common.Technology.Commands;
using Xunit;

namespace Technology.Tests
{
    public class ParameterBuilderTests
    {
        /// <summary>
        /// The movement data of a LIN, CIRC and spline CIRC describes each of its parameters once.
        /// </summary>
        [Fact]
        public void PathMovementDataDescribesEachParameterOnce()
        {
            foreach (var builder in new[] { ParameterBuilder.ForPathMovement(false), ParameterBuilder.ForCircMovement(), ParameterBuilder.ForScircMovement() })
            {
                var names = builder.Single(d => d.Name == "MovementDataName").Children.Select(c => c.Name).ToList();
                Assert.Equal(names.Distinct(), names);
            }
        }
    }
}
