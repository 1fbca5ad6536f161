/*
 * Holds a native compare-results object through a HandleRef and an ownership flag. It is created
 * with or without a CompareMethod, and the method can be changed later through setMethod. The
 * native object is released either by an explicit Dispose or, failing that, by the finalizer.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class CompareResults : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal CompareResults(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CompareResults obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose() was never called, because Dispose() suppresses finalization;
  /// Dispose(bool) does not read its flag, so both paths perform the same release.
  /// </summary>
  ~CompareResults() {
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
          kdistPINVOKE.delete_CompareResults(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The enum crosses to native code as (int)method, so the native side interprets CompareMethod
  /// members by their numeric values.
  /// </summary>
  public CompareResults(CompareMethod method) : this(kdistPINVOKE.new_CompareResults__SWIG_0((int)method), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public CompareResults() : this(kdistPINVOKE.new_CompareResults__SWIG_1(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setMethod(CompareMethod method) {
    kdistPINVOKE.CompareResults_setMethod(swigCPtr, (int)method);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
