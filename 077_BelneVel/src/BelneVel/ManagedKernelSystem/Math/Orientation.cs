/*
 * Wraps a native ml_COriMatrix. It can be built empty, from a native matrix (as Frame does), from
 * an EulerZYX, or from three angles through a temporary EulerZYX. Invert works in place,
 * MultiplyInverseOf returns a new matrix, and the indexer reads single elements. Dispose frees the
 * block and clears the pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using static BelneVel.ManagedKernelSystem.Math.SwigUtils;

namespace BelneVel.ManagedKernelSystem.Math 
{
	public class Orientation : global::System.IDisposable , BelneVel.KernelSystem.Math.IOrientation  {
		unsafe ml_COriMatrix* orientation;
		
		/// <summary>
		/// Builds its own 72u block from the given native matrix, so this object's memory is
		/// separate from the source it was read from.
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

		public unsafe Orientation(BelneVel.KernelSystem.Math.IEulerZYX euler) {		
		  ml_COriMatrix* p = (ml_COriMatrix*)@new(72u);
          try
          {
			  // euler must be this library's EulerZYX. Any other IEulerZYX fails the cast.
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
		
		public virtual unsafe void Invert() {
			COriMatrix_Invert(orientation);		}
		
		/// <summary>
		/// Builds the matrix from the ZYX Euler angles a, b, c in degrees.
		/// </summary>
		public unsafe Orientation(double a, double b, double c)
			: this(new EulerZYX(a, b, c)) {
		}

		/// <summary>
		/// This orientation times the inverse of ori (which must be this library's Orientation).
		/// </summary>
		public virtual unsafe BelneVel.KernelSystem.Math.IOrientation MultiplyInverseOf(BelneVel.KernelSystem.Math.IOrientation ori) {
			Orientation result = new Orientation();
			// ori must be this library's Orientation. The product is written into a freshly
			// created matrix that the caller owns.
			COriMatrix_MultiplyInverse(result.orientation, orientation, ((Orientation)ori).GetUnmanaged());
			return result;
		}

		/// <summary>
		/// The matrix element at row index1 and column index2 (0 to 2).
		/// </summary>
		public virtual unsafe double this[int index1, int index2] {
			get {
				return COriMatrix_At(orientation, index1, index2);
			}
		}

		internal unsafe ml_COriMatrix* GetUnmanaged() {
			return orientation;
		}

		/// <summary>
		/// Both disposal paths free and clear the pointer in the same way, and the null check makes
		/// a second Dispose do nothing.
		/// </summary>
		unsafe void DisposeNative() {
			if (orientation == null) return;
			@delete(orientation, 72u);
			orientation = null;
		}

		unsafe void ReleaseNative() {
			if (orientation == null) return;
			@delete(orientation, 72u);
			orientation = null;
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
