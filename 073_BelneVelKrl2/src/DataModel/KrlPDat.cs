namespace BelneVel.Krl2.DataModel
{
	using System;
	using System.Diagnostics;
	using System.Linq;

	using BelneVel.Krl2.Contracts;

	/// <summary>
	/// PDat base structure which holds some helpers for handling BCO and NBCO.
	/// </summary>
	[KrlTypeName(Name, Declaration = Declaration)]
	public class KrlPDat : KrlTypedStruct, IKrlPDat
	{
		/// <summary>
		/// The acceleration.
		/// </summary>
		private double? acceleration;

		/// <summary>
		/// The approximation distance.
		/// </summary>
		private double? approximationDistance;

		/// <summary>
		/// The approximation mode.
		/// </summary>
		private KrlApproximationMode? approximationMode;

		/// <summary>
		/// The external axis ignore number.
		/// </summary>
		private int? externalAxisIgnore;

		/// <summary>
		/// The gear jerk.
		/// </summary>
		private double? gearJerk;

		/// <summary>
		/// The velocity.
		/// </summary>
		private double? velocity;

		/// <summary>
		/// Gets or sets the ApproximationMode of a PTP move.
		/// </summary>
		/// <value>
		/// The <see cref="KrlApproximationMode"/> of a PTP move.
		/// </value>
		[KrlComponent("APO_MODE", Order = 0)]
		public KrlApproximationMode? ApproximationMode
		{
			[DebuggerStepThrough]
			get { return this.approximationMode; }
			// APO_MODE is of KRL type APO_MODE_T and maps to the nullable enum
			// KrlApproximationMode. It has Order 0 although it is fourth in Declaration, where VEL
			// and ACC come first.
			set { base.ChangeComponent(ref this.approximationMode, value, "ApproximationMode"); }
		}

		/// <summary>
		/// Gets or sets the ApproximationDistance of a PTP move.
		/// </summary>
		/// <value>
		/// The ApproximationDistance of a PTP move.
		/// </value>
		[KrlComponent("APO_DIST", Order = 1)]
		public double? ApproximationDistance
		{
			[DebuggerStepThrough]
			get { return this.approximationDistance; }
			set
			{
				// ChangeComponent gets the property name, not the KRL name "APO_DIST".
				base.ChangeComponent(ref this.approximationDistance, value, "ApproximationDistance");
			}
		}

		/// <summary>
		/// Gets or sets the velocity of a PTP move.
		/// </summary>
		/// <value>
		/// The velocity of a PTP move.
		/// </value>
		[KrlComponent("VEL", Order = 2)]
		public double? Velocity
		{
			[DebuggerStepThrough]
			get { return this.velocity; }
			set { base.ChangeComponent(ref this.velocity, value, "Velocity"); }
		}

		/// <summary>
		/// Gets or sets the acceleration of a PTP move.
		/// </summary>
		/// <value>
		/// The acceleration of a PTP move.
		/// </value>
		[KrlComponent("ACC", Order = 3)]
		public double? Acceleration
		{
			[DebuggerStepThrough]
			get { return this.acceleration; }
			set { base.ChangeComponent(ref this.acceleration, value, "Acceleration"); }
		}

		/// <summary>
		/// Gets or sets the External axis ignore of a PTP move.
		/// </summary>
		/// <value>
		/// The External axis ignore of a PTP move.
		/// </value>
		[KrlComponent("EXAX_IGN", Order = 5)]
		public int? ExternalAxisIgnore
		{
			[DebuggerStepThrough]
			get { return this.externalAxisIgnore; }
			// EXAX_IGN is the only INT in Declaration, so this is int? while the others are
			// double? or an enum.
			set { base.ChangeComponent(ref this.externalAxisIgnore, value, "ExternalAxisIgnore"); }
		}

		/// <summary>
		/// Gets or sets the logical limitation of the motion for the main axes.
		/// with actual axis-specific max. axis acceleration.
		/// of each single axis.
		/// </summary>
		/// <value>
		/// The logical limitation of the motion for the main axes.
		/// watching the current axis-specific max. axis acceleration.
		/// of each single axis.
		/// </value>
		[KrlComponent("GEAR_JERK", Order = 4)]
		public double? GearJerk
		{
			[DebuggerStepThrough]
			get { return this.gearJerk; }
			// GEAR_JERK (Order 4) and EXAX_IGN (Order 5) are the only components whose Order
			// matches their position in Declaration.
			set { base.ChangeComponent(ref this.gearJerk, value, "GearJerk"); }
		}

		/// <summary>
		/// The definition of the KRL structure in KRL source code.
		/// </summary>
		#pragma warning disable CA1720 // Identifier 'PDAT' contains type name
		private const string Declaration = "STRUC PDAT REAL VEL, ACC, APO_DIST, APO_MODE_T APO_MODE, REAL GEAR_JERK, INT EXAX_IGN";
		#pragma warning restore CA1720 

		/// <summary>
		/// The name of the structure.
		/// </summary>
		#pragma warning disable CA1720 
		public new const string Name = "PDAT";
		#pragma warning restore CA1720

		/// <summary>
		/// Creates a PDAT from an <see cref="IKrlAggregate"/> and includes nested structures, array dimensions, definitions etc.
		/// </summary>
		/// <param name="aggregate">The aggregate with the declaration.</param>
		/// <returns>A new instance of <see cref="KrlPDat"/> with the specified content.</returns>
		/// <exception cref="ArgumentNullException">Parameter aggregate is null.</exception>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "Because of symmetry to ToString")]
		#pragma warning disable  S2436 // Because of symmetry to ToString
		public static KrlPDat FromAggregate(IKrlAggregate aggregate)
		{
			if (aggregate == null)
			{
				throw new ArgumentNullException(nameof(aggregate));
			}

			// Every component starts null; InitializeFrom fills in what the aggregate supplies.
			var result = new KrlPDat();
			result.InitializeFrom(aggregate);
			return result;
		}
		#pragma warning restore S2436

		/// <summary>
		/// Creates a PDAT from a string and includes nested structures, array dimensions, definitions etc.
		/// </summary>
		/// <param name="aggregateCode">String with the declaration.</param>
		/// <returns>A new instance of <see cref="KrlPDat"/> with the specified content or an instance with KRL default values if the provided string is not valid.</returns>
		/// <remarks>
		/// Important:
		/// The method performs more or less reinterpretation of KRL code returning.
		/// Please be careful when using this. It can result in some (nasty) side effects.
		/// </remarks>
		/// <exception cref="ArgumentNullException">Parameter aggregateCode is null.</exception>
		public static KrlPDat FromString([System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "Because of symmetry to ToString")]
		#pragma warning disable S3717 // //CA Suppression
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
