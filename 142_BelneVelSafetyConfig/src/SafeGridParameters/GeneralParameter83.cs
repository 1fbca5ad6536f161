/*
 * Limits for firmware 8.3.0. Supported drives rise from 20 to 24 and workspace axes from 12 to 24.
 * The activated-axis maximum of 8 is inherited.
 */
using System;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
	public class GeneralParameter83 : GeneralParameter82
	{
		#region IGeneralParameter Members

		public override Version FirmwareVersionMin
		{
			get { return new Version(8, 3, 0); }
		}

		public override int SupportedDrivesCount
		{
			get { return 24; }
		}

		public override uint? WorkspaceAxisCountMax
		{
			get { return 24; }
		}

		#endregion IGeneralParameter Members
	}
}
