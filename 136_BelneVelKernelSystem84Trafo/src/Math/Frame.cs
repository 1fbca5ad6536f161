using System;
using System.Runtime.InteropServices;
using BelneVel.KernelSystemWrapper.Math;

namespace BelneVel.KernelSystem84.Math
{
    /// <summary>
    /// Represents a frame containing an orientation and a position
    /// </summary>
    public class Frame : IFrame, IDisposable
    {
        /// <summary>
        /// Cached copies created on first access to Pos and Ori; they hold snapshots and do not
        /// track later changes to the frame.
        /// </summary>
        private Orientation orientation; 
        private Vector3 position;
        private unsafe ml_CFrame* frame;

        /// <summary>
        /// Create a new frame
        /// </summary>
        /// <param name="orientation">The orientation of the frame</param>
        /// <param name="position">The position of the frame</param>
        public unsafe Frame(IOrientation orientation, IVector3 position)
        {
            // Both arguments must be the concrete Orientation and Vector3 types for the casts to
            // succeed.
            frame = (ml_CFrame*)Marshal.AllocHGlobal(sizeof(ml_CFrame));
            *frame = new ml_CFrame(((Orientation)orientation).GetUnmanaged(),((Vector3)position).GetUnmanaged());
        }
        
        /// <summary>
        /// Create a new frame
        /// </summary>
        public unsafe Frame()
        {
            frame = (ml_CFrame*)Marshal.AllocHGlobal(sizeof(ml_CFrame));
            *frame = new ml_CFrame();
        }

        /// <summary>
        /// Finalizer - releases the unmanaged frame
        /// </summary>
        ~Frame()
        {
            Dispose(false);
        }

        /// <summary>
        /// Returns the internal ml_CFrame pointer to access the MADA
        /// </summary>
        /// <returns></returns>
        public unsafe ml_CFrame* GetUnmanagedPtr()
        {
            return frame;
        }

        /// <summary>
        /// Returns the internal ml_CFrame pointer to access the MADA
        /// </summary>
        /// <returns></returns>
        public unsafe ml_CFrame* GetUnmanaged()
        {
            return frame;
        }

        /// <summary>
        /// Inverts the transformation
        /// </summary>
        /// <summary>
        /// This frame times the given one (which must be this library's Frame), as a new frame.
        /// </summary>
        public virtual unsafe IFrame Multiply(IFrame frame)
        {
            Frame result = new Frame();
            Module1.FrameMultiply(result.GetUnmanaged(), this.frame, ((Frame)frame).GetUnmanaged());
            return result;
        }

        public virtual unsafe void Invert()
        {
            // Inverts the native frame; the cached Pos and Ori copies are dropped so they are read
            // again from the frame.
            frame->invERT();
            position = null;
            orientation = null;
        }

        /// <summary>
        /// The position of the frame
        /// </summary>
        public virtual unsafe IVector3 Pos
        {
            get
            {
                if (position == null)
                {
                    // Treats the start of ml_CFrame as its position vector and copies it.
                    position = new Vector3((ml_CVector3*)frame);
                }
                return position;
            }
        }

        /// <summary>
        /// The orientation of the frame
        /// </summary>
        public virtual unsafe IOrientation Ori
        {
            get
            {
                if (orientation == null)
                {
                    // The orientation matrix is read at byte offset 24, directly after three
                    // 8-byte doubles of position (3 × 8 = 24); this depends on the native layout
                    // of ml_CFrame.
                    orientation = new Orientation((ml_COriMatrix*)((byte*)frame + 24));
                }
                return orientation;
            }
        }

        /// <summary>
        /// Releases the unmanaged frame
        /// </summary>
        /// <param name="disposing">true when called from Dispose</param>
        protected virtual unsafe void Dispose(bool disposing)
        {
            if (frame != null)
            {
                // The native destructor must run before the memory is freed, because the frame was
                // built by a native constructor.
                ml_CFrame.Destroy(frame);
                Marshal.FreeHGlobal((IntPtr)frame);
                frame = null;
            }
        }

        /// <summary>
        /// Releases the unmanaged frame
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
