/*
 * Holds the native handle and the ownership flag for Context. Its other partial parts use swigCPtr
 * to reach the native object.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public partial class Context : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper must delete the native context. It is cleared before the delete
  /// call, so the delete runs at most once even if Dispose is called again.
  /// </summary>
  private bool swigCMemOwnBase;

  internal Context(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Context obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Context() {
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
          kkinPINVOKE.delete_Context(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
