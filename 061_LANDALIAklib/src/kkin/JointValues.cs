/*
 * Holds the native handle and ownership flag for JointValues. The size, get and set members are in
 * the other partial parts.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public partial class JointValues : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal JointValues(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(JointValues obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~JointValues() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Deletes an owned native object once, then zeroes the handle so later calls and the finalizer
  /// skip it.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kkinPINVOKE.delete_JointValues(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
