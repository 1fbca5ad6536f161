/*
 * Wraps a native node-handler pointer for managed code. The constructor stores the pointer and
 * whether this wrapper owns it. Dispose or the finalizer releases it once. get_call_operator
 * returns a traversal handler object built from a native call.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class INodeHandler : IDisposable {
  /// <summary>
  /// Handle to the native object; HandleRef keeps this wrapper reachable while a native call that
  /// uses it is running.
  /// </summary>
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal INodeHandler(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(INodeHandler obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~INodeHandler() {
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
          kgeoPINVOKE.delete_INodeHandler(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public PreorderTraversalHandler get_call_operator() {
    // The result is wrapped as owning, with no check for a zero pointer before wrapping.
    PreorderTraversalHandler ret = new PreorderTraversalHandler(kgeoPINVOKE.INodeHandler_get_call_operator(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
