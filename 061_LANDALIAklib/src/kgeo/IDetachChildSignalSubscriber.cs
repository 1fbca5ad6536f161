/*
 * Wraps a native IDetachChildSignalSubscriber pointer. Disposal deletes it once, and only when
 * this wrapper was created as its owner.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class IDetachChildSignalSubscriber : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IDetachChildSignalSubscriber(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    // The wrapper itself is the HandleRef owner, which keeps it alive during native calls that
    // receive the pointer.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IDetachChildSignalSubscriber obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IDetachChildSignalSubscriber() {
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
          kgeoPINVOKE.delete_IDetachChildSignalSubscriber(swigCPtr);
        }
        // After this the handle reads as zero, which every later disposal checks first.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
