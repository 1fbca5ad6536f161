/*
 * Holds an integer priority and orders instances by it in ascending order through both CompareTo
 * methods. Null always compares lower.
 */
using System;

namespace BelneVel.CodeGeneration
{
	public class Prioritizeable : IPrioritizeable
	{
		public Prioritizeable()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="priority">The priority.</param>
		public Prioritizeable(int priority)
		{
			this.priority = priority;
		}

		#region IPrioritizeable Members

		int priority;

		/// <summary>
		/// Gets and sets priority.
		/// </summary>
		public int Priority
		{
			get { return priority; }
			set { priority = value; }
		}

		#endregion

		#region IComparable<IPrioritizeable> Members

		public int CompareTo(IPrioritizeable other)
		{
			// Always greater thant null.
			if (other == null) return 1;
			return priority.CompareTo(other.Priority);
		}

		#endregion

		#region IComparable Members

		public int CompareTo(object obj)
		{
			if (obj == null) return 1;

			IPrioritizeable otherHasPriority = obj as IPrioritizeable;

			// Non-null objects that are not IPrioritizeable cannot be ordered. Others go to the
			// typed comparison, so priority 5 against 10 returns a negative value.
			if (otherHasPriority == null) throw new ArgumentException("Object must implement IPrioritizeable.");

			return CompareTo(otherHasPriority);
		}

		#endregion
	}
}
