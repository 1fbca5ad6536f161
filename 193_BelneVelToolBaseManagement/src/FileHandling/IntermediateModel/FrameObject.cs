/*
 * Common shape of tool-like entries in the intermediate model: identity, frame, parent machine and
 * load data.
 */
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.ToolBaseManagement.FileHandling.IntermediateModel
{
	public class FrameObject
	{
		#region Public Properties

		/// <summary>
		/// Key under which CustomDatFileGenerator writes LdcData.
		/// </summary>
		public int Index { get; set; }

		public string Name { get; set; }
		public Frame Frame { get; set; }
		public Machine ParentMachine { get; set; }
		public string ObjectIdentifier { get; set; }
		public LoadData LoadData { get; set; }
		public LdcReaction LdcData { get; set; }
		public LoadDataMode LoadMode { get; set; }
		public LoadDataResult LoadResult { get; set; }
		public string LoadName { get; set; }

		#endregion
	}
}
