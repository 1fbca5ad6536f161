/*
 * Implements KRL system calls, each registered under the name in its SystemCall attribute. They
 * cover cyclic flag definitions, signal and declaration lookups, variable initialization state and
 * a timeout for WAIT FOR statements. Most calls read interpreter state through the invocation
 * context's memory access or call stack and return KRL values: character arrays, enum values or
 * SIGINF structures. TIMER_LIMIT is the only call that keeps state. It stores one timer entry per
 * interpreter step. The entry is created on the first evaluation of a wait step and removed when
 * the timeout elapses or the step's IsExecutedChanged event fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Cyclic;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
	[SystemCallProvider]
	public class GeneralHelperCalls
	{
		/// <summary>
		/// Keyed by interpreter step, so repeated evaluations of the same WAIT FOR condition share
		/// one start time. Entries and event subscriptions are added together in TimerLimit and
		/// removed together in RemoveTimerLimit.
		/// </summary>
		private readonly Dictionary<IInterpreterStep, TimerLimitData> timerLimits = new Dictionary<IInterpreterStep, TimerLimitData>();

		[SystemCall("GETCYCDEF")]
		public object GetCycDef(IInvocationContext context, int index)
		{
			var cycFlag = context.MemoryAccess.GetValue<IArray>("$CYCFLAG", Requesters.System);
			// The index is 1-based and bounded by the length of $CYCFLAG. With a 64-element array,
			// 0 and 65 throw and 1 to 64 are accepted.
			if (index <= 0 || cycFlag.Length < index)
			{
				throw new InterpreterException(InterpreterError.InvalidParameterValue("INDEX", index.ToString()));
			}

			ICyclicFlag flag;
			// A valid index with no registered flag yields a one-character blank array instead of
			// an error.
			if (context.CyclicTaskManager.CyclicFlags.TryGetValue(index, out flag))
			{
				// The flag's expression is rendered back to KRL text and returned in a char array
				// sized exactly to that text.
				var value = flag.Expression.ToKrl();
				return KrlArray.FromString(value.Length, value);
			}

			return KrlArray.FromString(1, " ");
		}

		[SystemCall("GET_SIG_INF")]
		public object GetSignalInfo(IInvocationContext context, IArray charArray)
		{
			if (charArray == null)
			{
				throw new MissingParameterException("SIGNAME");
			}

			var signalName = charArray.GetValue<string>();
			return CreateSignalInfo(context, signalName);
		}

		[SystemCall("IS_KEY_PRESSED")]
		public bool IsKeyPressed(int index)
		{
			return false;
		}

		[SystemCall("GET_DECL_PLACE")]
		public object GetDeclPlace(IInvocationContext context, IArray charArray)
		{
			if (charArray == null)
			{
				throw new MissingParameterException("VARNAME");
			}

			// Only the base name before the first '[' or '.' is looked up, so "POS.X" and "POS[2]"
			// both resolve the declaration of "POS".
			var name = ParseVariableName(charArray);
			var step = context.Interpreter.CallStack.CurrentStep;
			// Without a current statement there is no scope to search, so the result is the same
			// blank one-character array as for an unknown name.
			if (step.Statement == null)
			{
				return KrlArray.FromString(1, " ");
			}

			var variableDeclaration = step.Statement.FindVariableDeclaration(name);
			if (variableDeclaration != null)
			{
				var path = ComputePath(variableDeclaration);
				return KrlArray.FromString(path.Length, path);
			}

			return KrlArray.FromString(1, " ");
		}

		/// <summary>
		/// Parse charArray for a variable name
		/// </summary>
		private static string ParseVariableName(IArray charArray)
		{
			// Everything behind the first '.' or '[' is handled as index and will be ignored
			return charArray.GetStringValue().Split('[', '.').FirstOrDefault();
		}

		/// <summary>
		/// Computes a derived path of a variable
		/// </summary>
		/// <returns>Returns a derived path of a variable</returns>
		private string ComputePath(IVariableDeclaration variableDeclaration)
		{
			// Only custom modules are rewritten: "_R1" is stripped and the extension forced to
			// .SRC, so "PROGRAM_R1.DAT" becomes "PROGRAM.SRC". Other module types keep the
			// upper-cased file name.
			string AdjustFileName(string name)
			{
				return variableDeclaration.Module.ModuleType == ModuleType.Custom
					? System.IO.Path.ChangeExtension(name.Replace("_R1", string.Empty), ".SRC")
					: name;
			}

			var path = variableDeclaration.GetPath();
			var fileName = System.IO.Path.GetFileName(path).ToUpperInvariant();
			fileName = AdjustFileName(fileName);

			// The R1 test is a case-insensitive substring match on the whole path, so "r1" in any
			// directory or file name selects the "/R1/" prefix, e.g. "/R1/PROGRAM.SRC".
			return path.IndexOf("R1", StringComparison.OrdinalIgnoreCase) >= 0 ? "/R1/" + fileName : "/" + fileName;
		}

		[SystemCall("M_COMMENT")]
		public void MComment(IInvocationContext context, IArray charArray)
		{
		}

		[SystemCall("TIMER_LIMIT")]
		public bool TimerLimit(IInvocationContext context, double seconds)
		{
			// Only valid while the current statement is a WAIT FOR. The first call only starts the
			// measurement and returns false, even for zero or negative seconds. The seconds value
			// passed on later calls is ignored in favour of the one captured at the start.
			var currentStep = context.Interpreter.CallStack.CurrentStep;
			if (!(currentStep.Statement is IKrlWaitFor))
			{
				throw new InvalidInvocationException(InterpreterError.InvalidUsageOfTimerLimit);
			}

			TimerLimitData limitData;
			if (timerLimits.TryGetValue(currentStep, out limitData))
			{
				if (limitData.IsTimeoutElapsed())
				{
					// Dropping the entry on timeout means a later evaluation of the same step
					// starts a new measurement.
					RemoveTimerLimit(currentStep);
					return true;
				}
			}
			else
			{
				var newLimitData = new TimerLimitData(context.Interpreter, seconds);

				// Any change of the step's executed state drops the entry through
				// OnIsExecutedChanged, so the next evaluation begins with a fresh start time.
				currentStep.IsExecutedChanged += OnIsExecutedChanged;
				timerLimits[currentStep] = newLimitData;
			}

			return false;
		}

		private void OnIsExecutedChanged(object sender, EventArgs e)
		{
			var step = sender as IInterpreterStep;
			if (step != null)
			{
				RemoveTimerLimit(step);
			}
		}

		private void RemoveTimerLimit(IInterpreterStep step)
		{
			// Unsubscribing alongside the removal keeps the handler from firing for steps that no
			// longer have an entry.
			step.IsExecutedChanged -= OnIsExecutedChanged;
			timerLimits.Remove(step);
		}

		private class TimerLimitData
		{
			private readonly IKrlInterpreter interpreter;
			private readonly double measuringStartTime;
			private readonly double timeout;

			public TimerLimitData(IKrlInterpreter interpreter, double timeout)
			{
				if (interpreter == null)
				{
					throw new ArgumentNullException("interpreter");
				}

				this.interpreter = interpreter;
				this.timeout = timeout;

				// Time is measured on the interpreter's running time in seconds, not wall-clock
				// time.
				measuringStartTime = this.interpreter.RunningTime.Total.TotalSeconds;
			}

			public bool IsTimeoutElapsed()
			{
				// The comparison is strict. With a timeout of 2.0 started at 10.0, the check is
				// false at 12.0 and true at 12.01.
				return timeout < interpreter.RunningTime.Total.TotalSeconds - measuringStartTime;
			}
		}

		[SystemCall("VARSTATE")]
		public object VarState(IInvocationContext context, IArray charArray)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			if (charArray == null)
			{
				throw new InvalidInvocationException(InterpreterError.DefaultParameterInvalid("VAR_STR[80]"));
			}

			var varName = charArray.GetValue<string>();
			// Only one component level is inspected: "A.B.C" checks component B of A, and "ARR[1]"
			// is looked up as written, with no bracket stripping.
			var names = varName.Split('.');

			IMemoryValue memoryValue;
			// State is read with the caller's requester. Any memory state other than the three
			// handled here throws.
			if (names.Length == 1 && context.MemoryAccess.TryGet(varName, out memoryValue))
			{
				switch (memoryValue.GetState(context.Requester))
				{
					case MemoryValueState.Uninitialized:
						return new EnumValue("DECLARED");
					case MemoryValueState.Initialized:
						return GetStateFromValue(memoryValue);
					case MemoryValueState.Disposed:
						return new EnumValue("UNKNOWN");
					default:
						throw new ArgumentOutOfRangeException("context");
				}
			}
			if (names.Length > 1 && context.MemoryAccess.TryGet(names[0], out memoryValue))
			{
				return GetComponentVarState(context, memoryValue, names);
			}

			return new EnumValue("UNKNOWN");
		}

		private static EnumValue GetStateFromValue(IMemoryValue memoryValue)
		{
			var structure = memoryValue.GetValue(Requesters.System) as IStructure;

			// An initialized value that still holds a prototype structure counts as DECLARED, not
			// INITIALIZED.
			return structure != null && structure.IsPrototype ? new EnumValue("DECLARED") : new EnumValue("INITIALIZED");
		}

		/// <summary>
		/// Builds a SIGINF. TYP is IN, OUT or INV. For a ranged signal from index 3 to 10, IDX is
		/// 3, LEN is 10 - 3 + 1 = 8 and DTYP is SYSI or USRI. For a single index, LEN is 1 and DTYP
		/// is SYSB or USRB. Without a start index, only TYP is set.
		/// </summary>
		private static IStructure CreateSignalInfo(IInvocationContext context, string signalName)
		{
			var declaration = GetSignalDeclaration(context, signalName);
			if (declaration == null)
			{
				return UnknownSignalInfo(context);
			}

			var signalType = declaration.GetSignalType();
			var signalTypeName = "INV";
			if (signalType == Krl2.Contracts.SignalType.DigitalInput)
			{
				signalTypeName = "IN";
			}

			if (signalType == Krl2.Contracts.SignalType.DigitalOutput)
			{
				signalTypeName = "OUT";
			}

			var structure = (IStructure)context.MemoryAccess.GetType("SIGINF").GetProtoType();
			structure["TYP"] = new EnumValue(signalTypeName);

			var startIndex = declaration.GetStartIndex();
			if (startIndex.HasValue)
			{
				structure["IDX"] = startIndex.Value;
				var stopIndex = declaration.GetStopIndex();

				if (stopIndex.HasValue)
				{
					structure["LEN"] = stopIndex.Value - startIndex.Value + 1;
					structure["DTYP"] = declaration.Module.IsSystemModule() ? new EnumValue("SYSI") : new EnumValue("USRI");
				}
				else
				{
					structure["LEN"] = 1;
					structure["DTYP"] = declaration.Module.IsSystemModule() ? new EnumValue("SYSB") : new EnumValue("USRB");
				}
			}

			return structure;
		}

		private static object GetComponentVarState(IInvocationContext context, IMemoryValue memoryValue, string[] names)
		{
			var structure = memoryValue.GetValue(context.Requester) as IStructure;
			if (structure != null && structure.ContainsComponent(names[1]))
			{
				return structure.IsComponentInitialized(names[1]) ? new EnumValue("INITIALIZED") : new EnumValue("DECLARED");
			}

			return new EnumValue("UNKNOWN");
		}

		private static IKrlSignalDeclaration GetSignalDeclaration(IInvocationContext context, string signalName)
		{
			IMemoryValue memoryValue;
			// Signals are searched only in the current function's memory scope. A name that is
			// absent there, or not bound to a signal declaration, is reported as unknown.
			if (context.Interpreter.CallStack.CurrentFunction.MemoryScope.TryGet(signalName, out memoryValue))
			{
				var signalValue = memoryValue as ISignalMemoryValue;
				if (signalValue != null)
				{
					var declaration = signalValue.Declaration as IKrlSignalDeclaration;
					if (declaration != null)
					{
						return declaration;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Unknown signals report TYP INV, IDX 0, LEN 0 and DTYP UNKNOWN.
		/// </summary>
		private static IStructure UnknownSignalInfo(IInvocationContext context)
		{
			var structure = (IStructure)context.MemoryAccess.GetType("SIGINF").GetProtoType();
			structure["TYP"] = new EnumValue("INV");
			structure["IDX"] = 0;
			structure["LEN"] = 0;
			structure["DTYP"] = new EnumValue("UNKNOWN");

			return structure;
		}
	}
}
