/*
 * Describes one joint entry of a planned or via position: its component and joint identity, type,
 * value, limits and weight, and whether it is fixed. It also records the position and solution it
 * belongs to, plus the cost, time and planner result code stored with it.
 */
namespace UX.LanviTix.ProcessLayer.kLibModules.Planner
{
    using System.Collections.Generic;
    using LANDALIA.klib.kplan;
    using TelveVo.Create3D;

    public interface IKLibPlannerJoint
    {
        double CostValue { get; set; }
        double ElapsedTime { get; set; }
        bool IsFixed { get; set; }
        string JointComponentID { get; set; }
        int JointIndex { get; set; }
        string JointPosition { get; set; }
        JointType JointType { get; set; }
        double JointValue { get; set; }
        IList<IProperty> MetaData { get; set; }
        int PositionIndex { get; set; }

        string JointId { get; set; }
        double Weight { get; set; }
        (double min, double max) JointLimit { get; set; }
        PlannerBase.PLANNER_RESULT_CODE ResultCode { get; set; }
        int SolutionIndex { get; set; }
    }
}
