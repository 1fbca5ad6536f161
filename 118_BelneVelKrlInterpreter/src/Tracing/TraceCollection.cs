/*
 * Keeps trace entries in a doubly linked list threaded through each entry's PreviousEntry and
 * NextEntry, capped at a maximum count; once full, each Add drops the oldest entry and appends the
 * new one. Add, Clear, Count, First and Last all lock on one shared object, while the enumerators
 * and the lookups built on them start from First or Last and then follow the links without holding
 * the lock. Save walks the entries oldest first and writes one indented text line per entry,
 * carrying the previous entry's stack depth so that a step into a deeper level is marked with an
 * arrow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;

// ReSharper disable once CheckNamespace
namespace BelneVel.KrlInterpreter.Tracing
{
	/// <summary>
	/// Generic trace collection of every breakpoint, that's added to the collection
	/// </summary>
	public class TraceCollection
	{
		private readonly int maxCapacity;
		private readonly object readerWriterLock;

		private TraceEntry first;
		private TraceEntry last;
		private int count;

		#region Constructors

		public TraceCollection() : this(25000)
		{
		}

		public TraceCollection(int maxCapacity)
		{
			this.maxCapacity = maxCapacity;
			readerWriterLock = new object();
		}

		#endregion

		#region Properties

		public int Count
		{
			get
			{
				lock (readerWriterLock)
				{
					return count;
				}
			}
		}

		public TraceEntry First
		{
			get
			{
				lock (readerWriterLock)
				{
					return first;
				}
			}
		}

		public TraceEntry Last
		{
			get
			{
				lock (readerWriterLock)
				{
					return last;
				}
			}
		}

		public IEnumerable<TraceEntry> Entries
		{
			get
			{
				var entry = First;
				while (entry != null)
				{
					yield return entry;
					entry = entry.NextEntry;
				}
			}
		}

		public IEnumerable<TraceEntry> ReverseEntries
		{
			get
			{
				var entry = Last;
				while (entry != null)
				{
					yield return entry;
					entry = entry.PreviousEntry;
				}
			}
		}

		#endregion

		public void Add(TraceEntry entry)
		{
			if (entry == null)
			{
				throw new ArgumentNullException("entry");
			}

			if (entry.UsedInTraceCollection)
			{
				throw new InvalidOperationException("Entry was already added to another trace collection.");
			}

			// Marking the entry stops it from being linked into a second list, which would
			// overwrite its PreviousEntry and NextEntry; TraceEntry.Clear resets the flag.
			entry.UsedInTraceCollection = true;

			lock (readerWriterLock)
			{
				InternalAdd(entry);
			}
		}

		public void Clear()
		{
			lock (readerWriterLock)
			{
				count = 0;
				first?.Clear();
				last?.Clear();
				first = null;
				last = null;
			}
		}

		public bool Contains(TraceEntry item)
		{
			return ReverseEntries.Any(entry => EqualityComparer<TraceEntry>.Default.Equals(entry, item));
		}

		public void Save(string filePath)
		{
			using (var filestream = File.Create(filePath))
			{
				Save(filestream);
			}
		}

		public void Save(Stream stream)
		{
			using (var writer = new StreamWriter(stream, Encoding.UTF8))
			{
				// Starts at 1, the stack depth of a top-level statement, so the first entry gets
				// an arrow only if it is deeper than that.
				var lastStackDepth = 1;
				foreach (var entry in Entries)
				{
					WriteEntry(writer, entry, ref lastStackDepth);
				}
			}
		}

		public IEnumerable<TraceEntry> GetEntriesFor(IKrlNode krlNode)
		{
			return ReverseEntries.Where(entry => Equals(entry.Statement, krlNode));
		}

		public TraceEntry GetLastEntryFor(IKrlNode krlNode)
		{
			return ReverseEntries.FirstOrDefault(entry => Equals(entry.Statement, krlNode));
		}

		public TraceEntry GetFirstEntryFor(IKrlNode krlNode)
		{
			return Entries.FirstOrDefault(entry => Equals(entry.Statement, krlNode));
		}

		private static void WriteEntry(StreamWriter writer, TraceEntry trace, ref int lastStackDepth)
		{
			writer.Write(GetIndent(GetParentsFunctionIndent(trace)));
			writer.Write(GetStackDepthIndent(lastStackDepth, trace.StackDepth));
			// The indent is three spaces per level, built in this order: the function indents of
			// the enclosing callers, then the stack-depth indent, then this entry's own function
			// indent.
			writer.Write(GetIndent(trace.FunctionIndent));

			writer.Write(string.Format("\"{0}\" [{1}] [{2}]", trace.GetStatementDebugString(), trace.GetLocationDebugString(),
				trace.StepNumber));
			if (trace.CalculatedWaitSecTime != null)
			{
				writer.Write(string.Format(" ▪ {0} (WAIT SEC {1})", trace.Duration, trace.CalculatedWaitSecTime.Value));
			}
			else
			{
				writer.Write(string.Format(" ▪ {0}", trace.Duration));
			}

			writer.Write(" ▪ " + trace.GetMotionDebugString());
			if (trace.Timer != null)
			{
				writer.Write(string.Format(" ▪ {0}", trace.Timer));
			}

			writer.WriteLine();

			lastStackDepth = trace.StackDepth;
		}

		private static string GetStackDepthIndent(int lastStackDepth, int traceStackDepth)
		{
			if (traceStackDepth > lastStackDepth)
			{
				// Stepping into a deeper level puts the arrow in place of the last indent step.
				// Going from depth 1 to 3 gives one level of spaces followed by "-> ", while
				// staying at depth 3 gives two levels, which is six spaces.
				return GetIndent(traceStackDepth - 2) + "-> ";
			}

			return GetIndent(traceStackDepth - 1);
		}

		private static string GetIndent(int cnt)
		{
			return new string(' ', 3*cnt);
		}

		/// <summary>
		/// Walks up through GetParent and adds FunctionIndent only for ancestors whose stack depth
		/// is strictly smaller than the last one counted, so each outer depth contributes once.
		/// </summary>
		private static int GetParentsFunctionIndent(TraceEntry entry)
		{
			var stackDepth = entry.StackDepth;
			var parentsFunctionIndent = 0;
			var parent = entry.GetParent();
			while (parent != null)
			{
				if (parent.StackDepth < stackDepth)
				{
					parentsFunctionIndent += parent.FunctionIndent;
					stackDepth = parent.StackDepth;
				}

				parent = parent.GetParent();
			}

			return parentsFunctionIndent;
		}

		private void InternalAdd(TraceEntry entry)
		{
			if (count == 0)
			{
				entry.PreviousEntry = null;
				entry.NextEntry = null;
				first = entry;
				last = entry;
				count++;
			}
			else if (count < maxCapacity)
			{
				last.NextEntry = entry;
				entry.PreviousEntry = last;
				entry.NextEntry = null;
				last = entry;
				count++;
			}
			else
			{
				// max capacity reached, remove first item
				var removedFirst = first;
				first = removedFirst.NextEntry;
				first.PreviousEntry = null;
				last.NextEntry = entry;
				entry.PreviousEntry = last;
				last = entry;
				removedFirst.Clear();
			}
		}
	}
}
