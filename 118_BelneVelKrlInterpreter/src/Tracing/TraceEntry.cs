using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Stacks;

// ReSharper disable once CheckNamespace
namespace BelneVel.KrlInterpreter.Tracing
{
	/// <summary>
	/// Gets information to a break point entry (step number, statement, times, motion times) 
	/// </summary>
	public class TraceEntry
	{
		/// <summary>
		/// Shared empty list that avoids allocating for entries with no motions; AddMotionTrace
		/// replaces it and never adds to it.
		/// </summary>
		private static readonly List<MotionTraceEntry> EmptyMotionList = new List<MotionTraceEntry>(0);
		private List<MotionTraceEntry> motions;
		private int functionIndent;

		#region Constructors

		public TraceEntry(long stepNumber, int stackDepth, IKrlNode statement, FunctionType functionType, int? triggerId)
		{
			StepNumber = stepNumber;
			StackDepth = stackDepth;
			Statement = statement;
			FunctionType = functionType;
			TriggerId = triggerId;
			Duration = InterpreterTimeSpan.Zero;
			motions = EmptyMotionList;
			// -1 marks that FunctionIndent has not been computed yet; it is computed on first use
			// and then cached.
			functionIndent = -1;
		}

		#endregion

		#region Public properties

		public long StepNumber
		{
			get;
		}

		public IKrlNode Statement
		{
			get;
		}

		public FunctionType FunctionType
		{
			get;
		}

		public int? TriggerId
		{
			get;
		}

		/// <summary>
		/// Describes, how deep a step is hidden inside IF, WHILE-loops or function calls.
		/// E.g. the breakpoint entry of an "IF"-statement has a less stackdepth as the belonging "Else"-statement.
		/// StackDepth of an "instruction" without any parent is 1.
		/// </summary>
		public int StackDepth
		{
			get;
		}

		/// <summary>
		/// Describes, how deep the cursor is hidden inside a void or function.
		/// E.g. an "IF"-statement in an global function called by the main function gets 1 FunctionIndent.
		/// </summary>
		public int FunctionIndent
		{
			get
			{
				if (functionIndent == -1)
				{
					functionIndent = GetFunctionIndent();
				}

				return functionIndent;
			}
		}

		public InterpreterTimeSpan Duration
		{
			get;
			private set;
		}

		public IReadOnlyList<MotionTraceEntry> Motions => motions;

		public TimeSpan? CalculatedWaitSecTime
		{
			get;
			private set;
		}

		public TimerTraceEntry Timer
		{
			get;
			private set;
		}

		#endregion

		#region Internal properties

		internal bool UsedInTraceCollection
		{
			get;
			set;
		}

		/// <summary>
		/// Every entry has a pointer to the previous entry's pointer and the next's — so tracecollection entries are in a linkedlist
		/// </summary>
		internal TraceEntry PreviousEntry
		{
			get;
			set;
		}

		internal TraceEntry NextEntry
		{
			get;
			set;
		}

		#endregion

		#region Public methods

		public TraceEntry GetParent()
		{
			// IF (true)             --> Parent: no
			//   PTP x               --> Parent: IF (true)
			//   PTP y               --> Parent: IF (true)
			// ELSE                  --> Parent: IF (true)

			// IF (true)             --> Parent: no
			//   PTP x               --> Parent: IF (true)
			//     PTP x1            --> Parent: PTP x
			//     PTP x2            --> Parent: PTP x
			//   PTP y               --> Parent: IF (true)

			var prev = PreviousEntry;
			// The parent is the nearest earlier entry that is shallower, or equally deep but with
			// a lower function indent; null for a top-level entry.
			while (prev != null)
			{
				if (prev.StackDepth < StackDepth)
				{
					return prev;
				}

				if (prev.StackDepth == StackDepth && prev.FunctionIndent < FunctionIndent)
				{
					return prev;
				}

				prev = prev.PreviousEntry;
			}

			return null;
		}

		public IEnumerable<TraceEntry> GetDescendants()
		{
			var curr = NextEntry;
			// Descendants form a contiguous run that ends at the first later entry that is not
			// deeper.
			while (curr != null && IsDescendant(curr))
			{
				yield return curr;
				curr = curr.NextEntry;
			}
		}

		public TraceEntry GetPrevious()
		{
			return PreviousEntry;
		}

		public TraceEntry GetNext()
		{
			return NextEntry;
		}

		public IEnumerable<TraceEntry> GetAllPrevious()
		{
			var curr = GetPrevious();
			while (curr != null)
			{
				yield return curr;
				curr = curr.GetPrevious();
			}
		}

		public IEnumerable<TraceEntry> GetAllNext()
		{
			var curr = GetNext();
			while (curr != null)
			{
				yield return curr;
				curr = curr.GetNext();
			}
		}

		public TimeSummary GetTotalTime()
		{
			var motionTime = TimeSpan.FromTicks(
				Motions
					.Where(m => m.Duration != null)
					.Sum(m => m.Duration.GetValueOrDefault(TimeSpan.Zero).Ticks));
			var totalTime = new TimeSummary(Duration, motionTime);
			// The total adds this step's own interpretation and motion time to those of every
			// nested step, e.g. a 2 ms IF with two 5 ms motions in its children gives 2 ms plus 10
			// ms.
			foreach (var childEntry in GetDescendants())
			{
				var childsMotionTime = TimeSpan.FromTicks(childEntry.Motions
					.Where(m => m.Duration != null)
					.Sum(m => m.Duration.GetValueOrDefault(TimeSpan.Zero).Ticks));
				totalTime = new TimeSummary(totalTime.Interpretation + childEntry.Duration,
					totalTime.MotionTime + childsMotionTime);
			}

			return totalTime;
		}

		public override string ToString()
		{
			// Interrupt and trigger steps show their TriggerId next to the depth; other steps show
			// a down arrow.
			if (FunctionType == FunctionType.Interrupt || FunctionType == FunctionType.Trigger)
				return string.Format("{0}. [{1}↯{2}] \"{3}\" [{4}] ▪ {5} ▪ {6}", StepNumber, StackDepth, TriggerId, GetStatementDebugString(), GetLocationDebugString(),
				Duration, GetMotionDebugString());
			return string.Format("{0}. [{1}↓] \"{2}\" [{3}] ▪ {4} ▪ {5}", StepNumber, StackDepth, GetStatementDebugString(), GetLocationDebugString(),
				Duration, GetMotionDebugString());
		}

		#endregion

		#region Internal methods

		internal void Clear()
		{
			Duration = InterpreterTimeSpan.Zero;
			PreviousEntry = null;
			NextEntry = null;
			// Reset to the shared empty list so the evicted entry no longer holds on to its motion
			// objects.
			motions = EmptyMotionList;
			// Allows the cleared entry to be added to a collection again.
			UsedInTraceCollection = false;
			CalculatedWaitSecTime = null;
		}

		internal void Set(InterpreterTimeSpan timeSpan)
		{
			Duration = timeSpan;
		}

		/// <summary>
		/// After EVERY motion, a breakpoint entry is set and getting updated, so it's important to use "Lists" (too much GarbageCollecting)
		/// </summary>
		internal void AddMotionTrace(MotionTraceEntry motionTrace)
		{
			// Includes the shared empty list, which must be replaced by an own list before adding
			// to it.
			if (motions.Count == 0)
			{
				motions = new List<MotionTraceEntry>(1) {motionTrace};
				return;
			}

			motions.Add(motionTrace);
		}

		internal void RemoveMotionTrace(MotionTraceEntry motionTrace)
		{
			// Removing from the shared empty list finds nothing and leaves it unchanged.
			motions.Remove(motionTrace);
		}

		internal void SetCalculatedWaitSecTime(TimeSpan timeSpan)
		{
			CalculatedWaitSecTime = timeSpan;
		}

		internal void SetTimer(TimerTraceEntry timerTraceEntry)
		{
			Timer = timerTraceEntry;
		}

		#endregion

		#region Private Debug-Traceline-Methods

		internal string GetLocationDebugString()
		{
			return string.Format("{0} {1}-{2}", System.IO.Path.GetFileName(Statement.GetPath()), Statement.Line,
				Statement.ParsedToLine);
		}

		internal string GetMotionDebugString()
		{
			// The null check is defensive; motions is never null, but it may be the empty list.
			if (motions == null || motions.Count == 0)
			{
				return "No motion times";
			}

			var sb = new StringBuilder();
			var count = 0;
			foreach (var motion in motions)
			{
				if (count != 0)
				{
					sb.Append(", ");
				}

				sb.Append(GetMotionDebugString(motion));
				count++;
			}

			return sb.ToString();
		}

		internal string GetMotionDebugString(MotionTraceEntry motionTrace)
		{
			var sb = new StringBuilder();

			// The motion's statement is named only when it belongs to another statement than this
			// step.
			if (Equals(Statement, motionTrace.Statement))
			{
				sb.Append("Motion ");
			}
			else
			{
				sb.Append(string.Format("Motion \"{0}\" ", motionTrace.Statement));
			}

			switch (motionTrace.State)
			{
				case MotionState.NotExecuted:
					sb.Append("-> not executed");
					break;
				case MotionState.Active:
					sb.Append("-> active");
					break;
				case MotionState.ActiveRobotStopped:
					sb.Append("-> active (not moving)");
					break;
				case MotionState.Executed:
					// A missing duration prints as 0.000 ms.
					sb.Append("-> " + motionTrace.Duration.GetValueOrDefault().TotalMilliseconds.ToString("0.000", CultureInfo.InvariantCulture) + " ms");
					break;
				default:
					// Any MotionState that has no case here throws.
					throw new ArgumentOutOfRangeException();
			}

			if (motionTrace.Triggers != null && motionTrace.Triggers.Count > 0)
			{
				sb.Append(motionTrace.Triggers.Count == 1
					? " (1 trigger)"
					: string.Format(" ({0} triggers)", motionTrace.Triggers.Count));
			}

			return sb.ToString();
		}

		internal string GetStatementDebugString()
		{
			return GetStatementDebugString(Statement);
		}

		private static string GetStatementDebugString(IKrlNode statement)
		{
			// Single-line statements are printed whole; a multi-line one shows only its first line
			// followed by a pilcrow.
			if (statement.Line == statement.ParsedToLine)
			{
				return statement.ToKrl();
			}

			// indicate a multiline statement
			return statement.ToKrl().Replace(Environment.NewLine, "\n").Split('\n').First() + " ¶";
		}

		private static IKrlNode GetParentConsideringFolds(IKrlNode node)
		{
			// Dieser Hack soll die Verschachtelung ermitteln, auch wenn der Trace sich noch im "End-Fold" befindet.
			if (node is IKrlEndFold endFold)
			{
				// At an end fold, nesting is taken from the fold it closes, so its depth matches
				// that fold's content.
				return endFold.Fold;
			}

			var statementsParent = node.Parent;
			var nodesParentFold = node.ParentFold;
			if (nodesParentFold == null)
			{
				return statementsParent;
			}

			// Defold-Hack: Wenn der Parent-Fold != nodes Parent-Fold -> Parent-Fold nehmen.
			var parentsParentFold = statementsParent.ParentFold;
			// When the node sits in a different fold than its parent statement, the fold counts as
			// the parent.
			return !ReferenceEquals(nodesParentFold, parentsParentFold) ? nodesParentFold : statementsParent;
		}

		private int GetFunctionIndent()
		{
			// IF1
			//   PTP x        <-- !
			//   IF2
			//     MyFunc()   <-- !
			// 
			// Function MyFunc()
			//   PTP x        <-- !!
			//   IF3
			// 
			// Statement  IF1->IF2->MyFunc() = 2 (IF statements are not counted)
			// Statement  IF3->MyFunc() = 1 (IF statements are not counted)

			var funcIndent = 0;

			var parentStatement = GetParentConsideringFolds(Statement);
			// The walk stops at the enclosing function, so only nesting inside the current
			// function is counted.
			while (parentStatement != null && !(parentStatement is IKrlFunction))
			{
				// IF branches are skipped because their depth already shows in StackDepth.
				if (!(parentStatement is IfThen) && !(parentStatement is IfElse))
				{
					funcIndent++;
				}

				parentStatement = GetParentConsideringFolds(parentStatement);
			}

			return funcIndent;
		}

		#endregion

		private bool IsDescendant(TraceEntry entry)
		{
			// Deeper entries are descendants, and so are entries at the same depth with a higher
			// function indent.
			return entry.StackDepth > StackDepth ||
				   entry.StackDepth == StackDepth && entry.FunctionIndent > FunctionIndent;
		}
	}
}
