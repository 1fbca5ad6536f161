/*
 * Wraps a native ml_CFrame that pairs a position vector, in its first 24 bytes, with an
 * orientation matrix starting at byte 24. Position and Orientation build managed Vector3 and
 * Orientation copies of those parts on first read and cache them. X, Y and Z read through the
 * cached vector, while A, B and C convert the cached orientation to ZYX Euler angles on every
 * read. Invert changes the native frame and drops both caches so the next read copies the new
 * values. Multiply and Clone return new frames.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using static BelneVel.ManagedKernelSystem.Math.SwigUtils;

namespace BelneVel.ManagedKernelSystem.Math 
{
	public class Frame : global::System.IDisposable, BelneVel.KernelSystem.Math.IFrame {
		/// <summary>
		/// Cached copies from the Position and Orientation getters. They are null until first read
		/// and are reset by Invert.
		/// </summary>
		Orientation orientation;
		Vector3 position;
		unsafe ml_CFrame* frame;
		
		/// <summary>
		/// Both arguments must be this library's Orientation and Vector3, since their native
		/// pointers are passed to CFrame_Create.
		/// </summary>
		public unsafe Frame(BelneVel.KernelSystem.Math.IOrientation orientation, 
			                BelneVel.KernelSystem.Math.IVector3 position) 
		{		
			ml_CFrame* frame_;
			ml_CFrame* p = (ml_CFrame*)@new(96u);
			try
			{
				frame_ = (p != null) ? CFrame_Create(p, 
				((BelneVel.ManagedKernelSystem.Math.Orientation)orientation).GetUnmanaged(),
				((BelneVel.ManagedKernelSystem.Math.Vector3)position).GetUnmanaged())
				: null;
			}
			catch
			{
				@delete(p, 96u);
				throw;
			}
			frame = frame_;
		}

		public unsafe Frame()
		{
			ml_CFrame* frame_;
			ml_CFrame* p = (ml_CFrame*)@new(96u);
            try
            {
                frame_ = (p != null) ? CFrame_Create(p)
                : null;
            }
            catch
            {
                @delete(p, 96u);
                throw;
            }
			frame = frame_;
		}

		public unsafe ml_CFrame* GetUnmanagedPtr()
		{
            return frame;
		}

		public unsafe ml_CFrame* GetUnmanaged()
		{
			return frame;
		}

		public virtual unsafe void Invert()
		{
			// The caches must be cleared after the native invert because they are copies. Without
			// this, Position and Orientation would keep returning the values from before the
			// inversion.
			CFrame_Invert(frame);
			position = null;
			orientation = null;
		}

        public virtual BelneVel.KernelSystem.Math.IFrame Clone()
        {
            // Clone passes the current position and orientation, read or cached, and the new frame
            // gets its own native object.
            return new Frame(Orientation, Position);
        }
        
        /// <summary>
        /// This frame times the given one (which must be this library's Frame), as a new frame.
        /// </summary>
        public virtual unsafe BelneVel.KernelSystem.Math.IFrame Multiply(BelneVel.KernelSystem.Math.IFrame frame)
        {
            Frame result = new Frame();
            // The parameter named frame hides the field, hence this.frame for the left operand.
            // The product is written into a new empty frame.
            CFrame_Multiply(result.GetUnmanaged(), this.frame, ((Frame)frame).GetUnmanaged());
            return result;
        }

        public virtual unsafe BelneVel.KernelSystem.Math.IVector3 Position 
        {
            get
            {
                if (position == null)
                {
                    // The frame's first 24 bytes are read as a vector, and that vector is copied,
                    // so Invert clears the cached value.
                    position = new Vector3((ml_CVector3*)frame);
                }

                return position;
            }
        }

        public virtual unsafe BelneVel.KernelSystem.Math.IOrientation Orientation
        {
            get
            {
                if (orientation == null)
                {
                    // The orientation matrix starts 24 bytes in, right after the position vector,
                    // and is copied into a separately allocated Orientation.
                    orientation = new Orientation((ml_COriMatrix*)((byte*)frame + 24));
                }

                return orientation;
            }
        }
        
        public virtual double X
		{
			get
			{
				return Position.X;
			}
		}
		
		public virtual double Y
		{
			get
			{
				return Position.Y;
			}
		}
		
		public virtual double Z
		{
			get
			{
				return Position.Z;
			}
		}

		public virtual double A
		{
			get
			{
                // Each read builds a new EulerZYX from the orientation and reads one angle, so
                // reading A, B and C runs the conversion three times.
                return new EulerZYX(this.Orientation).A;
            }
		}
		
		public virtual double B
		{
			get
			{
                return new EulerZYX(this.Orientation).B;
            }
		}
		
		public virtual double C
		{
			get
			{
                return new EulerZYX(this.Orientation).C;
            }
		}

		void DisposeNative() {
			ReleaseNative();
		}

		/// <summary>
		/// CFrame_Destroy runs before the memory is freed, and the cleared field makes repeated
		/// Dispose calls do nothing.
		/// </summary>
		unsafe void ReleaseNative() {
			if (frame != null) {
				CFrame_Destroy(frame);
                @delete(frame, 96u);
                frame = null;
            }
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (disposing) {
				DisposeNative();
			} else {
				ReleaseNative();
			}
		}
		
		public void Dispose() {
			Dispose(true);
			global::System.GC.SuppressFinalize(this);
		}

	}
	
}

[StructLayout(LayoutKind.Sequential, Size = 96), NativeCppClass, UnsafeValueType]
public struct ml_CFrame
{
    [SpecialName]
    public static unsafe void MarshalCopy(ml_CFrame* target, ml_CFrame* source)
    {
        CFrame_Create(target, source);
    }
    [SpecialName]
    public static unsafe void MarshalDestroy(ml_CFrame* target)
    {
        CFrame_Destroy(target);
    }
}
