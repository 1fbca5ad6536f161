/*
 * Holds a native ZYX Euler angle set in a 24-byte block from Module1.@new. The object is built
 * empty or from an Orientation. It is read through Alpha, Beta and Gamma, which A, B and C repeat,
 * and released by Dispose. If the native setup throws, the block goes to Module1.delete and the
 * exception propagates to the caller.
 */
using System;

namespace BelneVel.KernelSystem86.Math
{
	
	public class EulerZYX : BelneVel.KernelSystemWrapper.Math.IEulerZYX, System.IDisposable
	{
		
		private unsafe ml_CEulerZYX* euler;
		
		public unsafe EulerZYX(BelneVel.KernelSystemWrapper.Math.IOrientation ori)
		{
			ml_CEulerZYX* ptr = (ml_CEulerZYX*)Module1.@new(24u);
			ml_CEulerZYX* constructed;
			try
			{
				if (ptr != null)
				{
					// ori must be this library's Orientation; the cast throws InvalidCastException
					// for any other IOrientation.
					constructed = Module1.wt(ptr, ((Orientation)ori).GetUnmanaged(), false);
				}
				else
				{
					constructed = null;
				}
			}
			catch
			{
				Module1.delete(ptr);
				throw;
			}
			this.euler = constructed;
		}
		
		public unsafe EulerZYX()
		{
			ml_CEulerZYX* ptr = (ml_CEulerZYX*)Module1.@new(24u);
			ml_CEulerZYX* constructed;
			try
			{
				if (ptr != null)
				{
					constructed = Module1.wt(ptr);
				}
				else
				{
					constructed = null;
				}
			}
			catch
			{
				Module1.delete(ptr);
				throw;
			}
			this.euler = constructed;
		}
		
		public virtual unsafe double Alpha
		{
			get
			{
				return Module1.wu(this.euler);
			}
		}
		
		public virtual unsafe double Beta
		{
			get
			{
				return Module1.wv(this.euler);
			}
		}
		
		public virtual unsafe double Gamma
		{
			get
			{
				return Module1.ww(this.euler);
			}
		}
		
		/// <summary>
		/// A, B and C are the angles about Z, Y and X (Alpha, Beta, Gamma) in degrees.
		/// </summary>
		public virtual double A => this.Alpha;

		public virtual double B => this.Beta;

		public virtual double C => this.Gamma;

		internal unsafe ml_CEulerZYX* GetUnmanaged()
		{
			return this.euler;
		}
		
		internal unsafe ml_CEulerZYX* GetUnmanagedPtr()
		{
			return this.euler;
		}
		
		/// <summary>
		/// Both release paths clear the pointer after deleting, so GetUnmanaged and GetUnmanagedPtr
		/// return null once the object is disposed.
		/// </summary>
		private unsafe void Destruct()
		{
			Module1.delete(this.euler);
			this.euler = null;
		}
		
		private unsafe void FinalDestruct()
		{
			Module1.delete(this.euler);
			this.euler = null;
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
