/*
 * Describes one planner run's outcome: its cost, elapsed time and length, the planner type used,
 * the solution path as joint entries, and the status entries.
 */
using LANDALIA.klib.kplan;
using System.Collections.Generic;
using UX.LanviTix.ProcessLayer.kLibModules.Planner;

namespace UX.LanviTix.ProcessLayer.kLibModules.CollisionFreePathStatement
{
    public interface ICollisionFreePathResult
    {
        double Cost { get; set; }
        double ElapsedTime { get; set; }
        double Length { get; set; }

        PlannerType PlannerType { get; set; }

        IList<IKLibPlannerJoint> SolutionPath { get; set; }
        IList<PlannerStatus> Status { get; set; }
    }
}
