/*
 * Supplies the native handle and ownership flag for TriangleSet members, including the pointer
 * that RigidBody factories pass to native code, and deletes the set when owned.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public partial class TriangleSet : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal TriangleSet(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(TriangleSet obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TriangleSet() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // A zero handle means the set was already released, so only the first Dispose does any work.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_TriangleSet(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
