/*
 * Limits for firmware 8.4. Everything is inherited from the 8.3 set, only the minimum version is
 * raised to 8.4.0, and the workspace axis maximum is restated as 24.
 */
using System;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
    public class GeneralParameter : GeneralParameter83
    {
	    #region IGeneralParameter Members

	    public override Version FirmwareVersionMin
	    {
		    get { return new Version(8, 4, 0); }
	    }

	    public override uint? WorkspaceAxisCountMax
	    {
		    get { return 24; }
	    }

	    #endregion IGeneralParameter Members
    }
}
