/*
 * Holds the native vector's handle and whether this wrapper must delete it.
 */
namespace LANDALIA.klib.kcollisionutils {

using System;
using System.Runtime.InteropServices;

public partial class CollisionCheckListVector : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal CollisionCheckListVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    // HandleRef keeps this wrapper alive while the pointer is in use by a native call.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CollisionCheckListVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CollisionCheckListVector() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock keeps the finalizer and an explicit Dispose from deleting twice. The flag is cleared
  /// before the delete and the handle zeroed after, so a later call finds a zero handle and
  /// returns.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kcollisionutilsPINVOKE.delete_CollisionCheckListVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
