/*
 * Holds a native TestPairSet pointer and frees it through kdistPINVOKE on Dispose or finalization,
 * but only when this wrapper owns it.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public partial class TestPairSet : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object; false means disposal only forgets the
  /// pointer.
  /// </summary>
  private bool swigCMemOwnBase;

  internal TestPairSet(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(TestPairSet obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TestPairSet() {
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
          // Cleared before the delete so a second pass cannot free the object twice.
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_TestPairSet(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
