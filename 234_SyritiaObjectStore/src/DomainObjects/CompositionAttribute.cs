using System;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Marks a property holding owned children, with the number of children allowed (max 0: unbounded).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class CompositionAttribute : Attribute
	{
		public CompositionAttribute()
		{
		}

		public CompositionAttribute(int minimum)
			: this(minimum, 0)
		{
		}

		public CompositionAttribute(int minimum, int maximum)
		{
			this.Minimum = minimum;
			this.Maximum = maximum;
		}

		public CompositionAttribute(CompositionRole role)
		{
			this.Role = role;
		}

		public CompositionRole Role { get; }
		public int Minimum { get; }
		public int Maximum { get; }
	}
}
