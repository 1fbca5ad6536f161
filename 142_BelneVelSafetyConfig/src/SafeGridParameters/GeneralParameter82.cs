/*
 * Base limits for firmware 8.2.0: 20 drives, 8 activated workspace axes and 12 workspace axes.
 * WorkspaceActivatedAxisCountMax is not virtual, so later sets cannot override it.
 */
using System;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
	public class GeneralParameter82 : IGeneralParameter
	{
		#region IGeneralParameter Members

		public virtual int SupportedDrivesCount
		{
			get { return 20; }
		}

		public uint WorkspaceActivatedAxisCountMax
		{
			get { return 8; }
		}

		public virtual uint? WorkspaceAxisCountMax
		{
			get { return 12; }
		}

		public virtual Version FirmwareVersionMin
		{
			get { return new Version(8, 2, 0); }
		}

		#endregion IGeneralParameter Members
	}
}
