/*
 * Defines the access rules that memory values consult before a read or a write. Each rule signals
 * refusal by throwing an exception, and returning normally means the access is allowed.
 * AccessRules hands out shared instances for the fixed policies and builds range, motion-wait and
 * combined rules on demand. CombinedAccessRule chains rules so that the first one that throws
 * stops the access. Every rule class defined alongside the factory, apart from the combined one,
 * accepts all reads and checks only writes, using the requester kind, the variable name, the
 * assigned value or the index parameters.
 */
using System;
using System.Diagnostics;
using System.Linq;
using BelneVel.KrlInterpreter.Motion;

namespace BelneVel.KrlInterpreter.Memory.Rules
{
	public static class AccessRules
	{
		/// <summary>
		/// The range is inclusive and applies to the assigned value, not to an index. With (1, 10),
		/// writing 10 passes, writing 11 throws AssignmentValueOutOfRangeException, and a value
		/// that is not a boxed int passes unchecked.
		/// </summary>
		public static IAccessRule ReadAndWriteRange(int start, int end)
		{
			return new RangeAccessRule(start, end);
		}

		/// <summary>
		/// Only a boxed double is range-checked, so a boxed int such as 5 passes without
		/// comparison.
		/// </summary>
		public static IAccessRule ReadAndWriteRange(double start, double end)
		{
			return new DoubleRangeAccessRule(start, end);
		}

		public static IAccessRule WaitForMotion(IMotionWait motionQueueWait, bool stopOnRead, bool stopOnWrite)
		{
			return new WaitForMotionAccessRule(motionQueueWait, stopOnRead, stopOnWrite);
		}

		/// <summary>
		/// The rules run in the order given, and a later rule only sees accesses that all earlier
		/// rules accepted.
		/// </summary>
		public static IAccessRule Combined(params IAccessRule[] rule)
		{
			return new CombinedAccessRule(rule);
		}

		/// <summary>
		/// These properties return the same instance on every access, so every memory value using
		/// one of them shares it.
		/// </summary>
		public static IAccessRule ReadonlyForInterpreters { get; } = new InterpretersReadOnlyAccessRule();

		public static IAccessRule ReadAndWriteMembersOnly { get; } = new ReadAndWriteStructMembersOnlyAccessRule();

		public static IAccessRule ReadAndWrite { get; } = new ReadAndWriteAccessRule();

		public static IAccessRule ReadOnly { get; } = new ReadOnlyAccessRule();

		public static IAccessRule DigitalOutputs { get; } = new OutputsAccessRule();

		public static IAccessRule WritableFromRobotInterpreterOnly { get; } = new WritableForInterpreterTypeAccessRule(InterpreterType.Robot);

		public static IAccessRule WritableFromSystemOnly { get; } = new WritableForSystemAccessRule();

		public static IAccessRule WritableFromTriggerOrInterruptOnly { get; } = new WritableFromTriggerOrInterruptOnlyAccessRule();

		public static IAccessRule OnlyInSpline { get; } = new OnlyInSplineAccessRule();
	}

	[DebuggerDisplay("Combined")]
	public class CombinedAccessRule : IAccessRule
	{
		/// <summary>
		/// ToArray gives the rule its own array, so later changes to the caller's params array do
		/// not alter which rules run.
		/// </summary>
		private readonly IAccessRule[] rules;

		public CombinedAccessRule(params IAccessRule[] rule)
		{
			rules = rule.ToArray();
		}

		/// <summary>
		/// There is no catch, so the first rule that throws ends the loop and the exception reaches
		/// the caller.
		/// </summary>
		public void EnsureReadAccess(IRequester requester, string name, object parameters)
		{
			foreach (var rule in rules)
			{
				rule.EnsureReadAccess(requester, name, parameters);
			}
		}

		public void EnsureWriteAccess(IRequester requester, string name, object value, object parameters)
		{
			foreach (var rule in rules)
			{
				rule.EnsureWriteAccess(requester, name, value, parameters);
			}
		}
	}

	internal class DoubleRangeAccessRule : IAccessRule
	{
		private readonly double maximum;
		private readonly double minimum;

		public DoubleRangeAccessRule(double minimum, double maximum)
		{
			this.minimum = minimum;
			this.maximum = maximum;
		}

		public void EnsureWriteAccess(IRequester requester, string name, object value, object parameters)
		{
			if (CanWrite(value) == false)
			{
				throw new AssignmentValueOutOfRangeException(name, minimum, maximum);
			}
		}

		public void EnsureReadAccess(IRequester requester, string name, object parameters)
		{
		}

		/// <summary>
		/// Receives the assigned value from EnsureWriteAccess, not the index parameters.
		/// </summary>
		private bool CanWrite(object parameters)
		{
			if (parameters is double)
			{
				double index = (double)parameters;
				return index >= minimum && index <= maximum;
			}

			// Errors like assigning bools or chars will be converted in other rules
			return true;
		}
	}

	[DebuggerDisplay("Interpreters: Read, Other: Read/Write")]
	internal class InterpretersReadOnlyAccessRule : IAccessRule
	{
		public void EnsureReadAccess(IRequester requester, string name, object parameters)
		{
		}

		/// <summary>
		/// Only interpreter requesters are refused. System and other requesters may still write.
		/// </summary>
		public void EnsureWriteAccess(IRequester requester, string name, object value, object parameters)
		{
			if (requester is IInterpreterRequester)
			{
				throw new VariableReadonlyException(name);
			}
		}
	}

	internal class OnlyInSplineAccessRule : IAccessRule
	{
		public void EnsureReadAccess(IRequester requester, string name, object parameters)
		{
		}

		/// <summary>
		/// A write passes only when an interpreter requester is currently executing an assignment
		/// statement. A non-interpreter requester, or a null anywhere along the interpreter, call
		/// stack, step or statement chain, ends in VariableReadonlyException.
		/// </summary>
		public void EnsureWriteAccess(IRequester requester, string name, object value, object parameters)
		{
			var interpreterRequester = requester as IInterpreterRequester;
			if (interpreterRequester != null)
			{
				var assignment = interpreterRequester.Interpreter?.CallStack?.CurrentStep?.Statement as Krl2.Interfaces.IAssignmentHolder;
				if (assignment != null)
				{
					return;
				}
			}
		
			throw new VariableReadonlyException(name);
		}
	}

	[DebuggerDisplay("$OUT[...] access rule")]
	internal class OutputsAccessRule : IAccessRule
	{
		/// <summary>
		/// Unlike the range rules, this checks the index parameters rather than the value being
		/// written.
		/// </summary>
		public void EnsureWriteAccess(IRequester requester, string name, object value, object parameters)
		{
			if (CanWrite(parameters) == false)
			{
				throw new VariableReadonlyException(name);
			}
		}

		public void EnsureReadAccess(IRequester requester, string name, object parameters)
		{
		}

		private static bool CanWrite(object parameters)
		{
			// If we do not now what they want to set, we assume they know what they are doing.
			if (parameters == null)
			{
				return true;
			}

			// For example, $OUT[138] arrives as an index array whose first element is 138, matches
			// a case below and is refused, while index 1 falls through and is writable.
			var index = ComputeIndex(parameters);

			// because the access rule of the undocumented outputs causes an interpreter abort even in writable mode, we do not let them get written
			switch (index)
			{
				// these are the brake outputs- not writable.
				case 137:
				case 138:
				case 139:
				case 140:
				case 147:
					return false;

				// these are the "modulare IO" outputs. not writable either. Although these outputs will get set, they get overwritten by the system immediately afterwards.
				case 1010:
				case 1011:
				case 1012:
				case 1013:
				case 1015:
				case 1021:
				case 1022:
				case 1023:
					return false;
			}

			return true;
		}

		/// <summary>
		/// Accepts a nullable int array, an int array or a boxed int, and uses only the first
		/// element. A null first element throws ArgumentOutOfRangeException, and any other object
		/// type fails the final cast with InvalidCastException.
		/// </summary>
		private static int ComputeIndex(object parameters)
		{
			int?[] index;

			index = parameters as int?[];
			if (index != null)
			{
				if (index[0].HasValue == false)
				{
					throw new ArgumentOutOfRangeException("parameters");
				}
				return index[0].Value;
			}

			var intIndex = parameters as int[];
			if (intIndex != null)
			{
				return intIndex[0];
			}

			// Then it's not an array
			return (int)parameters;
		}
	}

	/// <summary>
	/// This access rule is for checking the access rights of values that are and/or can be
	/// limited to a range.
	///
	/// \remark These values are or can only be constrained by an int value.
	/// </summary>
	internal class RangeAccessRule : IAccessRule
	{
		private readonly int maximum;
		private readonly int minimum;

		/// <summary>
		/// Both bounds are inclusive, see CanWrite.
		/// </summary>
		public RangeAccessRule(int minimum, int maximum)
		{
			this.minimum = minimum;
			this.maximum = maximum;
		}

		public void EnsureWriteAccess(IRequester requester, string name, object value, object parameters)
		{
			if (CanWrite(value) == false)
			{
				throw new AssignmentValueOutOfRangeException(name, minimum, maximum);
			}
		}

		public void EnsureReadAccess(IRequester requester, string name, object parameters)
		{
		}

		private bool CanWrite(object parameters)
		{
			if (parameters is int)
			{
				int index = (int)parameters;
				return index >= minimum && index <= maximum;
			}

			// Errors like assigning bools or chars will be converted in other rules
			return true;
		}
	}

	[DebuggerDisplay("Read/Write")]
	internal class ReadAndWriteAccessRule : IAccessRule
	{
		public void EnsureWriteAccess(IRequester requester, string name, object value, object parameters)
		{
		}

		public void EnsureReadAccess(IRequester requester, string name, object parameters)
		{
		}
	}

	[DebuggerDisplay("Read/Write members")]
	internal class ReadAndWriteStructMembersOnlyAccessRule : IAccessRule
	{
		public void EnsureWriteAccess(IRequester requester, string name, object value, object parameters)
		{
			// Only member paths pass. "$X.A" is accepted, while assigning the whole variable "$X"
			// throws InvalidAssignmentException.
			if (name.Contains(".") == false)
			{
				throw new InvalidAssignmentException(name);
			}
		}

		public void EnsureReadAccess(IRequester requester, string name, object parameters)
		{
		}
	}
}
