namespace BelneVel.Krl2.DataModel
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;

	using BelneVel.Krl2.Contracts;

	/// <summary>
	/// Frame typed structure.
	/// </summary>
	[KrlTypeName(Name, Declaration = Declaration)]
	#pragma warning disable S1149 // Just as in the original framework. 
	public class KrlFrame : KrlTypedStruct, IKrlFrame
	{
		#pragma warning restore S1149

		/// <summary>
		/// The representation of the structure in KRL source code.
		/// </summary>
		private const string Declaration = "STRUC FRAME REAL X, Y, Z, A, B, C";

		/// <summary>
		/// The name of the structure.
		/// </summary>
		public new const string Name = "FRAME";

		/// <summary>
		/// Degree representation of 57.29577951308232...
		/// </summary>
		private const double Deg = 180 / Math.PI;

		/// <summary>
		/// Radian representation of 0.0174532925199433...
		/// </summary>
		private const double Rad = Math.PI / 180;

		#region Fields

		/// <summary>
		/// The component A.
		/// <para>
		/// Note: Initialize field as nullable.
		/// </para>
		/// </summary>
		private double? a;

		/// <summary>
		/// The component B.
		/// <para>
		/// Note: Initialize field as nullable.
		/// </para>
		/// </summary>
		private double? b;

		/// <summary>
		/// The component C.
		/// <para>
		/// Note: Initialize field as nullable.
		/// </para>
		/// </summary>
		private double? c;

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

		/// <summary>
		/// Initializes a new instance of the <see cref="KrlFrame"/> class.
		/// </summary>
		public KrlFrame()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="KrlFrame"/> class by copying
		/// the supplied value.
		/// </summary>
		/// <param name="frameValues">The value to copy.</param>
		/// <remarks>Only used internal by multiplication operator.</remarks>
		private KrlFrame(IReadOnlyList<double> frameValues) : this()
		{
			// Expects at least six values in the order X, Y, Z, A, B, C, and fewer throw. Every
			// assignment goes through the property setter and so through ChangeComponent.
			this.X = frameValues[0];
			this.Y= frameValues[1];
			this.Z= frameValues[2];
			this.A = frameValues[3];
			this.B = frameValues[4];
			this.C= frameValues[5];
		}

		#region Component Properties

		/// <summary>
		/// Gets or sets the A of the frame.
		/// </summary>
		/// <value>
		/// The A value of the frame.
		/// </value>
		[KrlComponent(nameof(A), Order = 3)]
		public double? A
		{
			[DebuggerStepThrough]
			get { return this.a; }
			set
			{
				#pragma warning disable S3358
				#pragma warning disable UCR0001 // Unused LINQ invocation
				#pragma warning disable UCR0005 // Unnecessary assignment
				#pragma warning disable UCR0015 // An assignment where names of variable and parameter match.
				// The field is written only through ChangeComponent so the base class sees every
				// change. The name passed is the same as the KrlComponent name.
				base.ChangeComponent(ref this.a, value, "A");
				#pragma warning restore UCR0015 // An assignment where names of variable and parameter match
				#pragma warning restore UCR0005 // Unnecessary assignment
				#pragma warning restore UCR0001 // Unused LINQ invocation
				#pragma warning restore S3358
			}
		}

		/// <summary>
		/// Gets or sets the B of the frame.
		/// </summary>
		/// <value>
		/// The B value of the frame.
		/// </value>
		[KrlComponent(nameof(B), Order = 4)]
		public double? B
		{
			[DebuggerStepThrough]
			get { return this.b; }
			set
			{
				#pragma warning disable S3358
				#pragma warning disable UCR0001 // Unused LINQ invocation
				#pragma warning disable UCR0005 // Unnecessary assignment
				#pragma warning disable UCR0015 // An assignment where names of variable and parameter match.
				base.ChangeComponent(ref this.b, value, "B");
				#pragma warning restore UCR0015 // An assignment where names of variable and parameter match
				#pragma warning restore UCR0005 // Unnecessary assignment
				#pragma warning restore UCR0001 // Unused LINQ invocation
				#pragma warning restore S3358
			}
		}

		/// <summary>
		/// Gets or sets the C of the frame.
		/// </summary>
		/// <value>
		/// The C value of the frame.
		/// </value>
		[KrlComponent(nameof(C), Order = 5)]
		public double? C
		{
			[DebuggerStepThrough]
			get { return this.c; }
			set
			{
				#pragma warning disable S3358
				#pragma warning disable UCR0001 // Unused LINQ invocation
				#pragma warning disable UCR0005 // Unnecessary assignment
				#pragma warning disable UCR0015 // An assignment where names of variable and parameter match.
				base.ChangeComponent(ref this.c, value, "C");
				#pragma warning restore UCR0015 // An assignment where names of variable and parameter match
				#pragma warning restore UCR0005 // Unnecessary assignment
				#pragma warning restore UCR0001 // Unused LINQ invocation
				#pragma warning restore S3358
			}
		}

		/// <summary>
		/// Gets or sets the X of the frame.
		/// </summary>
		/// <value>
		/// The X value of the frame.
		/// </value>
		[KrlComponent(nameof(X), Order = 0)]
		public double? X
		{
			[DebuggerStepThrough]
			get { return this.x; }
			set
			{
				#pragma warning disable S3358
				#pragma warning disable UCR0001 // Unused LINQ invocation
				#pragma warning disable UCR0005 // Unnecessary assignment
				#pragma warning disable UCR0015 // An assignment where names of variable and parameter match.
				base.ChangeComponent(ref this.x, value, "X");
				#pragma warning restore UCR0015 // An assignment where names of variable and parameter match
				#pragma warning restore UCR0005 // Unnecessary assignment
				#pragma warning restore UCR0001 // Unused LINQ invocation
				#pragma warning restore S3358
			}
		}

		/// <summary>
		/// Gets or sets the Y of the frame.
		/// </summary>
		/// <value>
		/// The Y value of the frame.
		/// </value>
		[KrlComponent(nameof(Y), Order = 1)]
		public double? Y
		{
			[DebuggerStepThrough]
			get { return this.y; }
			set
			{
				#pragma warning disable S3358
				#pragma warning disable UCR0001 // Unused LINQ invocation
				#pragma warning disable UCR0005 // Unnecessary assignment
				#pragma warning disable UCR0015 // An assignment where names of variable and parameter match.
				base.ChangeComponent(ref this.y, value, "Y");
				#pragma warning restore UCR0015 // An assignment where names of variable and parameter match
				#pragma warning restore UCR0005 // Unnecessary assignment
				#pragma warning restore UCR0001 // Unused LINQ invocation
				#pragma warning restore S3358
			}
		}

		/// <summary>
		/// Gets or sets the Z of the frame.
		/// </summary>
		/// <value>
		/// The Z value of the frame.
		/// </value>
		[KrlComponent(nameof(Z), Order = 2)]
		public double? Z
		{
			[DebuggerStepThrough]
			get { return this.z; }
			set
			{
				#pragma warning disable S3358
				#pragma warning disable UCR0001 // Unused LINQ invocation
				#pragma warning disable UCR0005 // Unnecessary assignment
				#pragma warning disable UCR0015 // An assignment where names of variable and parameter match.
				base.ChangeComponent(ref this.z, value, "Z");
				#pragma warning restore UCR0015 // An assignment where names of variable and parameter match
				#pragma warning restore UCR0005 // Unnecessary assignment
				#pragma warning restore UCR0001 // Unused LINQ invocation
				#pragma warning restore S3358
			}
		}

		#endregion Component Properties

		/// <summary>
		/// Creates a frame from an <see cref="IKrlAggregate"/> and includes nested structures, array dimensions, definitions etc.
		/// </summary>
		/// <param name="aggregate">The aggregate with the declaration.</param>
		/// <returns>A new instance of <see cref="KrlFrame"/> with the specified content.</returns>
		/// <exception cref="ArgumentNullException">Parameter aggregate is null.</exception>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "Because of symmetry to ToString")]
		#pragma warning disable S2436 // Because of symmetry to ToString
		public static KrlFrame FromAggregate(IKrlAggregate aggregate)
		{
			if (aggregate == null)
			{
				throw new ArgumentNullException(nameof(aggregate));
			}

			// Every component starts null; InitializeFrom fills in what the aggregate supplies.
			var result = new KrlFrame();
			result.InitializeFrom(aggregate);
			return result;
		}
		#pragma warning restore S2436

		/// <summary>
		/// Creates a frame from a string and includes nested structures, array dimensions, definitions etc.
		/// </summary>
		/// <param name="aggregateCode">String with the declaration.</param>
		/// <returns>A new instance of <see cref="KrlFrame"/> with the specified content or an instance with KRL default values if the provided string is not valid.</returns>
		/// <remarks>
		/// Important:
		/// The method performs more or less reinterpretation of KRL code returning.
		/// Please be careful when using this. It can result in some (nasty) side effects.
		/// </remarks>
		/// <exception cref="ArgumentNullException">Parameter aggregateCode is null.</exception>
		public static KrlFrame FromString([System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "Because of symmetry to ToString")]
		#pragma warning disable S3717 // Because of symmetry to ToString
		string aggregateCode)
		#pragma warning restore S3717
		{
			if (aggregateCode == null)
			{
				throw new ArgumentNullException(nameof(aggregateCode));
			}

			// The null check runs before parsing. A null result from Statements is rejected again
			// by FromAggregate.
			return FromAggregate(Statements.FromString<IKrlAggregate>(aggregateCode));
		}

		/// <summary>
		/// Implements the operator ADD (+ sign).
		/// </summary>
		/// <param name="left">Left side.</param>
		/// <param name="right">Right side.</param>
		/// <returns>The added value.</returns>
		/// <exception cref="ArgumentNullException">Parameter left is null. - or - Parameter right is null.</exception>
		public static KrlFrame operator +(KrlFrame left, KrlFrame right)
		{
			if (left == null)
			{
				throw new ArgumentNullException(nameof(left));
			}

			if (right == null)
			{
				throw new ArgumentNullException(nameof(right));
			}

			// Component-wise sum that does not compose rotations and does not normalize angles:
			// A=170 plus A=20 gives A=190. Any unset component makes .Value throw
			// InvalidOperationException. The result is a plain KrlFrame.
			return new KrlFrame(new[]
			{
					left.X.Value + right.X.Value,
					left.Y.Value + right.Y.Value,
					left.Z.Value + right.Z.Value,
					left.A.Value + right.A.Value,
					left.B.Value + right.B.Value,
					left.C.Value + right.C.Value,
			});
		}

		/// <summary>
		/// Implements the operator multiplication.
		/// <para>
		/// Note: Object and instance parameter order is significant for multiplication.
		/// <code>X * I = X</code>
		/// <code>I * X = X</code>
		/// </para>
		/// </summary>
		/// <param name="left">Left side.</param>
		/// <param name="right">Right side.</param>
		/// <returns>The multiplicated value.</returns>
		/// <exception cref="ArgumentNullException">Parameter left is null. - or - Parameter right is null.</exception>
		public static KrlFrame operator *(KrlFrame left, KrlFrame right)
		{
			if (left == null)
			{
				throw new ArgumentNullException(nameof(left));
			}

			if (right == null)
			{
				throw new ArgumentNullException(nameof(right));
			}

			// Both frames are checked for every component named by left before any math. A missing
			// value is then reported by member and frame instead of failing later on
			// Nullable.Value.
			foreach (string member in left.Components.Keys)
			{
				if (!left.IsComponentInitialized(member))
				{
					throw new InvalidOperationException(string.Format(
							"Frames multiplication not possible since members are missing. Missing member is '{0}' in '{1}'!",
							member,
							left));
				}

				if (!right.IsComponentInitialized(member))
				{
					throw new InvalidOperationException(string.Format(
							"Frames multiplication not possible since members are missing. Missing member is '{0}' in '{1}'!",
							member,
							right));
				}
			}

			// Chains the frames. The result rotation is R1·R2 and the position is p1 + R1·p2, so
			// right's offset is read in left's axes. Example: left X=100, A=90 with right X=10
			// gives X=100, Y=10, A=90. Swapping the operands gives X=110, Y=0, A=90.
			double[] pos1 = CreatePositionVector(left);
			double[] pos2 = CreatePositionVector(right);
			double[][] ori1 = CreateOrientationMatrix(left);
			double[][] ori2 = CreateOrientationMatrix(right);
			double[][] ori3 = Multiply(ori1, ori2);
			double[] pos3 = AddVectors(pos1, Multiply(ori1, pos2));

			var p = new double[6];
			// The layout must match the private constructor: positions at indexes 0 to 2, angles
			// in degrees at 3 to 5.
			Array.ConstrainedCopy(pos3, 0, p, 0, 3);
			Array.ConstrainedCopy(CreateOrientationArray(ori3), 0, p, 3, 3);

			// The result is always a plain KrlFrame, so S and T of KrlPos operands are not carried
			// over.
			return new KrlFrame(p);
		}

		/// <summary>
		/// Adds two positions vectors and returns the result.
		/// </summary>
		/// <param name="pos1">Position vector 1.</param>
		/// <param name="pos2">Position vector 2.</param>
		/// <returns>Sum of <paramref name="pos1"/> and <paramref name="pos2"/>.</returns>
		private static double[] AddVectors(double[] pos1, double[] pos2)
		{
			// Only the first three entries of each vector are read.
			return new[]
			{
					pos1[0] + pos2[0],
					pos1[1] + pos2[1],
					pos1[2] + pos2[2],
			};
		}

		/// <summary>
		/// Creates an orientation array from the rotation matrix.
		/// </summary>
		/// <param name="matrix">Rotation matrix.</param>
		/// <returns>The orientation array in degrees.</returns>
		private static double[] CreateOrientationArray(double[][] matrix)
		{
			// Converts in place, which is harmless because the array is freshly built by
			// CreateOrientationArrayRad. The order is A, B, C.
			double[] rad = CreateOrientationArrayRad(matrix);
			rad[0] = RadToDeg(rad[0]);
			rad[1] = RadToDeg(rad[1]);
			rad[2] = RadToDeg(rad[2]);
			return rad;
		}

		/// <summary>
		/// Creates an orientation array (in radians) from a rotation matrix.
		/// </summary>
		/// <param name="matrix">Rotation matrix.</param>
		/// <returns>The orientation angles in radians.</returns>
		private static double[] CreateOrientationArrayRad(double[][] matrix)
		{
			// Alpha, the turn about Z, is read from the first column. Both entries vanish only
			// when cos B is zero, where A and C cannot be told apart, so alpha is fixed at 0 and
			// the whole turn lands in gamma. double.Epsilon is the smallest positive double, so
			// this test holds only for zero or subnormal values.
			double alpha;
			if (Math.Abs(matrix[0][0]) < double.Epsilon && Math.Abs(matrix[1][0]) < double.Epsilon)
			{
				alpha = 0;
			}
			else
			{
				alpha = Math.Atan2(matrix[1][0], matrix[0][0]);
			}

			double sinAlpha = Math.Sin(alpha);
			double cosAlpha = Math.Cos(alpha);
			// For a matrix laid out as in CreateOrientationMatrixRad, q equals sin B and u1 equals
			// cos B. u1 is the length of the first column's XY part and never negative, so beta
			// stays within -90 to 90 degrees.
			double q = -matrix[2][0];
			double u1 = (cosAlpha * matrix[0][0]) + (sinAlpha * matrix[1][0]);
			double beta;

			if (Math.Abs(q) < double.Epsilon && Math.Abs(u1) < double.Epsilon)
			{
				beta = 0;
			}
			else
			{
				beta = Math.Atan2(q, u1);
			}

			// Once alpha is known these reduce to sin C and cos C, so gamma falls in -180 to 180
			// degrees. Example: A=30, B=0, C=45 gives mult1 ≈ 0.7071, mult2 ≈ 0.7071 and gamma 45
			// degrees.
			double mult1 = (sinAlpha * matrix[0][2]) - (cosAlpha * matrix[1][2]);
			double mult2 = (-sinAlpha * matrix[0][1]) + (cosAlpha * matrix[1][1]);

			double gamma = Math.Atan2(mult1, mult2);
			return new[] { alpha, beta, gamma };
		}

		/// <summary>
		/// Creates an orientation matrix of the specified frame.
		/// </summary>
		/// <param name="f">The frame to extract the orientation matrix from.</param>
		/// <returns>The orientation matrix of the frame.</returns>
		private static double[][] CreateOrientationMatrix(IKrlFrame f)
		{
			// A, B and C are held in degrees and converted here. All three must be set or .Value
			// throws, which operator * checks first.
			return CreateOrientationMatrixRad(DegToRad(f.A.Value), DegToRad(f.B.Value), DegToRad(f.C.Value));
		}

		/// <summary>
		/// Creates an orientation matrix.
		/// </summary>
		/// <param name="alpha">Alpha value in radians.</param>
		/// <param name="beta">Beta value in radians.</param>
		/// <param name="gamma">Gamma value in radians.</param>
		/// <returns>The created orientation matrix.</returns>
		private static double[][] CreateOrientationMatrixRad(double alpha, double beta, double gamma)
		{
			double cosA = Math.Cos(alpha);
			double cosB = Math.Cos(beta);
			double cosC = Math.Cos(gamma);
			double sinA = Math.Sin(alpha);
			double sinB = Math.Sin(beta);
			double sinC = Math.Sin(gamma);
			// R = Rz(A)·Ry(B)·Rx(C): A turns about Z, then B about the new Y, then C about the new
			// X. Each column is one rotated axis. CreateOrientationArrayRad inverts exactly this
			// layout, so the two must change together.
			return new[]
					{
							new[] { cosA * cosB, -sinA * cosC + cosA * sinB * sinC, sinA * sinC + cosA * sinB * cosC },
							new[] { sinA * cosB, cosA * cosC + sinA * sinB * sinC, -cosA * sinC + sinA * sinB * cosC },
							new[] { -sinB, cosB * sinC, cosB * cosC },
					};
		}

		/// <summary>
		/// Creates a position vector from the frame.
		/// </summary>
		/// <param name="f">The frame to extract the position from.</param>
		/// <returns>X, Y and Z position vector of the frame.</returns>
		private static double[] CreatePositionVector(IKrlFrame f)
		{
			return new[] { f.X.Value, f.Y.Value, f.Z.Value };
		}

		/// <summary>
		/// Converts degree to radian.
		/// </summary>
		/// <param name="degrees">The degree.</param>
		/// <returns>Radian value of degree.</returns>
		private static double DegToRad(double degrees)
		{
			// Example: 90 degrees × π/180 ≈ 1.5708 radians.
			return degrees * Rad;
		}

		/// <summary>
		/// Multiplies a vector with a 3x3 matrix and returns the result.
		/// </summary>
		/// <param name="matrix">The multiplicator matrix.</param>
		/// <param name="vector">The multiplicand.</param>
		/// <returns>The result of multiplying the <paramref name="matrix"/> with the <paramref name="vector"/>.</returns>
		private static double[] Multiply(double[][] matrix, double[] vector)
		{
			// Row times vector; only the first three rows and entries are read.
			return new[]
					{
							(matrix[0][0] * vector[0]) + (matrix[0][1] * vector[1]) + (matrix[0][2] * vector[2]),
							(matrix[1][0] * vector[0]) + (matrix[1][1] * vector[1]) + (matrix[1][2] * vector[2]),
							(matrix[2][0] * vector[0]) + (matrix[2][1] * vector[1]) + (matrix[2][2] * vector[2]),
					};
		}

		/// <summary>
		/// Multiplies two matrices 3x3 and returns the result.
		/// </summary>
		/// <param name="ori1">First multiplicator.</param>
		/// <param name="ori2">Second multiplicator.</param>
		/// <returns>Result of multiplying the <paramref name="ori1"/> matrix with the <paramref name="ori2"/> matrix.</returns>
		private static double[][] Multiply(double[][] ori1, double[][] ori2)
		{
			// Row-by-column product. It is not commutative, so ori1 must be the left frame's
			// rotation.
			return new[]
					{
							new[]
							{
									(ori1[0][0] * ori2[0][0]) + (ori1[0][1] * ori2[1][0]) + (ori1[0][2] * ori2[2][0]),
									(ori1[0][0] * ori2[0][1]) + (ori1[0][1] * ori2[1][1]) + (ori1[0][2] * ori2[2][1]),
									(ori1[0][0] * ori2[0][2]) + (ori1[0][1] * ori2[1][2]) + (ori1[0][2] * ori2[2][2]),
							},
							new[]
							{
									(ori1[1][0] * ori2[0][0]) + (ori1[1][1] * ori2[1][0]) + (ori1[1][2] * ori2[2][0]),
									(ori1[1][0] * ori2[0][1]) + (ori1[1][1] * ori2[1][1]) + (ori1[1][2] * ori2[2][1]),
									(ori1[1][0] * ori2[0][2]) + (ori1[1][1] * ori2[1][2]) + (ori1[1][2] * ori2[2][2]),
							},
							new[]
							{
									(ori1[2][0] * ori2[0][0]) + (ori1[2][1] * ori2[1][0]) + (ori1[2][2] * ori2[2][0]),
									(ori1[2][0] * ori2[0][1]) + (ori1[2][1] * ori2[1][1]) + (ori1[2][2] * ori2[2][1]),
									(ori1[2][0] * ori2[0][2]) + (ori1[2][1] * ori2[1][2]) + (ori1[2][2] * ori2[2][2]),
							},
					};
		}

		/// <summary>
		/// Converts radian to degree.
		/// </summary>
		/// <param name="radian">The degree.</param>
		/// <returns>Degree value of radian.</returns>
		private static double RadToDeg(double radian)
		{
			// Example: π radians × 180/π = 180 degrees.
			return radian * Deg;
		}
	}
}
