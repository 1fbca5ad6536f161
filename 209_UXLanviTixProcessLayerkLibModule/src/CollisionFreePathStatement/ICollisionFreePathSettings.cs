/*
 * Declares the options for collision free path planning. They cover which planner types run and
 * how they are filtered, the ordering key, the time limit, repeat count, safety distance and
 * validity-check resolution, display switches, and joint lists for fixed joints, snapshots and
 * weights. OrderByKey names a sort criterion, and PlannerTypeFilter names a planner group ranging
 * from All to None.
 */
using System.Collections.Generic;
using LANDALIA.klib.kplan;
using UX.LanviTix.ProcessLayer.kLibModules.Planner;

namespace UX.LanviTix.ProcessLayer.kLibModules.CollisionFreePathStatement
{
    public enum OrderByKey
    {
        Number,
        Cost,
        Length,
        Time,
    }

    public enum PlannerTypeFilter
    {
        All,
        RRT,
        Optimizing,
        NoneOptimizing,
        None,
    }

    public interface ICollisionFreePathSettings
    {
        IList<IKLibPlannerJoint> FixedJoints { get; set; }
        OrderByKey OrderBy { get; set; }
        PlannerTypeFilter PlannerTypeFilter { get; set; }
        IList<PlannerType> PlannerTypes { get; set; }
        int RepeatCounter { get; set; }
        bool ReturnPathOnApproximateSolution { get; set; }
        double SafetyDistance { get; set; }
        bool ShowCollisionGeometry { get; set; }
        bool ShowCollisionChecks { get; set; }
        bool ShowDisplay { get; set; }
        IList<IKLibPlannerJoint> SnapShots { get; set; }
        double TimeLimit { get; set; }
        double ValidityCheckingResolution { get; set; }
        IList<IKLibPlannerJoint> Weights { get; set; }
    }
}
