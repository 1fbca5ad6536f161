using System;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.Dtms.Base.Attributes
{
	/// <summary>
	/// Attribute indicating a the class having the attribute attached supports a FDT resource using
	/// the referenced class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class ResourcesAttribute : Attribute
	{
		/// <summary>
		/// Gets the class providing resources.
		/// </summary>
		public Type ResourceClass { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ResourcesAttribute"/> class.
		/// </summary>
		/// <param name="resourceClass">The resource class.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="resourceClass"/> is <code>null</code>
		/// </exception>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		public ResourcesAttribute(Type resourceClass)
		{
			// Checked eagerly, so a missing resource class fails when the attribute is read by
			// reflection.
			if (resourceClass == null)
			{
				throw new ArgumentNullException("resourceClass");
			}
			this.ResourceClass = resourceClass;
		}
	}
}
