/*
 * Wraps a native three-component vector in a 24-byte block from Module1.@new. It is built empty,
 * from components through NativeMath.Vector, or from another native vector such as a frame's
 * position. X, Y and Z only read, while the indexer reads and writes a component through
 * Module1.xd, so a set changes the native block at once. Dispose hands the block to
 * Module1.delete.
 */
using System;

namespace BelneVel.KernelSystem86.Math
{
	
	public class Vector3 : BelneVel.KernelSystemWrapper.Math.IVector3, System.IDisposable
	{
		
		private unsafe ml_CVector3* vector;
		
		/// <summary>
		/// vec stays owned by the caller; this wrapper gets its own block set up from it.
		/// </summary>
		internal unsafe Vector3(ml_CVector3* vec)
		{
			ml_CVector3* memory = (ml_CVector3*)Module1.@new(24u);
			ml_CVector3* ptr;
			try
			{
				if (memory != null)
				{
					ptr = Module1.tu(memory, vec);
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
			this.vector = ptr;
		}
		
		/// <summary>
		/// A new vector of the three components.
		/// </summary>
		public unsafe Vector3(double x, double y, double z)
			: this()
		{
			// The default constructor has already made the block; NativeMath.Vector then writes x,
			// y and z into it.
			NativeMath.Vector(this.vector, x, y, z);
		}

		public unsafe Vector3()
		{
			ml_CVector3* memory = (ml_CVector3*)Module1.@new(24u);
			ml_CVector3* ptr;
			try
			{
				if (memory != null)
				{
					ptr = Module1.tu(memory);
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
			this.vector = ptr;
		}
		
		public virtual unsafe double X
		{
			get
			{
				return *Module1.vf(this.vector);
			}
		}
		
		public virtual unsafe double Y
		{
			get
			{
				return *Module1.vg(this.vector);
			}
		}
		
		public virtual unsafe double Z
		{
			get
			{
				return *Module1.vh(this.vector);
			}
		}
		
		public virtual unsafe double this[int index]
		{
			get
			{
				// The index goes to Module1.xd without a range check here.
				return *Module1.xd((dk*)this.vector, index);
			}
			set
			{
				*Module1.xd((dk*)this.vector, index) = value;
			}
		}
		
		internal unsafe ml_CVector3* GetUnmanaged()
		{
			return this.vector;
		}
		
		internal unsafe ml_CVector3* GetUnmanagedPtr()
		{
			return this.vector;
		}
		
		private unsafe void Destruct()
		{
			Module1.delete(this.vector);
		}
		
		private unsafe void FinalDestruct()
		{
			Module1.delete(this.vector);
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
