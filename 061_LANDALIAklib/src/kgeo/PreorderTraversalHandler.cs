/*
 * Wraps a native preorder-traversal handler that is invoked with one geometric node at a time
 * through call.
 */
namespace LANDALIA.klib.kgeo {
  using System;
  using System.Runtime.InteropServices;
  using LANDALIA.klib.kcore;

public class PreorderTraversalHandler : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal PreorderTraversalHandler(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PreorderTraversalHandler obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands the native pointer over to a new owner. It throws unless this wrapper owns the object,
  /// then clears the flag, so that Dispose zeroes the handle without deleting. Finally it returns
  /// the saved handle. A null argument gives a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(PreorderTraversalHandler obj) {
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

  ~PreorderTraversalHandler() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kgeoPINVOKE.delete_PreorderTraversalHandler(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Builds a new owned native object from arg0; a null argument passes a zero pointer.
  /// </summary>
  public PreorderTraversalHandler(PreorderTraversalHandler arg0) : this(kgeoPINVOKE.new_PreorderTraversalHandler(getCPtr(arg0)), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public void call(GeometricNode arg0) {
    kgeoPINVOKE.PreorderTraversalHandler_call(swigCPtr, GeometricNode.getCPtr(arg0));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

}
}
