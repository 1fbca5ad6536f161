using System.Collections.Generic;
using System.Linq;
using UX.LanviTix.ProcessLayer.kLibModules.CollisionFreePathStatement;
using UX.LanviTix.ProcessLayer.kLibModules.Planner;
using UX.LanviTix.ProcessLayer.kLibModules.Planner.Extensions;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 209's kLib modules: the collision free path statement keeps the planner's results as JSON properties of
    /// the statement. This part runs without the native kLib; planning, distance calculation and the scene
    /// conversion call the native library, which is not here.
    /// </summary>
    public class KLibModulesTests
    {
        [Fact]
        public void PlannerResultsAreKeptOnTheStatementAndReadBack()
        {
            var statement = new CollisionFreePathStatement();
            var path = new List<KLibPlannerJoint>
            {
                new KLibPlannerJoint { PositionIndex = 1, JointIndex = 2, JointValue = 45.5, JointComponentID = "robot" }
            };

            statement.Serialize(path, "SolutionPath1");
            statement.Serialize(1.5, "Cost1");
            statement.Serialize(3.25, "Cost1");

            KLibPlannerJoint joint = statement.Deserialize("SolutionPath1", new List<KLibPlannerJoint>()).Single();
            Assert.Equal(45.5, joint.JointValue);
            Assert.Equal("robot", joint.JointComponentID);
            Assert.Equal(3.25, statement.Deserialize("Cost1", 0d));
        }
    }
}
