/*
 * Flag set; Default equals Itself (1), WithMembers equals 3.
 */
using System;

namespace Landalia.TechnologyCore.Properties
{
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		Default = Itself,
		Itself = 1,
		Members = 2,
		WithMembers = Itself | Members,
		WithInheritors = 4
	}
}
