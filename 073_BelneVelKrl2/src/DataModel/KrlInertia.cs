namespace BelneVel.Krl2.DataModel
{
	using System;
	using System.Linq;

	using BelneVel.Krl2.Contracts;

	/// <summary>
	/// Inertia typed structure.
	/// </summary>
	[KrlTypeName(Name, Declaration = Declaration)]
	public class KrlInertia : KrlTypedStruct, IKrlInertia
	{
		/// <summary>
		/// The representation of the structure in KRL source code.
		/// </summary>
		private const string Declaration = "STRUC " + Name + " REAL X, Y, Z";

		/// <summary>
		/// The name of the structure.
		/// </summary>
		public new const string Name = "INERTIA";

		#region Fields

		/// <summary>
		/// The component X.
		/// <para>
		/// Note: Initialize field as nullable.
		/// </para>
		/// </summary>
		private double? x;

		/// <summary>
		/// The component Y.
		/// <para>
		/// Note: Initialize field as nullable.
		/// </para>
		/// </summary>
		private double? y;

		/// <summary>
		/// The component Z.
		/// <para>
		/// Note: Initialize field as nullable.
		/// </para>
		/// </summary>
		private double? z;
		#endregion Fields
		#region Component Properties

		/// <summary>
		/// Gets or sets the X of the inertia.
		/// </summary>
		/// <value>
		/// The X value of the inertia.
		/// </value>
		#pragma warning disable CA1720 // Identifier contains type name
		[KrlComponent(nameof(X))]
		public double? X
		{
			// Null means the component has not been set, not zero.
			get { return this.x; }
			set
			{
				// Writes go through ChangeComponent with the property name, so the base class
				// records each change. Unlike KrlFrame, these components carry no Order.
				base.ChangeComponent(ref this.x, value, "X");
			}
		}
		#pragma warning restore CA1720 // Identifier contains type name

		/// <summary>
		/// Gets or sets the Y of the inertia.
		/// </summary>
		/// <value>
		/// The Y value of the inertia.
		/// </value>
		#pragma warning disable CA1720 // Identifier contains type name
		[KrlComponent(nameof(Y))]
		public double? Y
		{
			get { return this.y; }
			set
			{
				base.ChangeComponent(ref this.y, value, "Y");
			}
		}
		#pragma warning restore CA1720 // Identifier contains type name

		/// <summary>
		/// Gets or sets the Z of the inertia.
		/// </summary>
		/// <value>
		/// The Z value of the inertia.
		/// </value>
		#pragma warning disable CA1720 // Identifier contains type name
		[KrlComponent(nameof(Z))]
		public double? Z
		{
			get { return this.z; }
			set
			{
				base.ChangeComponent(ref this.z, value, "Z");
			}
		}
		#pragma warning restore CA1720 // Identifier contains type name

		#endregion Component Properties

		/// <summary>
		/// Creates a inertia from an <see cref="IKrlAggregate"/> and includes nested structures, array dimensions, definitions etc.
		/// </summary>
		/// <param name="aggregate">The aggregate with the declaration.</param>
		/// <returns>A new instance of <see cref="KrlInertia"/> with the specified content.</returns>
		/// <exception cref="ArgumentNullException">Parameter aggregate is null.</exception>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "Because of symmetry to ToString")]
		public static KrlInertia FromAggregate(IKrlAggregate aggregate)
		{
			if (aggregate == null)
			{
				throw new ArgumentNullException(nameof(aggregate));
			}

			// All three components start null. InitializeFrom fills in what the aggregate
			// supplies, and anything it lacks stays null.
			var result = new KrlInertia();
			result.InitializeFrom(aggregate);
			return result;
		}

		/// <summary>
		/// Creates a inertia from a string and includes nested structures, array dimensions, definitions etc.
		/// </summary>
		/// <param name="aggregateCode">String with the declaration.</param>
		/// <returns>A new instance of <see cref="KrlInertia"/> with the specified content or an instance with KRL default values if the provided string is not valid.</returns>
		/// <remarks>
		/// Important:
		/// The method performs more or less reinterpretation of KRL code returning.
		/// Please be careful when using this. It can result in some (nasty) side effects.
		/// </remarks>
		/// <exception cref="ArgumentNullException">Parameter aggregateCode is null.</exception>
		public static KrlInertia FromString([System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "Because of symmetry to ToString")]
		string aggregateCode)
		{
			if (aggregateCode == null)
			{
				throw new ArgumentNullException(nameof(aggregateCode));
			}

			// Null is rejected before parsing. The parsed aggregate then takes the FromAggregate
			// path, which throws ArgumentNullException if parsing yields null.
			return FromAggregate(Statements.FromString<IKrlAggregate>(aggregateCode));
		}
	}
}
