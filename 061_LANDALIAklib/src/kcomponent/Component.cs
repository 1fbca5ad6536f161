/*
 * Wraps a native component by handle. If this wrapper owns it, the component is deleted at most
 * once, through Dispose or, if that never ran, through the finalizer.
 */
namespace LANDALIA.klib.kcomponent {

using System;
using System.Runtime.InteropServices;

public class Component : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal Component(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Null maps to a zero handle for native calls.
  /// </summary>
  internal static HandleRef getCPtr(Component obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Component() {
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
          kcomponentPINVOKE.delete_Component(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
