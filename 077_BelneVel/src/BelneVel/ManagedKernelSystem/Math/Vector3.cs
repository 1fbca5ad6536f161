/*
 * Wraps a native ml_CVector3 of three doubles. It can be built empty, from components, or from a
 * native vector (as Frame does for its position). Components are read through pointers returned by
 * native accessors, and the indexer can also write through them. Dispose runs CVector3_Destroy and
 * frees the block once.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using static BelneVel.ManagedKernelSystem.Math.SwigUtils;

namespace BelneVel.ManagedKernelSystem.Math 
{
	public class Vector3 : global::System.IDisposable, BelneVel.KernelSystem.Math.IVector3 {
		unsafe ml_CVector3* vector;
		
		internal unsafe Vector3(ml_CVector3* vec) {		
          ml_CVector3* p = (ml_CVector3*)@new(24u);
          try
          {
              // If Create throws, the block from @new is freed before rethrowing.
              vector = (p != null) ? CVector3_Create(p, vec) : null;
          }
          catch
          {
              @delete(p, 24u);
              throw;
          }
		}
		
		/// <summary>
		/// A new vector of the three components.
		/// </summary>
		public unsafe Vector3(double x, double y, double z) : this() {
			*CVector3_GetX(vector) = x;
			*CVector3_GetY(vector) = y;
			*CVector3_GetZ(vector) = z;
		}

		public unsafe Vector3() {		
          ml_CVector3* p = (ml_CVector3*)@new(24u);
          try
          {
              vector = (p != null) ? CVector3_Create(p) : null;
          }
          catch
          {
              @delete(p, 24u);
              throw;
          }
		}
		
		public virtual unsafe double X {
			get {
				return *CVector3_GetX(vector);				
			}
		}
		
		public virtual unsafe double Y {
			get {
				return *CVector3_GetY(vector);				
			}
		}
		
		public virtual unsafe double Z {
			get {
				return *CVector3_GetZ(vector);				
			}
		}
		
		public virtual unsafe double this[int index] {
			get {
				// Reads and writes go through the pointer returned by CVector3_At, so a write
				// changes the native vector directly.
				return *CVector3_At(vector, index);				
			}
			set {
                *CVector3_At(vector, index) = value;
			}
		}

		internal unsafe ml_CVector3* GetUnmanaged() {
			return vector;
		}

		internal unsafe ml_CVector3* GetUnmanagedPtr()
		{
			return vector;
		}

		void DisposeNative() {
			ReleaseNative();
		}

		unsafe void ReleaseNative() {
			if (vector != null) {
				CVector3_Destroy(vector);
                @delete(vector, 24u);
                vector = null;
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
