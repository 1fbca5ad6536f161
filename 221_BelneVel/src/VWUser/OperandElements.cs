/*
 * Declares one OperandElement subclass per operand kind. Every class here but ListView adds
 * nothing, so each differs from the base only by its type, and each instance keeps its own rule
 * table.
 */
using System.Collections.Generic;

namespace BelneVel.VWUser
{
	public class Number:OperandElement
	{
		public Number() :base()
		{
		}
	}

	public class Counter:OperandElement
	{
		public Counter() :base()
		{
		}
	}

	public class BinOutput:OperandElement
	{
		public BinOutput() :base()
		{
		}
	}

	public class BinInput:OperandElement
	{
		public BinInput() :base()
		{
		}
	}

	public class Timer:OperandElement
	{
		public Timer() :base()
		{
		}
	}

	public class AnaOutput:OperandElement
	{
		public AnaOutput() :base()
		{
		}
	}

	public class AnaInput:OperandElement
	{
		public AnaInput() :base()
		{
		}
	}

	public class IntParameter:OperandElement
	{
		public IntParameter() :base()
		{
		}
	}

	public class BooleanLiteral:OperandElement
	{
		public BooleanLiteral() :base()
		{
		}
	}

	public class Input:OperandElement
	{
		public Input() :base()
		{
		}
	}

	public class Output:OperandElement
	{
		public Output() :base()
		{
		}
	}

	public class Merker:OperandElement
	{
		public Merker() :base()
		{
		}
	}

	public class Flag:OperandElement
	{
		public Flag() :base()
		{
		}
	}

	public class TimerFlag:OperandElement
	{
		public TimerFlag() :base()
		{
		}
	}

	public class SensorFlag:OperandElement
	{
		public SensorFlag() :base()
		{
		}
	}

	public class ListView:OperandElement
	{
		/// <summary>
		/// Counts every stored rule, including a *n general rule.
		/// </summary>
		public int ItemCount
		{
			get {return ruleCollection.Count;}
		}

		/// <summary>
		/// Returns the live rule dictionary, not a copy; entries added through it bypass SetRule,
		/// so the duplicate check is skipped and HaveGeneralRule is not set.
		/// </summary>
		public Dictionary<string,string> Items
		{
			get {return ruleCollection;}
		}
		public ListView() :base()
		{
		}
	}

	public class DryRun:OperandElement
	{
		public DryRun() :base()
		{
		}
	}
}
