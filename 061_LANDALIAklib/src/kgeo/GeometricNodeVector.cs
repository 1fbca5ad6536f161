/*
 * Carries the native GeometricNodeVector handle and ownership flag used by the list members, and
 * frees the vector through kgeoPINVOKE when owned.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public partial class GeometricNodeVector : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// The public constructor sets this to true, so vectors created from managed code are deleted on
  /// disposal.
  /// </summary>
  private bool swigCMemOwnBase;

  internal GeometricNodeVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(GeometricNodeVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~GeometricNodeVector() {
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
          kgeoPINVOKE.delete_GeometricNodeVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
