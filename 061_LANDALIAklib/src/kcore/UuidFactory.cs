/*
 * Provides two static ways to get a uuid: one with no argument and one from a name string. Each
 * calls its own kcorePINVOKE entry and wraps the returned pointer in a uuid that owns it, so
 * callers should Dispose the result. The instance part only manages a native pointer, in the same
 * way as the other wrappers.
 */
namespace LANDALIA.klib.kcore {
using System;
using System.Runtime.InteropServices;

public class UuidFactory : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal UuidFactory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(UuidFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~UuidFactory() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // A zero handle means the wrapper is already disposed, so repeated Dispose calls return
      // without touching native memory.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kcorePINVOKE.delete_UuidFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public static uuid getUuid() {
    uuid ret = new uuid(kcorePINVOKE.UuidFactory_getUuid__SWIG_0(), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static uuid getUuid(string name) {
    uuid ret = new uuid(kcorePINVOKE.UuidFactory_getUuid__SWIG_1(name), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
}
