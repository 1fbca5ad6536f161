/*
 * Wraps a 72-byte native 3 by 3 orientation matrix. It is built empty, from Euler angles, from
 * degrees a, b and c through NativeMath.Rotation, or from another native matrix such as the one
 * inside a Frame. Elements are read row by row as doubles, so [1, 2] is double 1 * 3 + 2 = 5, and
 * indexes are not range-checked. The matrix can be inverted in place, and MultiplyInverseOf
 * combines two orientations into a new one.
 */
using System;

namespace BelneVel.KernelSystem86.Math
{
	
	public class Orientation : BelneVel.KernelSystemWrapper.Math.IOrientation, System.IDisposable
	{
		
		private unsafe ml_COriMatrix* orientation;
		
		/// <summary>
		/// The caller keeps ownership of orientation; this wrapper gets a separate block set up
		/// from it.
		/// </summary>
		internal unsafe Orientation(ml_COriMatrix* orientation)
		{
			ml_COriMatrix* memory = (ml_COriMatrix*)Module1.@new(72u);
			ml_COriMatrix* ptr;
			try
			{
				if (memory != null)
				{
					ptr = Module1.wz(memory, orientation);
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
			this.orientation = ptr;
		}
		
		public unsafe Orientation(BelneVel.KernelSystemWrapper.Math.IEulerZYX euler)
		{
			ml_COriMatrix* memory = (ml_COriMatrix*)Module1.@new(72u);
			ml_COriMatrix* ptr;
			try
			{
				if (memory != null)
				{
					ptr = Module1.wz(memory, ((EulerZYX)euler).GetUnmanaged());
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
			this.orientation = ptr;
		}
		
		/// <summary>
		/// The orientation of the ZYX Euler angles a, b, c in degrees.
		/// </summary>
		public unsafe Orientation(double a, double b, double c)
			: this()
		{
			// The default constructor has already made the block; NativeMath.Rotation then writes
			// the rotation for a, b and c into it.
			NativeMath.Rotation(this.orientation, a, b, c);
		}

		public unsafe Orientation()
		{
			ml_COriMatrix* memory = (ml_COriMatrix*)Module1.@new(72u);
			ml_COriMatrix* ptr;
			try
			{
				if (memory != null)
				{
					ptr = Module1.wz(memory);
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
			this.orientation = ptr;
		}
		
		/// <summary>
		/// This orientation times the inverse of ori (which must be this library's Orientation).
		/// </summary>
		public virtual unsafe BelneVel.KernelSystemWrapper.Math.IOrientation MultiplyInverseOf(BelneVel.KernelSystemWrapper.Math.IOrientation ori)
		{
			Orientation result = new Orientation();
			// The other matrix is copied by value into a local, so transposing it leaves ori
			// unchanged. The transpose stands in for the inverse, which holds for a rotation
			// matrix.
			ml_COriMatrix inverse = *((Orientation)ori).GetUnmanaged();
			NativeMath.Transpose((double*)&inverse);
			NativeMath.Multiply((double*)result.GetUnmanaged(), (double*)this.orientation, (double*)&inverse);
			return result;
		}

		/// <summary>
		/// The matrix element at row index1 and column index2 (0 to 2).
		/// </summary>
		public virtual unsafe double this[int index1, int index2] => ((double*)this.orientation)[(index1 * 3) + index2];

		public virtual unsafe void Invert()
		{
			Module1.xa(this.orientation);
		}
		
		internal unsafe ml_COriMatrix* GetUnmanaged()
		{
			return this.orientation;
		}
		
		private unsafe void Destruct()
		{
			Module1.delete(this.orientation);
		}
		
		private unsafe void FinalDestruct()
		{
			Module1.delete(this.orientation);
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
