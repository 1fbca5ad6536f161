/*
 * Wraps a native ZYX Euler-angle object held in unmanaged memory. Each constructor allocates 24
 * bytes, room for three doubles, and constructs the object in place, either empty or from an
 * Orientation's native matrix. The angle properties read straight from that native object on every
 * access. GetUnmanaged hands the raw pointer to other wrappers such as Orientation. Dispose frees
 * the native block and clears the pointer, so no property may be read after it.
 */
using System;
using System.Runtime.InteropServices;
using BelneVel.KernelSystemWrapper.Math;

namespace BelneVel.KernelSystem82
{
    namespace Math
    {
        public class EulerZYX : IEulerZYX, IDisposable
        {
            /// <summary>
            /// Owned native object; null after Dispose, or when the allocation returned null.
            /// </summary>
            unsafe ml_CEulerZYX* euler;

            public unsafe EulerZYX(IOrientation ori)
            {
                unsafe
                {
                    // Allocate first, then construct in place; if the construction call throws,
                    // constructed stays false and the finally block frees the raw block so it is
                    // not leaked.
                    ml_CEulerZYX* memory = (ml_CEulerZYX*)NativeMethods.New(24u);
                    bool constructed = false;
                    try
                    {
                        // The cast means ori must be this library's Orientation; any other
                        // IOrientation throws InvalidCastException here, and the finally block
                        // then frees the block.
                        euler = memory != null ? NativeMethods.ConstructEulerZYX(memory, ((Orientation)ori).GetUnmanaged(), false) : null;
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

            public unsafe EulerZYX()
            {
                unsafe
                {
                    ml_CEulerZYX* memory = (ml_CEulerZYX*)NativeMethods.New(24u);
                    bool constructed = false;
                    try
                    {
                        euler = memory != null ? NativeMethods.ConstructEulerZYX(memory) : null;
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

			public virtual double Alpha
			{
				get { unsafe { return euler->get_A(); } }
			}

			public virtual double Beta
			{
				get { unsafe { return euler->get_B(); } }
			}

			public virtual double Gamma
			{
				get { unsafe { return euler->get_C(); } }
			}

			/// <summary>
			/// A, B and C are the angles about Z, Y and X (Alpha, Beta, Gamma) in degrees.
			/// </summary>
			public virtual double A => this.Alpha;

			public virtual double B => this.Beta;

			public virtual double C => this.Gamma;

            internal unsafe ml_CEulerZYX* GetUnmanaged()
            {
                return euler;
            }

			internal unsafe ml_CEulerZYX* GetUnmanagedPtr()
			{
				return euler;
			}

            private unsafe void CppFinalize()
            {
                unsafe 
                {
                    NativeMethods.Delete(euler);
                    euler = null;
                }
            }

            /// <summary>
            /// Both branches free the native object and end with the pointer set to null.
            /// </summary>
            protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    unsafe 
                    {
                        NativeMethods.Delete(euler);
                        euler = null;
                    }
                }
                else
                {
                    CppFinalize();
                }
            }

            /// <summary>
            /// Frees the native object at once and tells the runtime not to finalize this instance.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
    }
}
