/*
 * Flag set; Default equals 7, combining Access, Assign and
 * InstantiatedWithFixedConstructorSignature but not the 8 bit.
 */
using System;

namespace Landalia.TechnologyCore.Properties
{
	[Flags]
	public enum ImplicitUseKindFlags
	{
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
		Access = 1,
		Assign = 2,
		InstantiatedWithFixedConstructorSignature = 4,
		InstantiatedNoFixedConstructorSignature = 8
	}
}
