/*
 * Owns a native object through a handle plus an ownership flag; the finalizer and Dispose both go
 * through Dispose(bool), which deletes the native object at most once under a lock.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class SpaceInformationPtr : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SpaceInformationPtr(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SpaceInformationPtr obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands ownership to the caller: throws if not owned, clears the flag before Dispose so that
  /// Dispose only zeros the handle without deleting, then returns the handle saved beforehand.
  /// </summary>
  internal static HandleRef swigRelease(SpaceInformationPtr obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~SpaceInformationPtr() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kplanPINVOKE.delete_SpaceInformationPtr(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public SpaceInformationPtr() : this(kplanPINVOKE.new_SpaceInformationPtr(), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
