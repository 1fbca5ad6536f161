namespace BelneVel.Krl2.DataModel
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;

	using BelneVel.Krl2.Contracts;

	/// <summary>
	/// Original POS implementation in KRC4.
	/// </summary>
	[KrlTypeName(Name, Declaration = Declaration)]
	public class KrlPos : KrlFrame, IKrlPos
	{
		/// <summary>
		/// The S component.
		/// </summary>
		private int? s;

		/// <summary>
		/// The T component.
		/// </summary>
		private int? t;

		/// <summary>
		/// Gets or sets the S of the POS.
		/// </summary>
		/// <value>
		/// The S of the POS.
		/// </value>
		#pragma warning disable CA1720 // Identifier 's' contains type name
		[KrlComponent(nameof(S), Order = 6)]
		public int? S
		{
			get { return this.s; }
			// S and T take Order 6 and 7, after X to C at 0 to 5, and are int? unlike the double?
			// frame components. Frames built by the inherited operators drop them.
			set { ChangeComponent(ref this.s, value, "S"); }
		}
		#pragma warning restore CA1720

		/// <summary>
		/// Gets or sets the T of the POS.
		/// </summary>
		/// <value>
		/// The T of the POS.
		/// </value>
		#pragma warning disable CA1720 // Identifier 'T' contains type name
		[KrlComponent(nameof(T), Order = 7)]
		public int? T
		{
			get { return this.t; }
			set { ChangeComponent(ref this.t, value, "T"); }
		}
		#pragma warning restore CA1720

		/// <summary>
		/// Creates a POS from an <see cref="IKrlAggregate"/> and includes nested structures, array dimensions, definitions etc.
		/// </summary>
		/// <param name="aggregate">The aggregate with the declaration.</param>
		/// <returns>A new instance of <see cref="KrlPos"/> with the specified content.</returns>
		/// <exception cref="ArgumentNullException">Parameter aggregate is null.</exception>
		[SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "Because of symmetry to ToString")]
		public static new KrlPos FromAggregate(IKrlAggregate aggregate)
		{
			if (aggregate == null)
			{
				throw new ArgumentNullException(nameof(aggregate));
			}

			// The new modifier hides KrlFrame.FromAggregate, so the result is a KrlPos and S and T
			// are filled too.
			var result = new KrlPos();
			result.InitializeFrom(aggregate);
			return result;
		}

		/// <summary>
		/// Creates a POS from a string and includes nested structures, array dimensions, definitions etc.
		/// </summary>
		/// <param name="aggregate">String with the declaration.</param>
		/// <returns>A new instance of <see cref="KrlPos"/> with the specified content or an instance with KRL default values if the provided string is not valid.</returns>
		/// <remarks>
		/// Important:
		/// The method performs more or less reinterpretation of KRL code returning.
		/// Please be careful when using this. It can result in some (nasty) side effects.
		/// </remarks>
		/// <exception cref="ArgumentNullException">Parameter aggregate is null.</exception>
		public static new KrlPos FromString([SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "Because of symmetry to ToString")]
		string aggregate)
		{
			if (aggregate == null)
			{
				throw new ArgumentNullException(nameof(aggregate));
			}

			// Unlike the other FromString methods, this one does not go through
			// Statements.FromString; it hands the string straight to InitializeFrom.
			var result = new KrlPos();
			result.InitializeFrom(aggregate);
			return result;
		}

		/// <summary>
		/// The definition of the KRL structure in KRL source code.
		/// </summary>
		#pragma warning disable CA1720  // Identifier 'POS' contains type name
		private const string Declaration = "STRUC POS REAL X, Y, Z, A, B, C, INT S, T";
		#pragma warning restore CA1720 

		/// <summary>
		/// The name of the structure.
		/// </summary>
		#pragma warning disable CA1720 //Identifier 'POS' contains type name
		public new const string Name = "POS";
		#pragma warning restore CA1720
	}

    }
