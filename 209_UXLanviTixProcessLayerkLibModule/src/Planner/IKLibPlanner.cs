/*
 * Contract for a disposable planner that collects via positions, either as snapshots or from given
 * joint lists. It can save the snapshots to a string and restore them from one. StartPlanning
 * takes settings and an optional callback that receives planned joint lists; results are exposed
 * as PlannedPositions.
 */
namespace UX.LanviTix.ProcessLayer.kLibModules.Planner
{
    using System;
    using System.Collections.Generic;
    using UX.LanviTix.ProcessLayer.kLibModules.CollisionFreePathStatement;
    using UX.LanviTix.ProcessLayer.kLibModules.Planner.SettingsUi;

    // ReSharper disable once InconsistentNaming
    public interface IKLibPlanner : IDisposable
    {
        void AddViaPositionSnapShot();
        void AddViaPositionJoints(IList<IKLibPlannerJoint> joints);

        string SerializePlannerPositionSnapShots();
        void DeserializePlannerPositionSnapShots(string serializedKLibPlannerJoints);

        void ClearPlannerPositionSnapShots();

        void StartPlanning(IKLibPlannerSettings settings,
            Action<IList<IKLibPlannerJoint>> plannedPositionIsShown = null);

        IList<IKLibPlannerJoint> ViaPositions { get; }
        IList<IKLibPlannerJoint> PlannedPositions { get; }
    }
}
