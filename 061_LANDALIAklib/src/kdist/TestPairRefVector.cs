/*
 * Stores the native vector's handle with its ownership flag, and releases the vector once through
 * Dispose or the finalizer.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public partial class TestPairRefVector : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal TestPairRefVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null vector maps to a zero handle.
  /// </summary>
  internal static HandleRef getCPtr(TestPairRefVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TestPairRefVector() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Ownership is cleared before the delete and the handle zeroed after, so a repeated call finds
  /// nothing to do.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_TestPairRefVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
