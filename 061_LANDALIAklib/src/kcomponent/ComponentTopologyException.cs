/*
 * Wraps a native topology-error object behind a managed handle so C# code can construct, copy and
 * release it. Each public constructor obtains a pointer from a native factory and keeps it as
 * owned, then checks for a pending native error and rethrows it. Dispose and the finalizer delete
 * the native object at most once, while swigRelease passes ownership to a caller. The type
 * implements only IDisposable, not System.Exception, so it cannot appear in a C# throw statement.
 */
namespace LANDALIA.klib.kcomponent {

using System;
using System.Runtime.InteropServices;

public class ComponentTopologyException : IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// Decides whether Dispose calls the native delete; cleared once the object has been freed or
  /// handed over.
  /// </summary>
  protected bool swigCMemOwn;

  internal ComponentTopologyException(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(ComponentTopologyException obj) {
    // Turns a null wrapper into a zero handle, so native code sees a null pointer.
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Throws if this wrapper does not own its object. Otherwise it drops ownership first, so the
  /// Dispose that follows only blanks the handle. The caller then holds the only live HandleRef to
  /// the native object.
  /// </summary>
  internal static System.Runtime.InteropServices.HandleRef swigRelease(ComponentTopologyException obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new global::System.ApplicationException("Cannot release ownership as memory is not owned");
      global::System.Runtime.InteropServices.HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
    }
  }

  ~ComponentTopologyException() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Locking and the zero-handle test mean a double Dispose, or a finalizer racing an explicit
    // Dispose, deletes the native object only once.
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kcomponentPINVOKE.delete_ComponentTopologyException(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
    }
  }

  public ComponentTopologyException() : this(kcomponentPINVOKE.new_ComponentTopologyException__SWIG_0(), true) {
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public ComponentTopologyException(string message) : this(kcomponentPINVOKE.new_ComponentTopologyException__SWIG_1(message), true) {
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public ComponentTopologyException(ComponentTopologyException other) : this(kcomponentPINVOKE.new_ComponentTopologyException__SWIG_2(ComponentTopologyException.getCPtr(other)), true) {
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
