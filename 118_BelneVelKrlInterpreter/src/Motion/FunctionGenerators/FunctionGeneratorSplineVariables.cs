/*
 * Reads the spline technology arrays $SPL_TECH and $SPL_TECH_C from a global memory scope once,
 * through the static Create factory, and keeps them as lists for later access. When either
 * variable is missing, only Exists is set and every other property stays null, so callers must
 * check Exists first. A default SPL_TECH structure is built from the type's default value with a
 * fixed set of fields overwritten, and an empty list is prepared to collect the current parameter
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution.FunctionGenerator;

namespace BelneVel.KrlInterpreter.Motion.FunctionGenerators
{
    /// <summary>
    /// None multtithread-save access to spline related KRL variables.
    /// This class is used to extend IMotionExecutor with spline support.
    /// There is no multitthread-save access to this class by different IMotionExecutor instances (sinple - only - ptp moves in parallel).
    /// This class is intended to be created and used by one specific instance of IMotion interpreter only. EXTREME CAUTION then passing around
    /// </summary>
    internal sealed class FunctionGeneratorSplineVariables
    {
        private FunctionGeneratorSplineVariables(IMemoryScope globalScope)
        {
            // Both arrays must be present; a scope that holds only one of them counts as having no
            // spline support.
            Exists = globalScope.Contains("$SPL_TECH") && globalScope.Contains("$SPL_TECH_C");
            if (!Exists)
            {
                return;
            }
            // Each element of $SPL_TECH must be an ITrackableStructure, or the cast throws while
            // ToList builds the list.
            AdvanceRunVariables = globalScope.GetValue<IArray>("$SPL_TECH", Requesters.System).Cast<ITrackableStructure>().ToList();
            MainRunArray = globalScope.GetValue<IArray>("$SPL_TECH_C", Requesters.System);
            // The array itself is kept next to its element list, so callers can reach either form
            // of the same data.
            MainRunVariables = MainRunArray.Cast<IStructure>().ToList();
            DefaultStructure = CreateDefaultSplineTechStructure(globalScope);
            // Starts empty; 6 is only the initial capacity of the list, not a limit on its size.
            CurrentParameterSets = new List<IFunctionGeneratorParameterSet>(6);
        }

        public bool Exists { get; }

        public IReadOnlyList<ITrackableStructure> AdvanceRunVariables { get; }

        public IReadOnlyList<IStructure> MainRunVariables { get; }

        public IArray MainRunArray { get; }

        public IStructure DefaultStructure { get; }

        public List<IFunctionGeneratorParameterSet> CurrentParameterSets { get; }

        public static FunctionGeneratorSplineVariables Create(IMemoryScope globalScope)
        {
            return new FunctionGeneratorSplineVariables(globalScope);
        }

        /// <summary>
        /// Overwrites selected fields of the SPL_TECH type's default value by name path, where each
        /// string array names the chain of nested members, for example FCT, then POLYNOMIAL, then
        /// ORDER.
        /// </summary>
        private static IStructure CreateDefaultSplineTechStructure(IMemoryScope globalScope)
        {
            var splineTechType = globalScope.GetType("SPL_TECH");
            var defaultInstance = (IStructure)splineTechType.GetDefaultValue();

            defaultInstance.SetValue("FADE_IN", 1);
            defaultInstance.SetValue("FADE_OUT", 1);
            defaultInstance.SetValue(new[] { "REF_SYS", "SYS" }, new EnumValue("TTS"));
            defaultInstance.SetValue(new[] { "FCTCTRL", "SCALE_IN" }, 1);
            defaultInstance.SetValue(new[] { "FCT", "POLYNOMIAL", "ORDER" }, 1);
            defaultInstance.SetValue(new[] { "FCT", "POLYNOMIAL", "CPNUM" }, 2);
            // Runs for i = 3 to 10 inclusive, clearing X3/Y3 through X10/Y10 of CPS1, 16 fields in
            // all; CPS1 fields with an index below 3 are not touched here.
            for (var i = 3; i <= 10; i++)
            {
                defaultInstance.SetValue(new[] { "FCT", "POLYNOMIAL", "CPS1", $"X{i}" }, null);
                defaultInstance.SetValue(new[] { "FCT", "POLYNOMIAL", "CPS1", $"Y{i}" }, null);
            }
            // CPS2 to CPS5 are cleared as whole members rather than field by field.
            defaultInstance.SetValue(new[] { "FCT", "POLYNOMIAL", "CPS2" }, null);
            defaultInstance.SetValue(new[] { "FCT", "POLYNOMIAL", "CPS3" }, null);
            defaultInstance.SetValue(new[] { "FCT", "POLYNOMIAL", "CPS4" }, null);
            defaultInstance.SetValue(new[] { "FCT", "POLYNOMIAL", "CPS5" }, null);
            defaultInstance.SetValue(new[] { "FCT", "FCT_DEF", "AMPLITUDE1" }, 1);
            defaultInstance.SetValue(new[] { "FCT", "FCT_DEF", "AMPLITUDE2" }, 1);
            defaultInstance.SetValue(new[] { "FCT", "FCT_DEF", "WAVELENGTH_RATIO" }, 1);
            defaultInstance.SetValue(new[] { "FCT", "BLEND_IN" }, 0.25);
            defaultInstance.SetValue(new[] { "FCT", "BLEND_OUT" }, 0.75);

            return defaultInstance;
        }
    }
}
