/*
 * Carries the native StringVector handle used by its size query and frees the vector through
 * kgeoPINVOKE when this wrapper owns it.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public partial class StringVector : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal StringVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(StringVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~StringVector() {
    Dispose(false);
  }

  public void Dispose() {
    // Runs the same release as the finalizer, then cancels finalization.
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // Repeated Dispose calls find a zero handle and skip the delete.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_StringVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
