/*
 * Reads or overwrites per-axis load structures. Each call derives a variable name from the axis
 * index: indices up to 6 map to A1 to A6, and higher indices map to external axes, e.g. 8 becomes
 * E2. All access uses the System requester.
 */
using System;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
	[SystemCallProvider]
	public static class LoadDataCalls
	{
		[SystemCall("GET_ADDITIONAL_LOAD_DEF", "EXTFCTP  LOAD GET_ADDITIONAL_LOAD_DEF(INT AXIS_INDEX :IN)")]
		public static object GetAdditionalDefaultLoad(IInvocationContext context, int axisIndex)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			// Default loads always use the "@" prefix: axis 2 gives "@LOAD_A2_DEF" and axis 7
			// gives "@LOAD_E1_DEF". There is no lower bound, so 0 gives "@LOAD_A0_DEF".
			string axis = (axisIndex <= 6) ? string.Format("A{0}", axisIndex) : string.Format("E{0}", axisIndex - 6);
			var addLoadName = "@LOAD_" + axis + "_DEF";

			return context.MemoryAccess.GetValue<IStructure>(addLoadName, Requesters.System);
		}

		[SystemCall("GET_ADDITIONAL_LOAD", "EXTFCTP  LOAD GET_ADDITIONAL_LOAD(INT AXIS_INDEX :IN)")]
		public static object GetAdditionalLoad(IInvocationContext context, int axisIndex)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			// Axes 1 to 3 use "$" and all others "@": 3 gives "$LOAD_A3", 4 gives "@LOAD_A4" and 9
			// gives "@LOAD_E3".
			string prefix = (axisIndex <= 3) ? "$" : "@";
			string axis = (axisIndex <= 6) ? string.Format("A{0}", axisIndex) : string.Format("E{0}", axisIndex - 6);
			var addLoadName = prefix + "LOAD_" + axis;

			return context.MemoryAccess.GetValue<IStructure>(addLoadName, Requesters.System);
		}

		[SystemCall("SET_ADDITIONAL_LOAD", "EXTFCTP  BOOL SET_ADDITIONAL_LOAD(INT AXIS_INDEX :IN,LOAD ADD_LOAD :IN)")]
		public static bool SetAdditionalLoad(IInvocationContext context, int axisIndex, object load)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			string prefix = (axisIndex <= 3) ? "$" : "@";
			string axis = (axisIndex <= 6) ? string.Format("A{0}", axisIndex) : string.Format("E{0}", axisIndex - 6);
			var addLoadName = prefix + "LOAD_" + axis;
			var setAdditionalLoad = context.MemoryAccess.Get(addLoadName).GetValue<IStructure>(Requesters.System);

			// The stored structure and the given load are passed to
			// Structure.ExchangeStructureContent instead of assigning a new value to the variable.
			// The call returns true whenever no exception is thrown.
			Structure.ExchangeStructureContent(setAdditionalLoad, (IStructure)load);
			return true;
		}
	}
}
