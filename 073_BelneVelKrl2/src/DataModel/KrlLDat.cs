namespace BelneVel.Krl2.DataModel
{
	using System;
	using System.Diagnostics;
	using System.Linq;

	using BelneVel.Krl2.Contracts;

	/// <summary>
	/// LDat base structure which holds some helpers for handling BCO and NBCO.
	/// </summary>
	[KrlTypeName(Name, Declaration = Declaration)]
	public class KrlLDat : KrlTypedStruct, IKrlLDat
	{
		/// <summary>
		/// The approximation distance.
		/// </summary>
		private double? approximationDistance;

		/// <summary>
		/// The approximation factor.
		/// </summary>
		private double? approximationFactor;

		/// <summary>
		/// The velocity.
		/// </summary>
		private double? velocity;

		/// <summary>
		/// The acceleration.
		/// </summary>
		private double? acceleration;

		/// <summary>
		/// The external axis ignore number.
		/// </summary>
		private int? externalAxisIgnore;

		/// <summary>
		/// The gear jerk.
		/// </summary>
		private double? gearJerk;

		/// <summary>
		/// The axis acceleration.
		/// </summary>
		private double? axisAcceleration;

		/// <summary>
		/// The axis velocity.
		/// </summary>
		private double? axisVelocity;

		/// <summary>
		/// The circular type.
		/// </summary>
		private KrlCircularType? circularType;

		/// <summary>
		/// The jerk factor.
		/// </summary>
		private double? jerkFactor;

		/// <summary>
		/// The orientation type.
		/// </summary>
		private KrlOrientationType? orientationType;

		/// <summary>
		/// The circ mode.
		/// </summary>
		private IKrlCircMode circMode;

		/// <summary>
		/// Gets or sets the CPTP velocity of LDAT variable structure.
		/// </summary>
		/// <value>
		/// The velocity of LDAT.
		/// </value>
		[KrlComponent("VEL", Order = 7)]
		public double? Velocity
		{
			[DebuggerStepThrough]
			get { return this.velocity; }
			// ChangeComponent gets the property name "Velocity", not the KRL name "VEL" from the
			// attribute. Every setter here follows this pattern.
			set { base.ChangeComponent(ref this.velocity, value, "Velocity"); }
		}

		/// <summary>
		/// Gets or sets the acceleration of CPTP of LDAT variable structure.
		/// </summary>
		/// <value>
		/// CPTP acceleration of LDAT.
		/// </value>
		[KrlComponent("ACC", Order = 8)]
		public double? Acceleration
		{
			[DebuggerStepThrough]
			get { return this.acceleration; }
			set { base.ChangeComponent(ref this.acceleration, value, "Acceleration"); }
		}

		/// <summary>
		/// Gets or sets the approximation distance in point to point motions of LDAT variable structure.
		/// </summary>
		/// <returns>centimeter value of approximation distance</returns>
		[KrlComponent("APO_DIST", Order = 1)]
		public double? ApproximationDistance
		{
			[DebuggerStepThrough]
			get { return this.approximationDistance; }
			set
			{
				// The Order numbers 0 to 11 are unique within this class and separate from the
				// Declaration sequence. In Declaration VEL and ACC come first, yet here APO_FAC is
				// 0 and VEL is 7.
				base.ChangeComponent(ref this.approximationDistance, value, "ApproximationDistance");
			}
		}

		/// <summary>
		/// Gets or sets the limit of calculated distance to end of curve with aim to path end.
		/// </summary>
		/// <returns>Percentage of approximation distance.</returns>
		[KrlComponent("APO_FAC", Order = 0)]
		public double? ApproximationFactor
		{
			[DebuggerStepThrough]
			get { return this.approximationFactor; }
			set { base.ChangeComponent(ref this.approximationFactor, value, "ApproximationFactor"); }
		}

		/// <summary>
		/// Gets or sets the maximum axis velocity of LDAT variable structure.
		/// </summary>
		/// <value>
		/// Maximum axis velocity of LDAT.
		/// </value>
		[KrlComponent("AXIS_VEL", Order = 3)]
		public double? AxisVelocity
		{
			[DebuggerStepThrough]
			get { return this.axisVelocity; }
			set { base.ChangeComponent(ref this.axisVelocity, value, "AxisVelocity"); }
		}

		/// <summary>
		/// Gets or sets the maximum axis acceleration of LDAT variable structure.
		/// </summary>
		/// <value>
		/// Maximum axis acceleration of LDAT.
		/// </value>
		[KrlComponent("AXIS_ACC", Order = 2)]
		public double? AxisAcceleration
		{
			[DebuggerStepThrough]
			get { return this.axisAcceleration; }
			set { base.ChangeComponent(ref this.axisAcceleration, value, "AxisAcceleration"); }
		}

		/// <summary>
		/// Gets or sets the orientation type of circular interpolation of LDAT variable structure.
		/// </summary>
		/// <value>
		/// Orientation type of circular interpolation of LDAT.
		/// </value>
		[KrlComponent("ORI_TYP", Order = 6)]
		public KrlOrientationType? OrientationType
		{
			[DebuggerStepThrough]
			get
			{
				return this.orientationType;
			}

			set
			{
				// ORI_TYP has KRL type ORI_TYPE in Declaration and maps to the nullable enum
				// KrlOrientationType.
				base.ChangeComponent(ref this.orientationType, value, "OrientationType");
			}
		}

		/// <summary>
		/// Gets or sets the exit frame type of the circular motion of LDAT variable structure.
		/// </summary>
		/// <value>
		/// Exit frame type of the circular motion of LDAT.
		/// </value>
		[KrlComponent("CIRC_TYP", Order = 4)]
		public KrlCircularType? CircularType
		{
			[DebuggerStepThrough]
			get { return this.circularType; }
			// CIRC_TYP has KRL type CIRC_TYPE and maps to the nullable enum KrlCircularType.
			set { base.ChangeComponent(ref this.circularType, value, "CircularType"); }
		}

		/// <summary>
		/// Gets or sets the factor for jerk limitation of the main axes of LDAT variable structure.
		/// </summary>
		/// <value>
		/// The jerk factor of LDAT.
		/// </value>
		[KrlComponent("JERK_FAC", Order = 5)]
		public double? JerkFactor
		{
			[DebuggerStepThrough]
			get { return this.jerkFactor; }
			set { base.ChangeComponent(ref this.jerkFactor, value, "JerkFactor"); }
		}

		/// <summary>
		/// Gets or sets the factor for jerk limitation of the main axes when the internal drive softening of LDAT variable structure.
		/// is parameterized for all axes
		/// </summary>
		/// <value>
		/// Factor for jerk limitation of the main axes when the internal drive softening of LDAT.
		/// is parameterized for all axes
		/// </value>
		[KrlComponent("GEAR_JERK", Order = 9)]
		public double? GearJerk
		{
			[DebuggerStepThrough]
			get { return this.gearJerk; }
			set { base.ChangeComponent(ref this.gearJerk, value, "GearJerk"); }
		}

		/// <summary>
		/// Gets or sets the number to be ignored for aquivalent mapping of absolut axis coordinates of LDAT variable structure.
		/// </summary>
		/// <value>
		/// Number to be ignored for aquivalent mapping of absolut axis coordinates of LDAT.
		/// </value>
		[KrlComponent("EXAX_IGN", Order = 10)]
		public int? ExternalAxisIgnore
		{
			[DebuggerStepThrough]
			get { return this.externalAxisIgnore; }
			// EXAX_IGN is the only INT in Declaration, hence int? where the other numeric
			// components are double?.
			set { base.ChangeComponent(ref this.externalAxisIgnore, value, "ExternalAxisIgnore"); }
		}

		/// <summary>
		/// Gets or sets the circ mode.
		/// </summary>
		/// <value>
		/// The circ mode.
		/// </value>
		[KrlComponent("CB", Order = 11, Type = typeof(KrlCircMode))]
		public IKrlCircMode CircMode
		{
			[DebuggerStepThrough]
			get { return this.circMode; }
			// The property is declared through IKrlCircMode, and the attribute's Type names
			// KrlCircMode as the concrete type for CB, of KRL type CIRC_MODE. Being a reference,
			// null already means unset.
			set { base.ChangeComponent(ref this.circMode, value, "CircMode"); }
		}

		/// <summary>
		/// The definition of the KRL structure in KRL source code.
		/// </summary>
		#pragma warning disable CA1720 //	Identifier 'LDAT' contains type name.
		private const string Declaration = "STRUC LDAT REAL VEL, ACC, APO_DIST, APO_FAC, AXIS_VEL, AXIS_ACC, ORI_TYPE ORI_TYP, CIRC_TYPE CIRC_TYP, REAL JERK_FAC, GEAR_JERK, INT EXAX_IGN, CIRC_MODE CB";
		#pragma warning restore CA1720 
		/// <summary>
		/// The name of the structure.
		/// </summary>
		#pragma warning disable CA1720 // Identifier 'LDAT' contains type name
		public new const string Name = "LDAT";
		#pragma warning restore CA1720 // Identifier 'LDAT' contains type name

		/// <summary>
		/// Creates a LDAT from an <see cref="IKrlAggregate"/> and includes nested structures, array dimensions, definitions etc.
		/// </summary>
		/// <param name="aggregate">The aggregate with the declaration.</param>
		/// <returns>A new instance of <see cref="KrlLDat"/> with the specified content.</returns>
		/// <exception cref="ArgumentNullException">Parameter aggregate is null.</exception>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "Because of symmetry to ToString")]
		#pragma warning disable S2436 // Because of symmetry to ToString
		public static KrlLDat FromAggregate(IKrlAggregate aggregate)
		{
			if (aggregate == null)
			{
				throw new ArgumentNullException(nameof(aggregate));
			}

			// Every component starts null; InitializeFrom fills in what the aggregate supplies.
			var result = new KrlLDat();
			result.InitializeFrom(aggregate);
			return result;
		}
		#pragma warning restore S2436

		/// <summary>
		/// Creates a LDAT from a string and includes nested structures, array dimensions, definitions etc.
		/// </summary>
		/// <param name="aggregateCode">String with the declaration.</param>
		/// <returns>A new instance of <see cref="KrlLDat"/> with the specified content or an instance with KRL default values if the provided string is not valid.</returns>
		/// <remarks>
		/// Important:
		/// The method performs more or less reinterpretation of KRL code returning.
		/// Please be careful when using this. It can result in some (nasty) side effects.
		/// </remarks>
		/// <exception cref="ArgumentNullException">Parameter aggregateCode is null.</exception>
		public static KrlLDat FromString([System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "Because of symmetry to ToString")]
		#pragma warning disable S3717 // Because of symmetry to ToString
		string aggregateCode)
		#pragma warning restore S3717
		{
			if (aggregateCode == null)
			{
				throw new ArgumentNullException(nameof(aggregateCode));
			}

			// The null check runs before parsing, and a null parse result is rejected by
			// FromAggregate.
			return FromAggregate(Statements.FromString<IKrlAggregate>(aggregateCode));
		}
	}
}
