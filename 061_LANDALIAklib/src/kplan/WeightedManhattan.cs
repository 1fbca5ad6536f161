/*
 * Wraps a native WeightedManhattan metric as a Metric subclass. It keeps a derived handle plus an
 * upcast handle owned by the base, and Dispose releases both under one lock. The weights are a
 * VectorN. They are set by a constructor or by setWeights, and read through getWeights. The static
 * createRef overloads build from a size, a weight vector or another instance, and return null for
 * a zero pointer.
 */
namespace LANDALIA.klib.kplan {

using System;
using System.Runtime.InteropServices;

public class WeightedManhattan : Metric {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The upcast pointer is always owned by the Metric base, whatever cMemoryOwn is.
  /// </summary>
  internal WeightedManhattan(IntPtr cPtr, bool cMemoryOwn) : base(kplanPINVOKE.WeightedManhattan_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(WeightedManhattan obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kplanPINVOKE.delete_WeightedManhattan(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // The base Dispose runs even when the derived handle is already zero, so the Metric handle
      // is released on every call.
      base.Dispose(disposing);
    }
  }

  public WeightedManhattan(LANDALIA.klib.kcore.VectorN weights) : this(kplanPINVOKE.new_WeightedManhattan__SWIG_0(LANDALIA.klib.kcore.VectorN.getCPtr(weights)), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public WeightedManhattan(WeightedManhattan src) : this(kplanPINVOKE.new_WeightedManhattan__SWIG_1(WeightedManhattan.getCPtr(src)), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The size goes to native code as an unsigned value, so a negative count cannot be passed from
  /// here.
  /// </summary>
  public static WeightedManhattan createRef(uint size) {
    IntPtr cPtr = kplanPINVOKE.WeightedManhattan_createRef__SWIG_0(size);
    WeightedManhattan ret = (cPtr == IntPtr.Zero) ? null : new WeightedManhattan(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static WeightedManhattan createRef(LANDALIA.klib.kcore.VectorN weights) {
    IntPtr cPtr = kplanPINVOKE.WeightedManhattan_createRef__SWIG_1(LANDALIA.klib.kcore.VectorN.getCPtr(weights));
    WeightedManhattan ret = (cPtr == IntPtr.Zero) ? null : new WeightedManhattan(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike the copy constructor, this returns null if native code gives back a zero pointer.
  /// </summary>
  public static WeightedManhattan createRef(WeightedManhattan src) {
    IntPtr cPtr = kplanPINVOKE.WeightedManhattan_createRef__SWIG_2(WeightedManhattan.getCPtr(src));
    WeightedManhattan ret = (cPtr == IntPtr.Zero) ? null : new WeightedManhattan(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null weights vector reaches native code as a zero handle.
  /// </summary>
  public void setWeights(LANDALIA.klib.kcore.VectorN weights) {
    kplanPINVOKE.WeightedManhattan_setWeights(swigCPtr, LANDALIA.klib.kcore.VectorN.getCPtr(weights));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public LANDALIA.klib.kcore.VectorN getWeights() {
    // The wrapper is created with ownership false, so disposing it never deletes the native
    // vector. It stays usable only while the native object that holds it is alive.
    LANDALIA.klib.kcore.VectorN ret = new LANDALIA.klib.kcore.VectorN(kplanPINVOKE.WeightedManhattan_getWeights(swigCPtr), false);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
