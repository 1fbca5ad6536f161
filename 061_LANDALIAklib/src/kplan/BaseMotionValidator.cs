/*
 * Holds a native motion-validator pointer only for lifetime management. The internal constructor
 * wraps an existing pointer, and getCPtr passes it to other wrappers, giving a zero handle for
 * null. Dispose or the finalizer hands an owned pointer to delete_BaseMotionValidator once and
 * then zeroes the handle.
 */
namespace LANDALIA.klib.kplan {

using System;
using System.Runtime.InteropServices;

public class BaseMotionValidator : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal BaseMotionValidator(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(BaseMotionValidator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~BaseMotionValidator() {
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
          kplanPINVOKE.delete_BaseMotionValidator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
