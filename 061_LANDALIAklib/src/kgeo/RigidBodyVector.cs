/*
 * Keeps the native RigidBodyVector pointer and ownership flag used by the list members, and
 * releases the vector through kgeoPINVOKE when owned.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public partial class RigidBodyVector : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal RigidBodyVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(RigidBodyVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~RigidBodyVector() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_RigidBodyVector(swigCPtr);
        }
        // The pointer is forgotten even when it is not owned, so later calls through this wrapper
        // pass a zero pointer instead of a released or borrowed vector.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
