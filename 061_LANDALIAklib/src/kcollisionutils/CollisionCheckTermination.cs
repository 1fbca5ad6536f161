/*
 * Holds the native termination object's handle and the flag that decides whether this wrapper
 * deletes it.
 */
namespace LANDALIA.klib.kcollisionutils {

using System;
using System.Runtime.InteropServices;

public partial class CollisionCheckTermination : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal CollisionCheckTermination(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so passing null on to a native call sends a null
  /// pointer.
  /// </summary>
  internal static HandleRef getCPtr(CollisionCheckTermination obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CollisionCheckTermination() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Runs under a lock. Clearing the flag before the delete and zeroing the handle after makes any
  /// second Dispose, or the finalizer, do nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kcollisionutilsPINVOKE.delete_CollisionCheckTermination(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
