/*
 * Wraps a native 3×3 orientation matrix, nine doubles in a 72-byte unmanaged block, which each
 * Orientation allocates, constructs in place and frees in Dispose. It can be built empty, from a
 * native matrix pointer such as the one inside a Frame, from an EulerZYX, or from three ZYX angles
 * in degrees. The indexer reads row by row, so [1, 2] is double 1 × 3 + 2 = 5, and callers must
 * keep both indices within 0 to 2. Invert and MultiplyInverseOf work through native code. The two
 * std structs only forward assignment to native copy routines.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using BelneVel.KernelSystemWrapper.Math;

namespace std
{
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct NativeCopyOne
    {
        [SpecialName]
        public unsafe static void AssignFrom(NativeCopyOne* target, NativeCopyOne* source)
        {
            // Assignment runs the native copy routine from source into target.
            NativeMethods.AssignNativeCopyOne(target, source);
        }

    }

    [MiscellaneousBits(64)]
    [NativeCppClass]
    [DebugInfoInPDB]
    internal struct NativeCopyTwo
    {
        [SpecialName]
        public unsafe static void AssignFrom(NativeCopyTwo* target, NativeCopyTwo* source)
        {
            NativeMethods.AssignNativeCopyTwo(target, source);
        }

    }
}
namespace BelneVel.KernelSystem82
{

	namespace Math
	{

		public class Orientation : IOrientation, IDisposable
		{
			unsafe internal Orientation(ml_COriMatrix* orientation)
			{
				unsafe
				{
					// 72 bytes holds the nine matrix doubles.
					ml_COriMatrix* memory = (ml_COriMatrix*)NativeMethods.New(72u);
					bool constructed = false;
					try
					{
						this.orientation = memory != null ? NativeMethods.ConstructOriMatrix(memory, orientation) : null;
						constructed = true;
					}
					finally
					{
						if (!constructed)
						{
							NativeMethods.Delete(memory);
						}
					}
				}
			}

			public unsafe Orientation(IEulerZYX euler)
			{
				unsafe
				{
					ml_COriMatrix* memory = (ml_COriMatrix*)NativeMethods.New(72u);
					bool constructed = false;
					try
					{
						// The cast requires this library's EulerZYX; another IEulerZYX throws
						// InvalidCastException, and the finally block frees the block.
						this.orientation = memory != null ? NativeMethods.ConstructOriMatrix(memory, ((EulerZYX)euler).GetUnmanaged()) : null;
						constructed = true;
					}
					finally
					{
						if (!constructed)
						{
							NativeMethods.Delete(memory);
						}
					}
				}
			}

			public unsafe Orientation()
			{
				unsafe
				{
					ml_COriMatrix* memory = (ml_COriMatrix*)NativeMethods.New(72u);
					bool constructed = false;
					try
					{
						this.orientation = memory != null ? NativeMethods.ConstructOriMatrix(memory) : null;
						constructed = true;
					}
					finally
					{
						if (!constructed)
						{
							NativeMethods.Delete(memory);
						}
					}
				}
			}

			/// <summary>
			/// The orientation of the ZYX Euler angles a, b, c in degrees.
			/// </summary>
			public unsafe Orientation(double a, double b, double c)
				: this()
			{
				// The chained default constructor has already built the native matrix; Rotation
				// then fills it from the three angles.
				NativeMath.Rotation(this.orientation, a, b, c);
			}

			/// <summary>
			/// This orientation times the inverse of ori (which must be this library's Orientation).
			/// </summary>
			public virtual unsafe IOrientation MultiplyInverseOf(IOrientation ori)
			{
				Orientation result = new Orientation();
				// Dereferencing copies the 72-byte struct onto the stack, so inverting the local
				// leaves ori unchanged.
				ml_COriMatrix inverse = *((Orientation)ori).GetUnmanaged();
				inverse.Invert();
				// The product this × inverse(ori) is written into the new Orientation's own block,
				// so this orientation is not modified.
				NativeMath.Multiply((double*)result.GetUnmanaged(), (double*)this.orientation, (double*)&inverse);
				return result;
			}

			/// <summary>
			/// The matrix element at row index1 and column index2 (0 to 2).
			/// </summary>
			public virtual unsafe double this[int index1, int index2] => ((double*)this.orientation)[(index1 * 3) + index2];

			public virtual void Invert()
			{
				unsafe
				{ 
					this.orientation->Invert(); 
				}
			}

			internal unsafe ml_COriMatrix* GetUnmanaged()
			{
				return orientation;
			}

			private unsafe void CppFinalize()
			{
				unsafe 
				{
					NativeMethods.Delete(orientation);
				}
			}

			/// <summary>
			/// Both branches free the native matrix.
			/// </summary>
			protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
			{
				if (disposing)
				{
					unsafe 
					{
						NativeMethods.Delete(orientation);
					}
				}
				else
				{
					CppFinalize();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Owned native matrix block, allocated by whichever constructor ran.
			/// </summary>
			unsafe ml_COriMatrix* orientation;
		}
	}
}
