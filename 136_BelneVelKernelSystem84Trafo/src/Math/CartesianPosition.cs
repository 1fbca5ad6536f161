using System;
using System.Runtime.InteropServices;
using BelneVel.KernelSystemWrapper.Math;
using BelneVel.KernelSystemWrapper.Mada;

namespace BelneVel.KernelSystem84.Math
{
    /// <summary>
    /// Cartesian position based on doubles, representing a position and an orientation.
    /// </summary>
    public class CartesianPosition : ICartesianPosition, IDisposable
    {
        /// <summary>
        /// Owns a native CCartesianPosition that must be destroyed before its memory is freed.
        /// </summary>
        private unsafe CCartesianPosition* position;

        public unsafe CartesianPosition()
        {
            // Every field starts at the kernel's invalid markers, twelve doubles and two ints, so
            // unset values can be distinguished from real ones.
            position = (CCartesianPosition*)Marshal.AllocHGlobal(sizeof(CCartesianPosition));
            *position = new CCartesianPosition(CMadaWForCSharp.DInvalid(), CMadaWForCSharp.DInvalid(), CMadaWForCSharp.DInvalid(), CMadaWForCSharp.DInvalid(), CMadaWForCSharp.DInvalid(), CMadaWForCSharp.DInvalid(), CMadaWForCSharp.IInvalid(), CMadaWForCSharp.IInvalid(), CMadaWForCSharp.DInvalid(), CMadaWForCSharp.DInvalid(), CMadaWForCSharp.DInvalid(), CMadaWForCSharp.DInvalid(), CMadaWForCSharp.DInvalid(), CMadaWForCSharp.DInvalid());
        }

        /// <summary>
        /// Finalizer - releases the unmanaged cartesian position
        /// </summary>
        ~CartesianPosition()
        {
            Dispose(false);
        }

        /// <summary>
        /// Get the unmanaged pointer to the cartesian position
        /// </summary>
        public unsafe CCartesianPosition* GetUnmanagedPtr()
        {
            return position;
        }

        /// <summary>
        /// Get the underlying cartesian position
        /// </summary>
        public unsafe CCartesianPosition* GetUnmanaged()
        {
            return position;
        }

        /// <summary>
        /// Returns the position represented as translation
        /// </summary>
        public virtual unsafe IFrame Position
        {
            get 
            {
                // Returns a new Frame on each call, which the caller owns and must dispose.
                Frame pos = new Frame();
                position->getPosition(pos.GetUnmanaged());
                return pos;
            }
        }

        /// <summary>
        /// Releases the unmanaged cartesian position
        /// </summary>
        /// <param name="disposing">true when called from Dispose</param>
        public virtual unsafe int Status
        {
            get { return position->GetStatus(); }
        }

        public virtual unsafe int Turn
        {
            get { return position->GetTurn(); }
        }

        /// <summary>
        /// The external axes that are set, keyed by their number (0 for E1).
        /// </summary>
        public virtual unsafe System.Collections.Generic.Dictionary<int, double> ExternalAxisPositions
        {
            get
            {
                var values = new System.Collections.Generic.Dictionary<int, double>();
                for (int i = 0; i < 6; i++)
                {
                    double value = position->GetExternalAxis(i);
                    if (value != CMadaWForCSharp.DInvalid())
                    {
                        values.Add(i, value);
                    }
                }

                return values;
            }
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            if (position != null)
            {
                // Runs the native destructor before freeing, matching the native constructor used
                // in the constructor.
                CCartesianPosition.Destroy(position);
                Marshal.FreeHGlobal((IntPtr)position);
                position = null;
            }
        }

        /// <summary>
        /// Releases the unmanaged cartesian position
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
