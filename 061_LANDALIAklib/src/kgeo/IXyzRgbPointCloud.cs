/*
 * Manages a native IXyzRgbPointCloud pointer, deleting it at most once and only if this wrapper
 * owns it.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class IXyzRgbPointCloud : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IXyzRgbPointCloud(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    // A zero cPtr yields a wrapper that Dispose treats as already released.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IXyzRgbPointCloud obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IXyzRgbPointCloud() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // Locks on the wrapper so that concurrent Dispose calls see a consistent handle and flag.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_IXyzRgbPointCloud(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
