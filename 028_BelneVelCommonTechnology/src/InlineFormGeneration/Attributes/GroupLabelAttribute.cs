namespace BelneVel.Common.Technology.InlineFormGeneration.Attributes
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// This is used to set the group labels of a generic structure.
	/// </summary>
	public class GroupLabelAttribute : Attribute
	{
		/// <summary>
		/// Always holds exactly three entries, so valid indexes are 0, 1 and 2; a label not passed
		/// to a shorter constructor becomes "Default2" or "Default3".
		/// </summary>
		private readonly List<string> labels;

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupLabelAttribute"/> class.
		/// </summary>
		/// <param name="labelGroup1">The translateable group label.</param>
		public GroupLabelAttribute(string labelGroup1)
			: this(labelGroup1, "Default2", "Default3")
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupLabelAttribute"/> class.
		/// </summary>
		/// <param name="labelGroup1">The translateable group label.</param>
		/// <param name="labelGroup2">The translateable group label.</param>
		public GroupLabelAttribute(string labelGroup1, string labelGroup2)
			: this(labelGroup1, labelGroup2, "Default3")
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupLabelAttribute"/> class.
		/// </summary>
		/// <param name="labelGroup1">The translateable group label.</param>
		/// <param name="labelGroup2">The translateable group label.</param>
		/// <param name="labelGroup3">The translateable group label.</param>
		public GroupLabelAttribute(string labelGroup1, string labelGroup2, string labelGroup3)
		{
			// Insertion order fixes the index: labelGroup1 is index 0, labelGroup2 index 1,
			// labelGroup3 index 2.
			this.labels = new List<string>(3);
			this.labels.Add(labelGroup1);
			this.labels.Add(labelGroup2);
			this.labels.Add(labelGroup3);
		}

		/// <summary>
		/// Gets the E3Label at the given index (0, 1 or 2)
		/// </summary>
		/// <param name="index">The group number.</param>
		/// <returns>E3Label of the group.</returns>
		public string this[int index]
		{
			// An index outside 0 to 2 throws ArgumentOutOfRangeException from the list.
			get { return this.labels[index]; }
		}
	}
}
