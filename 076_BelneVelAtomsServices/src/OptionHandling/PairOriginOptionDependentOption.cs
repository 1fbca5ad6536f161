/*
 * Holds an option description together with one option it depends on. Both are set once in the
 * constructor, and the debugger shows them side by side.
 */
using System.Diagnostics;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.OptionHandling
{
	[DebuggerDisplay("{OriginOptionDescription}, {DependentOptionDescription}")]
	public class PairOriginOptionDependentOption
	{
		public PairOriginOptionDependentOption(IOptionDescription originOption, IOptionDescription dependentOption)
		{
			OriginOptionDescription	  = originOption;
			DependentOptionDescription = dependentOption;
		}

		public IOptionDescription OriginOptionDescription { get; private set; }

		public IOptionDescription DependentOptionDescription { get; private set; }
	}
}
