/*
 * Wraps a native SqrdEuclidean that is also handed to its Metric base through an upcast pointer;
 * it is built empty or from another instance, directly or through createRef, and each path
 * rethrows any pending native exception.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class SqrdEuclidean : Metric {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal SqrdEuclidean(IntPtr cPtr, bool cMemoryOwn) : base(kplanPINVOKE.SqrdEuclidean_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SqrdEuclidean obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Releases this class's own pointer, if owned, before base.Dispose releases the upcast one; the
  /// lock and the zeroed handle make a repeat call skip the delete.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kplanPINVOKE.delete_SqrdEuclidean(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public SqrdEuclidean() : this(kplanPINVOKE.new_SqrdEuclidean__SWIG_0(), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public SqrdEuclidean(SqrdEuclidean src) : this(kplanPINVOKE.new_SqrdEuclidean__SWIG_1(SqrdEuclidean.getCPtr(src)), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// createRef returns null instead of a wrapper when native code yields a zero pointer; the
  /// constructors, by contrast, always produce an object.
  /// </summary>
  public static SqrdEuclidean createRef() {
    IntPtr cPtr = kplanPINVOKE.SqrdEuclidean_createRef__SWIG_0();
    SqrdEuclidean ret = (cPtr == IntPtr.Zero) ? null : new SqrdEuclidean(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static SqrdEuclidean createRef(SqrdEuclidean src) {
    IntPtr cPtr = kplanPINVOKE.SqrdEuclidean_createRef__SWIG_1(SqrdEuclidean.getCPtr(src));
    SqrdEuclidean ret = (cPtr == IntPtr.Zero) ? null : new SqrdEuclidean(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
