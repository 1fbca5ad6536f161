/*
 * Wraps a native IGeometrySignalSubscriber pointer and releases it through kgeoPINVOKE when the
 * wrapper owns it.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class IGeometrySignalSubscriber : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IGeometrySignalSubscriber(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IGeometrySignalSubscriber obj) {
    // Returns the stored handle, which is zero after disposal, so native calls see a null pointer
    // for a disposed subscriber.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IGeometrySignalSubscriber() {
    Dispose(false);
  }

  public void Dispose() {
    // Frees owned native memory now rather than at garbage collection, then cancels finalization.
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_IGeometrySignalSubscriber(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
