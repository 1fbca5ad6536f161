/*
 * Holds one joint's entry in a snapshot or planned solution, plus event arguments that carry a
 * list of such entries.
 */
using LANDALIA.klib.kplan;
using System;
using System.Collections.Generic;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.kLibModules.Planner
{
	public class KLibPlannerJoint : IKLibPlannerJoint
	{
		/// <summary>
		/// JointComponentID, JointPosition and JointId start as empty strings and MetaData as an
		/// empty list rather than null, while IsFixed starts false.
		/// </summary>
		public KLibPlannerJoint()
		{
			JointComponentID = "";
			JointId = "";
			MetaData = new List<IProperty>();
			JointPosition = "";
		}

		public int PositionIndex { get; set; }
		public int SolutionIndex { get; set; }
		public string JointComponentID { get; set; }
		public int JointIndex { get; set; }
		public JointType JointType { get; set; }
		public double JointValue { get; set; }
		public string JointId { get; set; }
		public bool IsFixed { get; set; }
		public double CostValue { get; set; }
		public (double, double) JointLimit { get; set; }
		public double ElapsedTime { get; set; }
		public double Weight { get; set; }
		public string JointPosition { get; set; }
		public PlannerBase.PLANNER_RESULT_CODE ResultCode { get; set; }
		public IList<IProperty> MetaData { get; set; }
	}
	public class PlannedPositionEventArgs : EventArgs
	{
		public IList<IKLibPlannerJoint> PlannedPosition { get; set; }
	}
}
