using System;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Marks a property referring to objects owned elsewhere; the role and the opposite property name
	/// describe the link, minimum and maximum the number of suppliers (max 0: unbounded).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class AssociationAttribute : Attribute
	{
		public AssociationAttribute()
		{
		}

		public AssociationAttribute(int minimum)
			: this(minimum, 0)
		{
		}

		public AssociationAttribute(int minimum, int maximum)
		{
			this.Minimum = minimum;
			this.Maximum = maximum;
		}

		public AssociationAttribute(AssociationRole role, string oppositeName)
			: this(role, oppositeName, 0, 0)
		{
		}

		public AssociationAttribute(AssociationRole role, string oppositeName, int minimum, int maximum)
			: this(minimum, maximum)
		{
			this.Role = role;
			this.OppositeName = oppositeName;
		}

		public AssociationRole Role { get; }
		public string OppositeName { get; }
		public int Minimum { get; }
		public int Maximum { get; }
	}
}
