/*
 * Wraps native frames, vectors and matrices held in unmanaged memory. A frame is 96 bytes, or 12
 * doubles: a 24-byte position of three doubles, followed by a 72-byte orientation matrix of nine
 * doubles. Frame exposes these two parts as Vector3 and Orientation wrappers, built from pointers
 * into its own block at offsets 0 and 24. Each wrapper class allocates its block with
 * NativeMethods.New, constructs it in place and frees it in Dispose. Frame multiplication and
 * inversion go through NativeMath, which works on the blocks as plain double arrays.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using BelneVel.KernelSystemWrapper.Math;

/// <summary>
/// The size must stay 96 to match the blocks Frame allocates and the 24-byte offset Frame uses for
/// the orientation part.
/// </summary>
[StructLayoutAttribute(LayoutKind.Sequential, Size=96)]
[DebugInfoInPDB]
[NativeCppClass]
[MiscellaneousBits(64)]
public struct ml_CFrame
{
    [SpecialName]
    public unsafe static void AssignFrom(ml_CFrame* frame2, ml_CFrame* frame)
    {
        // Copies frame into frame2 by running the native copy construction on the target memory.
        NativeMethods.ConstructFrame(frame2, frame);
    }

    /// <summary>
    /// Inverts the frame in place.
    /// </summary>
    public unsafe void Invert()
    {
        // Pinning keeps the struct in place while NativeMath reads and writes its 12 doubles
        // through the raw pointer.
        fixed (ml_CFrame* p = &this)
        {
            BelneVel.KernelSystem82.Math.NativeMath.InvertFrame((double*)p);
        }
    }

}
namespace BelneVel.KernelSystem82
{

	namespace Math
	{
		public class Vector3 : IVector3, IDisposable
		{
		    unsafe internal Vector3(ml_CVector3* vec)
		    {
					unsafe 
					{
					    ml_CVector3* memory = (ml_CVector3*)NativeMethods.New(24u);
					    bool constructed = false;
					    try
					    {
					        // vec points to a native vector; Frame.Pos passes the start of its own
					        // frame block here.
					        this.vector = memory != null ? NativeMethods.ConstructVector3(memory, vec) : null;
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
			/// A new vector of the three components.
			/// </summary>
			public unsafe Vector3(double x, double y, double z)
				: this()
			{
				// The chained default constructor has already created the native vector;
				// NativeMath then sets its components, so (1, 2, 3) reads back as X 1, Y 2, Z 3.
				NativeMath.Vector(this.vector, x, y, z);
			}

			public unsafe Vector3()
			{
					unsafe 
					{
					    ml_CVector3* memory = (ml_CVector3*)NativeMethods.New(24u);
					    bool constructed = false;
					    try
					    {
					        this.vector = memory != null ? NativeMethods.ConstructVector3(memory) : null;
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

			public virtual double X
			{
				get
                {
                    unsafe 
                    { 
                        // x() returns a pointer into the native vector, dereferenced to read the
                        // current value on every call.
                        return *this.vector->x(); 
                    }
                }
			}

			public virtual double Y
			{
				get
                {
                    unsafe 
                    { 
                        return *this.vector->y();
                    }
                }
			}

			public virtual double Z
			{
				get
                {
                    unsafe 
                    { 
                        return *this.vector->z(); 
                    }
                }
			}

			public virtual double this[int index]
			{
				get
                {  
                    unsafe 
                    {
                        return *this.vector->operator_index(index);  
                    }
                }
				// operator_index returns a pointer to the element, so the setter writes the value
				// straight into native memory.
				set
                { 
                    unsafe
                    {
                        *this.vector->operator_index(index) = value;
                    }
                }
			}

			internal unsafe ml_CVector3* GetUnmanaged()
			{
				return vector;
			}

			internal unsafe ml_CVector3* GetUnmanagedPtr()
			{
				return vector;
			}

			private unsafe void CppFinalize()
			{
				unsafe 
				{
					NativeMethods.Delete(vector);
				}
			}

			/// <summary>
			/// Both branches free the native vector.
			/// </summary>
			protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
			{
				if (disposing)
				{
					unsafe 
					{
						NativeMethods.Delete(vector);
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

			private unsafe ml_CVector3* vector;
		}
	}
}
namespace BelneVel.KernelSystem82
{

	namespace Math
	{
		public class Frame : IFrame, IDisposable
		{
			/// <summary>
			/// Both arguments must be this library's Orientation and Vector3, or the casts throw
			/// InvalidCastException; their native objects feed the native frame constructor.
			/// </summary>
			public unsafe Frame(IOrientation orientation, IVector3 position)
			{
				unsafe
				{
					ml_CFrame* memory = (ml_CFrame*)NativeMethods.New(96u);
					bool constructed = false;
					try
					{
						frame = memory != null ? NativeMethods.ConstructFrame(memory, ((Orientation)orientation).GetUnmanaged(), ((Vector3)position).GetUnmanaged()) : null;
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
			/// Builds a new native frame from an existing native one, for example the one behind
			/// another Frame's GetUnmanaged.
			/// </summary>
			public unsafe Frame(ml_CFrame* frame)
			{
				unsafe
				{
					ml_CFrame* memory = (ml_CFrame*)NativeMethods.New(96u);
					bool constructed = false;
					try
					{
						this.frame = memory != null ? NativeMethods.ConstructFrame(memory, frame) : null;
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

			public unsafe Frame()
			{
				unsafe
				{
					ml_CFrame* memory = (ml_CFrame*)NativeMethods.New(96u);
					bool constructed = false;
					try
					{
						frame = memory != null ? NativeMethods.ConstructFrame(memory) : null;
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
			public unsafe ml_CFrame* GetUnmanagedPtr()
			{
				return frame;
			}

			public unsafe ml_CFrame* GetUnmanaged()
			{
				return frame;
			}

			/// <summary>
			/// This frame times the given one (which must be this library's Frame), as a new frame.
			/// </summary>
			public virtual unsafe IFrame Multiply(IFrame frame)
			{
				// The default-constructed result gives MultiplyFrames its own 96-byte output
				// block, so neither operand is written; the cast on the argument throws for other
				// IFrame types.
				Frame result = new Frame();
				NativeMath.MultiplyFrames((double*)result.GetUnmanaged(), (double*)this.frame, (double*)((Frame)frame).GetUnmanaged());
				return result;
			}

			public virtual void Invert()
			{
				unsafe
				{ 
					frame->Invert(); 
				}
			}

			public virtual unsafe IVector3 Pos
			{
				get
				{
					if (position == null)
					{
						// The position is the first 24 bytes of the frame, so the frame pointer
						// itself is passed as the vector; the wrapper is built on the first read
						// and cached, and later reads return that same object.
						position = new Vector3((ml_CVector3*) frame);
					}

					return position;
				}
			}

			public virtual unsafe IOrientation Ori
			{
				get
				{
					if (orientation == null)
					{
						// The orientation matrix starts 24 bytes in, after the three position
						// doubles; like Pos, this wrapper is created once and cached.
						orientation = new Orientation((ml_COriMatrix*)((byte*) frame + 24));
					}

					return orientation;
				}
			}

			private unsafe void CppFinalize()
			{
				unsafe 
				{
					NativeMethods.Delete(frame);
				}
			}

			/// <summary>
			/// Frees only this frame's block; the cached Pos and Ori wrappers each allocated their
			/// own blocks in their constructors.
			/// </summary>
			protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
			{
				if (disposing)
				{
					unsafe 
					{
						NativeMethods.Delete(frame);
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
			/// Caches for Ori and Pos, null until first read.
			/// </summary>
			private Orientation orientation;
			private Vector3 position;
			private unsafe ml_CFrame* frame;
		}
	}
}
