using System;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Attributes
{
	/// <summary>
	/// Attribute to determine schema paths for bus protocols for determining DTM capability.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	[CLSCompliant(false)]
	public sealed class SchemaPathAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaPathAttribute"/> class.
		/// </summary>
		/// <param name="busProtocol">The engineering schema for bus channel.</param>
		/// <param name="path">The path to the schema.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="path"/> is null or an empty string.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// <paramref name="busProtocol"/> = Unknown
		/// </exception>
		public SchemaPathAttribute(BusProtocols busProtocol, string path)
		{
			// Unknown would not identify any schema, so it is rejected together with an empty
			// path.
			if (busProtocol == BusProtocols.Unknown)
			{
				throw new ArgumentException("busProtocol = Unknown");
			}
			if (string.IsNullOrEmpty(path))
			{
				throw new ArgumentNullException("path");
			}

			this.BusProtocol = busProtocol;
			this.Path = path;
		}

		/// <summary>
		/// Gets the engineering schema for bus channel for which this attribute instance gives the path to.
		/// </summary>
		public BusProtocols BusProtocol { get; private set; }

		/// <summary>
		/// Gets the path to the schema.
		/// </summary>
		public string Path { get; private set; }
	}
}
