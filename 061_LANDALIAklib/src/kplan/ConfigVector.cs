/*
 * Owns or merely refers to a native vector of configurations, as the constructor's flag decides.
 * Dispose and the finalizer delete it at most once and then zero the handle. getCPtr lets other
 * wrappers pass it, turning null into a zero pointer.
 */
namespace LANDALIA.klib.kplan {

using System;
using System.Runtime.InteropServices;

public class ConfigVector : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ConfigVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ConfigVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ConfigVector() {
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
          kplanPINVOKE.delete_ConfigVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
