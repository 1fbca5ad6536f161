/*
 * Wraps a native IAttachChildSignalSubscriber pointer. Beyond handing out the pointer and
 * releasing it, no native calls are made here.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class IAttachChildSignalSubscriber : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IAttachChildSignalSubscriber(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    // The ownership flag decides whether disposal deletes the native subscriber or just forgets
    // the pointer.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAttachChildSignalSubscriber obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAttachChildSignalSubscriber() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Serializes disposal so that two threads calling Dispose cannot both reach the delete.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_IAttachChildSignalSubscriber(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
