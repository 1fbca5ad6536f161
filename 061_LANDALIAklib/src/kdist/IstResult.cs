/*
 * Wraps a native result record holding a distance, a lowest-level flag and two indices behind a
 * managed object that keeps the native pointer in a HandleRef. Every property getter and setter
 * forwards to a native accessor on that pointer, then rethrows any exception the native side left
 * pending. The ownership flag decides whether Dispose or the finalizer deletes the native object;
 * after disposal the handle is zero and later property calls pass a zero pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kdist {
  
public class IstResult : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  /// <summary>
  /// cMemoryOwn true makes this wrapper responsible for deleting the native object; false leaves
  /// deletion to whoever owns the pointer.
  /// </summary>
  internal IstResult(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    // A HandleRef keeps this wrapper reachable while the pointer is inside a native call, so the
    // finalizer cannot run in the middle of that call.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IstResult obj) {
    // A null wrapper maps to a zero pointer, so the native side receives a null pointer instead of
    // this line throwing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IstResult() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Native memory is already released here, so the finalizer would have nothing left to do.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock stops two concurrent Dispose calls from both reaching the delete.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          // The flag is cleared before deleting, so a repeated call never deletes the same object
          // twice.
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_IstResult(swigCPtr);
        }
        // The handle is reset even for a non-owning wrapper, so it no longer points at memory it
        // does not control.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public IstResult() : this(kdistPINVOKE.new_IstResult__SWIG_0(), true) {
    // A native error recorded during construction is rethrown here as a managed exception.
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public IstResult(double distance, bool lowestLevel, uint firstIndex, uint secondIndex) : this(kdistPINVOKE.new_IstResult__SWIG_1(distance, lowestLevel, firstIndex, secondIndex), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public double distance {
    set {
      kdistPINVOKE.IstResult_distance_set(swigCPtr, value);
      if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = kdistPINVOKE.IstResult_distance_get(swigCPtr);
      if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool lowestLevel {
    set {
      kdistPINVOKE.IstResult_lowestLevel_set(swigCPtr, value);
      if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = kdistPINVOKE.IstResult_lowestLevel_get(swigCPtr);
      if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint firstIndex {
    set {
      kdistPINVOKE.IstResult_firstIndex_set(swigCPtr, value);
      if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = kdistPINVOKE.IstResult_firstIndex_get(swigCPtr);
      if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint secondIndex {
    set {
      kdistPINVOKE.IstResult_secondIndex_set(swigCPtr, value);
      if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = kdistPINVOKE.IstResult_secondIndex_get(swigCPtr);
      if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
