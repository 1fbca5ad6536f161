using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using static BelneVel.ManagedKernelSystem.Math.SwigUtils;

namespace BelneVel.ManagedKernelSystem.Math 
{
	public class Orientation : global::System.IDisposable , BelneVel.KernelSystem.Math.IOrientation  {
		/// <summary>
		/// Native 3-by-3 orientation matrix, 72 bytes.
		/// </summary>
		unsafe ml_COriMatrix* orientation;
		
		/// <summary>
		/// Copies the matrix at the given address into a new block, so the new object does not
		/// alias the source.
		/// </summary>
		internal unsafe Orientation(ml_COriMatrix* orientation) {		
		  ml_COriMatrix* p = (ml_COriMatrix*)@new(72u);
          try
          {
			  this.orientation = (p != null) ? COriMatrix_Create(p, orientation) : null;
		  }
          catch
          {
              @delete(p, 72u);
              throw;
          }
		}

		/// <summary>
		/// Builds the matrix from Euler angles; the argument must be the concrete EulerZYX type.
		/// </summary>
		public unsafe Orientation(BelneVel.KernelSystem.Math.IEulerZYX euler) {		
		  ml_COriMatrix* p = (ml_COriMatrix*)@new(72u);
          try
          {
			  orientation = (p != null) ? COriMatrix_Create(p, ((BelneVel.ManagedKernelSystem.Math.EulerZYX)euler).GetUnmanaged()) : null;
		  }
          catch
          {
              @delete(p, 72u);
              throw;
          }
		}

		public unsafe Orientation() {		
		  ml_COriMatrix* p = (ml_COriMatrix*)@new(72u);
          try
          {
			  orientation = (p != null) ? COriMatrix_Create(p) : null;
		  }
          catch
          {
              @delete(p, 72u);
              throw;
          }
		}
		
		/// <summary>
		/// Inverts in place, changing this object rather than returning a new one.
		/// </summary>
		public virtual unsafe void Invert() {
			COriMatrix_Invert(orientation);		}
		
		internal unsafe ml_COriMatrix* GetUnmanaged() {
			return orientation;
		}

		/// <summary>
		/// Frees with delete only, matching the 24/72-byte blocks of the other math wrappers.
		/// </summary>
		unsafe void DisposeNative() {
			@delete(orientation, 72u);
		}

		unsafe void ReleaseNative() {
			@delete(orientation, 72u);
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
