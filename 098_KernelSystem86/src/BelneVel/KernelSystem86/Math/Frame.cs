/*
 * Wraps a 96-byte native frame. Its first 24 bytes are the position vector and the next 72 are the
 * orientation matrix, matching the block sizes that Vector3 and Orientation allocate. Frames are
 * built empty, from an orientation and a position, or from another native frame, all through
 * Module1.tq. They can be combined with Multiply or inverted in place. Pos and Ori create their
 * wrapper objects on first use from those offsets and keep them until Invert drops them.
 */
using System;

namespace BelneVel.KernelSystem86.Math
{
	
	public class Frame : BelneVel.KernelSystemWrapper.Math.IFrame, System.IDisposable
	{
		
		private Orientation orientation;
		
		private Vector3 position;
		
		private unsafe ml_CFrame* frame;
		
		public unsafe Frame(BelneVel.KernelSystemWrapper.Math.IOrientation orientation, BelneVel.KernelSystemWrapper.Math.IVector3 position)
		{
			ml_CFrame* memory = (ml_CFrame*)Module1.@new(96u);
			ml_CFrame* ptr;
			try
			{
				if (memory != null)
				{
					// Both arguments must be this library's Orientation and Vector3, or the casts
					// throw InvalidCastException.
					ptr = Module1.tq(memory, ((Orientation)orientation).GetUnmanaged(), ((Vector3)position).GetUnmanaged());
				}
				else
				{
					ptr = null;
				}
			}
			catch
			{
				Module1.delete(memory);
				throw;
			}
			this.frame = ptr;
		}
		
		/// <summary>
		/// frame stays owned by the caller; this wrapper gets its own 96-byte block set up from it.
		/// </summary>
		public unsafe Frame(ml_CFrame* frame)
		{
			ml_CFrame* memory = (ml_CFrame*)Module1.@new(96u);
			ml_CFrame* ptr;
			try
			{
				if (memory != null)
				{
					ptr = Module1.tq(memory, frame);
				}
				else
				{
					ptr = null;
				}
			}
			catch
			{
				Module1.delete(memory);
				throw;
			}
			this.frame = ptr;
		}
		
		public unsafe Frame()
		{
			ml_CFrame* memory = (ml_CFrame*)Module1.@new(96u);
			ml_CFrame* ptr;
			try
			{
				if (memory != null)
				{
					ptr = Module1.tq(memory);
				}
				else
				{
					ptr = null;
				}
			}
			catch
			{
				Module1.delete(memory);
				throw;
			}
			this.frame = ptr;
		}
		
		public unsafe ml_CFrame* GetUnmanagedPtr()
		{
			return this.frame;
		}
		
		public unsafe ml_CFrame* GetUnmanaged()
		{
			return this.frame;
		}
		
		/// <summary>
		/// This frame times the given one (which must be this library's Frame), as a new frame.
		/// </summary>
		public virtual unsafe BelneVel.KernelSystemWrapper.Math.IFrame Multiply(BelneVel.KernelSystemWrapper.Math.IFrame frame)
		{
			Frame result = new Frame();
			// The product goes into a fresh frame, so neither operand changes; frame must be this
			// library's Frame, or the cast throws.
			Module1.FrameMultiply(result.GetUnmanaged(), this.frame, ((Frame)frame).GetUnmanaged());
			return result;
		}

		public virtual unsafe void Invert()
		{
			// Inverts the frame in place; the cached Pos and Ori copies are dropped so they are
			// read again from the frame.
			Module1.wy(this.frame);
			this.position = null;
			this.orientation = null;
		}
		
		public virtual unsafe BelneVel.KernelSystemWrapper.Math.IVector3 Pos
		{
			get
			{
				if (this.position == null)
				{
					// The Vector3 gets its own native block set up from the frame's first 24
					// bytes, and its X, Y and Z read that block rather than the frame.
					this.position = new Vector3((ml_CVector3*)this.frame);
				}
				return this.position;
			}
		}
		
		public virtual unsafe BelneVel.KernelSystemWrapper.Math.IOrientation Ori
		{
			get
			{
				if (this.orientation == null)
				{
					// Offset 24 skips the 24-byte position vector and lands on the 72-byte
					// orientation matrix.
					this.orientation = new Orientation((ml_COriMatrix*)((byte*)this.frame + 24));
				}
				return this.orientation;
			}
		}
		
		private unsafe void Destruct()
		{
			Module1.delete(this.frame);
			this.frame = null;
		}
		
		private unsafe void FinalDestruct()
		{
			Module1.delete(this.frame);
			this.frame = null;
		}
		
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.Destruct();
				return;
			}
			this.FinalDestruct();
		}
		
		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
