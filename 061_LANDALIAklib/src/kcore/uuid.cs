/*
 * Wraps a native uuid object through swigCPtr. A default constructor creates an owning wrapper,
 * and internal helpers pass the pointer to native calls (getCPtr) or give up ownership
 * (swigRelease).
 */
namespace LANDALIA.klib.kcore {
using System;
using System.Runtime.InteropServices;

public class uuid : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Wrappers returned by UuidFactory.getUuid are made here with cMemoryOwn true, so disposing them
  /// deletes the native uuid.
  /// </summary>
  internal uuid(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(uuid obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(uuid obj) {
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

  ~uuid() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock makes concurrent Dispose calls run one at a time, and the owner check inside means
    // only the first one deletes.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kcorePINVOKE.delete_uuid(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public uuid() : this(kcorePINVOKE.new_uuid(), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

}
}
