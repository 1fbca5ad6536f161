using System.Collections.Generic;
using System.Linq;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution.FunctionGenerator;

namespace BelneVel.KrlInterpreter.Motion.FunctionGenerators
{
	/// <summary>
	/// Contains the memory variables of the function generator for the classical class.
	/// </summary>
	internal class FunctionGeneratorClassicalVariables
	{
		private FunctionGeneratorClassicalVariables(IMemoryScope globalScope)
		{
			// Both arrays must be present. If either is missing, every other property stays null
			// or empty and callers must check Exists first.
			Exists = globalScope.Contains("$TECH") && globalScope.Contains("$TECH_C");

			if (!Exists)
			{
				return;
			}

			// Advance-run entries must be trackable structures. The cast throws if an element is
			// of another type.
			AdvanceRunVariables =
				globalScope.GetValue<IArray>("$TECH", Requesters.System).Cast<ITrackableStructure>().ToList();
			MainRunArray = globalScope.GetValue<IArray>("$TECH_C", Requesters.System);
			MainRunVariables = MainRunArray.Cast<IStructure>().ToList();
			// The $TECHSYS variables are read only after the check for $TECH and $TECH_C, so their
			// presence is assumed without a check of their own.
			TechSysAdvanceRunVariable = new TrackedWrappedEnumValue(globalScope.Get("$TECHSYS"));
			TechSysMainRunVariable = new WrappedEnumValue(globalScope.Get("$TECHSYS_C"));
			TechAngleAdvanceRunVariable = (ITrackableStructure)globalScope.GetValue<IStructure>("$TECHANGLE", Requesters.System);
			TechAngleMainRunVariable = globalScope.GetValue<IStructure>("$TECHANGLE_C", Requesters.System);
			DefaultStructure = CreateDefaultClassicalTechStructure(globalScope);
			TechAngleDefaultStructure = CreateDefaultClassicalTechAngleStructure(globalScope);
			// The initial capacity is 8. The list can still grow past that.
			CurrentParameterSets = new List<IFunctionGeneratorParameterSet>(8);
		}

		/// <summary>
		/// Gets value that indicated whether global variables for Function generator for classical class exists.
		/// </summary>
		public bool Exists { get; }

		/// <summary>
		/// Gets the advance run variables.
		/// </summary>
		public IReadOnlyList<ITrackableStructure> AdvanceRunVariables { get; }

		/// <summary>
		/// Gets the main run variables.
		/// </summary>
		public IReadOnlyList<IStructure> MainRunVariables { get; }

		/// <summary>
		/// Gets the main run variable array..
		/// </summary>
		public IArray MainRunArray { get; }

		/// <summary>
		/// Gets the advance run variable of ENUM type $TECHSYS.
		/// </summary>
		public TrackedWrappedEnumValue TechSysAdvanceRunVariable { get; }

		/// <summary>
		/// Gets the main run variable of ENUM type $TECHSYS_C.
		/// </summary>
		public WrappedEnumValue TechSysMainRunVariable { get; }

		/// <summary>
		/// Gets the advance run variable of the structure $TECHANGLE.
		/// </summary>
		public ITrackableStructure TechAngleAdvanceRunVariable { get; }

		/// <summary>
		/// Gets the main run variable of the structure $TECHANGLE_C.
		/// </summary>
		public IStructure TechAngleMainRunVariable { get; }

		/// <summary>
		/// Gets the current parameter sets.
		/// </summary>
		public List<IFunctionGeneratorParameterSet> CurrentParameterSets { get; }

		/// <summary>
		/// Gets the default structure of classical class.
		/// </summary>
		public IStructure DefaultStructure { get; }

		/// <summary>
		/// Gets the default structure of classical class angle variables.
		/// </summary>
		public IStructure TechAngleDefaultStructure { get; }

		/// <summary>
		/// Create a new <see cref="FunctionGeneratorClassicalVariables"/>.
		/// </summary>
		/// <param name="globalScope">Global scope.</param>
		/// <returns>The new <see cref="FunctionGeneratorClassicalVariables"/>.</returns>
		public static FunctionGeneratorClassicalVariables Create(IMemoryScope globalScope)
		{
			return new FunctionGeneratorClassicalVariables(globalScope);
		}

		private static IStructure CreateDefaultClassicalTechStructure(IMemoryScope globalScope)
		{
			// The structure starts from the TECH type's default value, and the fields set below
			// are then changed on it.
			IStructure techClassicalStructureDefault = (IStructure)globalScope.GetType("TECH").GetDefaultValue();

			// Only the first control-point set keeps values. Order 1 uses 2 points, X2 is set to
			// 1, points 3 to 10 are cleared, and sets 2 to 5 and the boundary conditions are
			// cleared as well.
			techClassicalStructureDefault.SetValue("CLASS", null);
			techClassicalStructureDefault.SetValue(new[] {"FCT", "ORDER"}, 1);
			techClassicalStructureDefault.SetValue(new[] {"FCT", "CPNUM"}, 2);
			techClassicalStructureDefault.SetValue(new[] {"FCT", "CPS1", "X2"}, 1);
			for (int i = 3; i <= 10; i++)
			{
				techClassicalStructureDefault.SetValue(new[] {"FCT", "CPS1", $"X{i}"}, null);
				techClassicalStructureDefault.SetValue(new[] {"FCT", "CPS1", $"Y{i}"}, null);
			}

			techClassicalStructureDefault.SetValue(new[] {"FCT", "CPS2"}, null);
			techClassicalStructureDefault.SetValue(new[] {"FCT", "CPS3"}, null);
			techClassicalStructureDefault.SetValue(new[] {"FCT", "CPS4"}, null);
			techClassicalStructureDefault.SetValue(new[] {"FCT", "CPS5"}, null);
			techClassicalStructureDefault.SetValue(new[] {"FCT", "BOUND_COND"}, null);

			return techClassicalStructureDefault;
		}

		private static IStructure CreateDefaultClassicalTechAngleStructure(IMemoryScope globalScope)
		{
			IStructure techClassicalAngleStructureDefault = (IStructure)globalScope.GetType("TECHANGLE").GetDefaultValue();

			// All three angles default to 0.0, so the default has no rotation.
			techClassicalAngleStructureDefault.SetValue("A", 0.0);
			techClassicalAngleStructureDefault.SetValue("B", 0.0);
			techClassicalAngleStructureDefault.SetValue("C", 0.0);

			return techClassicalAngleStructureDefault;
		}
	}
}
