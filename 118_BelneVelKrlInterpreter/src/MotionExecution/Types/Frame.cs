using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Processing;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
	/// <summary>
	/// Defines a frame in cartesian space
	/// </summary>
	public class Frame : Structure, IFrame
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Frame"/> class.
		/// </summary>
		public Frame()
			: this(DefaultTypeInfo)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Frame"/> class.
		/// </summary>
		/// <param name="typeInfo">The type information.</param>
		public Frame(IStructureTypeInfo typeInfo)
			: this(typeInfo, CreateNewFrameComponentValues())
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Frame"/> class.
		/// </summary>
		/// <param name="typeInfo">The type information.</param>
		/// <param name="components">The components.</param>
		internal Frame(IStructureTypeInfo typeInfo, IDictionary<string, IStructureComponentValue> components)
			: base(typeInfo, components)
		{
		}

		/// <summary>
		/// Gets the X coordinate (relative translation) of the frame.
		/// <remarks>Calculation is based on the <see cref="IFrame">reference frame</see>.</remarks>
		/// </summary>
		public double? X
		{
			get { return GetComponentValue<double?>("X", () => null); }
			set { SetComponentValue("X", value); }
		}
		/// <summary>
		/// Gets the Y coordinate (relative translation) of the frame.
		/// <remarks>Calculation is based on the <see cref="IFrame">reference frame</see>.</remarks>
		/// </summary>
		public double? Y
		{
			get { return GetComponentValue<double?>("Y", () => null); }
			set { SetComponentValue("Y", value); }
		}
		/// <summary>
		/// Gets the Z coordinate (relative translation) of the frame.
		/// <remarks>Calculation is based on the <see cref="IFrame">reference frame</see>.</remarks>
		/// </summary>
		public double? Z
		{
			get { return GetComponentValue<double?>("Z", () => null); }
			set { SetComponentValue("Z", value); }
		}
		/// <summary>
		/// Gets the A (relative rotation about Z-axis)
		/// <remarks>Calculation is based on the <see cref="IFrame">reference frame</see>.</remarks>
		/// </summary>
		public double? A
		{
			get { return GetComponentValue<double?>("A", () => null); }
			set { SetComponentValue("A", value); }
		}
		/// <summary>
		/// Gets the B (relative rotation about Y-axis)
		/// <remarks>Calculation is based on the <see cref="IFrame">reference frame</see>.</remarks>
		/// </summary>
		public double? B
		{
			get { return GetComponentValue<double?>("B", () => null); }
			set { SetComponentValue("B", value); }
		}
		/// <summary>
		/// Gets the C (relative rotation about X-axis)
		/// <remarks>Calculation is based on the <see cref="IFrame">reference frame</see>.</remarks>
		/// </summary>
		public double? C
		{
			get { return GetComponentValue<double?>("C", () => null); }
			set { SetComponentValue("C", value); }
		}

		/// <summary>
		/// Gets the frame supplement. It contains the information where the frame is defined.
		/// </summary>
		public object Supplement { get; set; }

		/// <summary>
		/// Provides addition for frames.
		/// </summary>
		/// <param name="left">The left operand.</param>
		/// <param name="right">The right operand.</param>
		/// <returns>The sum of the left and the right operand.</returns>
		/// <remarks>Calculation is based on the <see cref="IFrame">reference frame</see>.</remarks>
		/// <exception cref="ArgumentNullException"><paramref name="left"/> and <paramref name="right"/> must not be null.</exception>
		public static Frame operator +(Frame left, Frame right)
		{
			// Both operands are checked before any component is read, so a null never reaches the
			// component sums below.
			if (left == null)
			{
				throw new ArgumentNullException(nameof(left));
			}

			if (right == null)
			{
				throw new ArgumentNullException(nameof(right));
			}

			// Addition works component by component, and an unset component counts as 0. For
			// example, X 10 plus an unset X gives 10, and every component of the sum is set.
			var sum = new Frame();
			sum.X = (left.X ?? 0) + (right.X ?? 0);
			sum.Y = (left.Y ?? 0) + (right.Y ?? 0);
			sum.Z = (left.Z ?? 0) + (right.Z ?? 0);
			sum.A = (left.A ?? 0) + (right.A ?? 0);
			sum.B = (left.B ?? 0) + (right.B ?? 0);
			sum.C = (left.C ?? 0) + (right.C ?? 0);
			return sum;
		}

		/// <summary>
		/// Provides multiplication for frames.
		/// </summary>
		/// <param name="left">The left frame.</param>
		/// <param name="right">The right frame.</param>
		/// <returns>The multiplication of the left and the right operands.</returns>
		/// <remarks>Calculation is based on the <see cref="IFrame">reference frame</see>.</remarks>
		/// <exception cref="ArgumentNullException"><paramref name="left"/> and <paramref name="right"/> must not be null.</exception>
		public static Frame operator *(Frame left, Frame right)
		{
			if (left == null)
			{
				throw new ArgumentNullException(nameof(left));
			}

			if (right == null)
			{
				throw new ArgumentNullException(nameof(right));
			}

			// Check for outdated and missing members
			foreach (var frameComponentName in GetFrameComponentNames())
			{
				if (!left.IsComponentInitialized(frameComponentName))
				{
					throw new InvalidOperationException(string.Format(@"Frames multiplication not possible since members are missing. Missing member is '{0}' in '{1}'!", frameComponentName, left));
				}
				if (!right.IsComponentInitialized(frameComponentName))
				{
					throw new InvalidOperationException(string.Format(@"Frames multiplication not possible since members are missing. Missing member is '{0}' in '{1}'!", frameComponentName, right));
				}
			}

			var leftMatrix = Matrix.FromKrlFrame(left);
			var rightMatrix = Matrix.FromKrlFrame(right);
			var resultMatrix = Matrix.Multiply(leftMatrix, rightMatrix);
			// The result is rounded to 8 decimals so that tiny floating point errors from the
			// matrix product do not show up in the frame values.
			var frameResult = resultMatrix.ToKrlFrame().Round(8);

			// The result takes the most derived position type of the right operand. The checks run
			// from E6Pos to E3Pos to Pos, so this order must be kept if these types derive from
			// one another. The extra members S, T and E1 to E6 come from the right operand only.
			if (right is IE6Pos)
			{
				var rightE6Pos = (IE6Pos)right;
				var e6Pos = new E6Pos();
				e6Pos.X = frameResult.X;
				e6Pos.Y = frameResult.Y;
				e6Pos.Z = frameResult.Z;
				e6Pos.A = frameResult.A;
				e6Pos.B = frameResult.B;
				e6Pos.C = frameResult.C;
				e6Pos.S = rightE6Pos.S;
				e6Pos.T = rightE6Pos.T;
				e6Pos.E1 = rightE6Pos.E1;
				e6Pos.E2 = rightE6Pos.E2;
				e6Pos.E3 = rightE6Pos.E3;
				e6Pos.E4 = rightE6Pos.E4;
				e6Pos.E5 = rightE6Pos.E5;
				e6Pos.E6 = rightE6Pos.E6;
				return e6Pos;
			}
			if (right is IE3Pos)
			{
				var rightE3Pos = (IE3Pos)right;
				var e3Pos = new E3Pos();
				e3Pos.X = frameResult.X;
				e3Pos.Y = frameResult.Y;
				e3Pos.Z = frameResult.Z;
				e3Pos.A = frameResult.A;
				e3Pos.B = frameResult.B;
				e3Pos.C = frameResult.C;
				e3Pos.S = rightE3Pos.S;
				e3Pos.T = rightE3Pos.T;
				e3Pos.E1 = rightE3Pos.E1;
				e3Pos.E2 = rightE3Pos.E2;
				e3Pos.E3 = rightE3Pos.E3;
				return e3Pos;
			}
			if (right is IPos)
			{
				var rightPos = (IPos)right;
				var pos = new Pos();
				pos.X = frameResult.X;
				pos.Y = frameResult.Y;
				pos.Z = frameResult.Z;
				pos.A = frameResult.A;
				pos.B = frameResult.B;
				pos.C = frameResult.C;
				pos.S = rightPos.S;
				pos.T = rightPos.T;
				return pos;
			}
		    // A plain frame on the right gives a plain Frame, and the left operand's type is
		    // ignored.
		    return new Frame
		    {
		        X = frameResult.X, Y = frameResult.Y, Z = frameResult.Z, A = frameResult.A, B = frameResult.B,
		        C = frameResult.C
		    };
        }

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public override Structure Clone()
		{
			// The base clone copies only the structure components, so Supplement is handled
			// separately here.
			Frame clonedFrame = (Frame)base.Clone();

			if (Supplement != null)
			{
				// A Supplement that is set must implement ICloneable, or this cast throws
				// InvalidCastException.
				clonedFrame.Supplement = ((ICloneable)Supplement).Clone();
			}

			return clonedFrame;
		}

		/// <summary>
		/// Returns a <see cref="string" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="string" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// The supplement is appended in brackets so that a frame's origin shows up in log and
			// error messages, including the multiplication errors above.
			if (Supplement != null)
			{
				return $@"{base.ToString()} [{Supplement}]";
			}

			return base.ToString();
		}

		/// <summary>
		/// These names drive the initialization check in operator *, so they must match the keys
		/// made by CreateNewFrameComponentValues.
		/// </summary>
		internal static IEnumerable<string> GetFrameComponentNames()
		{
			yield return "X";
			yield return "Y";
			yield return "Z";
			yield return "A";
			yield return "B";
			yield return "C";
		}

		/// <summary>
		/// Creates a new empty instance based of the current one.
		/// </summary>
		/// <returns>A new instance.</returns>
		protected override Structure CreateNew()
		{
			return new Frame();
		}

		private static IDictionary<string, IStructureComponentValue> CreateNewFrameComponentValues()
		{
			// Component lookup ignores case, so "x" and "X" refer to the same component.
			return new Dictionary<string, IStructureComponentValue>(6, StringComparer.InvariantCultureIgnoreCase)
			{
				{ "X", new Memory.StructureRealComponentValue("X") },
				{ "Y", new Memory.StructureRealComponentValue("Y") },
				{ "Z", new Memory.StructureRealComponentValue("Z") },
				{ "A", new Memory.StructureRealComponentValue("A") },
				{ "B", new Memory.StructureRealComponentValue("B") },
				{ "C", new Memory.StructureRealComponentValue("C") },
			};
		}

		private static readonly IKrlStrucDeclaration DefaultDeclaration = StrucDeclaration.FromType(BaseDataType.Frame, null);

		private static readonly IStructureTypeInfo DefaultTypeInfo = new StructureTypeInfo(BuildInTypeMemoryScope.SharedScope, DefaultDeclaration);
	}
}
