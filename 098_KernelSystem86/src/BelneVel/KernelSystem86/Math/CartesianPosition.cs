/*
 * Wraps a native cartesian position kept in unmanaged memory that this object allocates and frees.
 * Each constructor allocates a 112-byte block and builds the native object in it, either from
 * another native position or with every field set to the kernel's invalid markers. The properties
 * read through the stored pointer, so they work only until Dispose clears it.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using BelneVel.KernelSystemWrapper.Mada;
using BelneVel.KernelSystemWrapper.Math;

namespace BelneVel.KernelSystem86.Math
{
    public class CartesianPosition : ICartesianPosition, IDisposable
    {
        /// <summary>
        /// The owned native object; null when allocation returned null or after Dispose.
        /// </summary>
        private unsafe CCartesianPosition* position;

        public unsafe CartesianPosition(CCartesianPosition* position)
        {
            // If New returns null, nothing is constructed and the pointer stays null; if
            // construction throws, the block is freed before the exception propagates.
            CCartesianPosition* memory = (CCartesianPosition*)NativeMethods.New(112u);
            try
            {
                this.position = memory != null ? NativeMethods.ConstructCartesianPosition(memory, position) : null;
            }
            catch
            {
                NativeMethods.Delete(memory);
                throw;
            }
        }

        public unsafe CartesianPosition()
        {
            CCartesianPosition* memory = (CCartesianPosition*)NativeMethods.New(112u);
            try
            {
                // Every double argument is DInvalid and the two int arguments IInvalid, so a
                // default position reads as unset, which the external axis getter depends on.
                this.position = memory != null
                    ? NativeMethods.ConstructCartesianPosition(memory, NativeMethods.DInvalid(), NativeMethods.DInvalid(),
                        NativeMethods.DInvalid(), NativeMethods.DInvalid(), NativeMethods.DInvalid(), NativeMethods.DInvalid(),
                        NativeMethods.IInvalid(), NativeMethods.IInvalid(), NativeMethods.DInvalid(), NativeMethods.DInvalid(),
                        NativeMethods.DInvalid(), NativeMethods.DInvalid(), NativeMethods.DInvalid(), NativeMethods.DInvalid())
                    : null;
            }
            catch
            {
                NativeMethods.Delete(memory);
                throw;
            }
        }

        /// <summary>
        /// Both accessors return the owned pointer itself; callers must not free it or use it after
        /// Dispose.
        /// </summary>
        public unsafe CCartesianPosition* GetUnmanagedPtr()
        {
            return this.position;
        }

        public unsafe CCartesianPosition* GetUnmanaged()
        {
            return this.position;
        }

        public virtual unsafe IFrame Position
        {
            get
            {
                // A new Frame is created on each read and filled by the native object.
                Frame position = new Frame();
                this.position->GetPos(position.GetUnmanaged());
                return position;
            }
        }

        public virtual unsafe int Status => this.position->GetStatus();

        public virtual unsafe int Turn => this.position->GetTurn();

        /// <summary>
        /// The external axes that are set, keyed by their number (0 for E1).
        /// </summary>
        public virtual unsafe System.Collections.Generic.Dictionary<int, double> ExternalAxisPositions
        {
            get
            {
                var values = new System.Collections.Generic.Dictionary<int, double>();
                // Reads the six external axis slots; for example, if only slots 0 and 2 differ
                // from DInvalid, the result is {0: value, 2: value}.
                for (int i = 0; i < 6; i++)
                {
                    double value = this.position->GetExternalAxis(i);
                    if (value != NativeMethods.DInvalid())
                    {
                        values.Add(i, value);
                    }
                }

                return values;
            }
        }

        private unsafe void ReleaseNative()
        {
            NativeMethods.Delete(this.position);
        }

        // Implement IDisposable
        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches free the same pointer, which is then cleared, so a second Dispose
            // frees nothing.
            if (disposing)
                NativeMethods.Delete(this.position);
            else
                ReleaseNative();
            this.position = null;
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
