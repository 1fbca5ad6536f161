/*
 * Wraps a native physics material that holds dynamic and static friction values, forwarding
 * construction, the two getters and isEqual to kgeoPINVOKE. The constructors and createRef
 * overloads take ownership of the new native object, and Dispose or the finalizer deletes it once
 * while it is owned. Native errors left pending by a call are rethrown after the call returns.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class PhysicsMaterial : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership flag; it is cleared before delete_PhysicsMaterial so the native object is freed at
  /// most once.
  /// </summary>
  private bool swigCMemOwnBase;

  internal PhysicsMaterial(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PhysicsMaterial obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PhysicsMaterial() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // The handle zeroed below marks the wrapper as disposed, so later Dispose calls skip this
      // block.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_PhysicsMaterial(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public PhysicsMaterial() : this(kgeoPINVOKE.new_PhysicsMaterial__SWIG_0(), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The friction values go to the native constructor unchanged; no range check happens here.
  /// </summary>
  public PhysicsMaterial(double dynamicFriction, double staticFriction) : this(kgeoPINVOKE.new_PhysicsMaterial__SWIG_1(dynamicFriction, staticFriction), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public static PhysicsMaterial createRef() {
    IntPtr cPtr = kgeoPINVOKE.PhysicsMaterial_createRef__SWIG_0();
    PhysicsMaterial ret = cPtr == IntPtr.Zero ? null : new PhysicsMaterial(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns null rather than a wrapper when the native side yields a zero pointer.
  /// </summary>
  public static PhysicsMaterial createRef(double dynamicFriction, double staticFriction) {
    IntPtr cPtr = kgeoPINVOKE.PhysicsMaterial_createRef__SWIG_1(dynamicFriction, staticFriction);
    PhysicsMaterial ret = cPtr == IntPtr.Zero ? null : new PhysicsMaterial(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getDynamicFriction() {
    double ret = kgeoPINVOKE.PhysicsMaterial_getDynamicFriction(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getStaticFriction() {
    double ret = kgeoPINVOKE.PhysicsMaterial_getStaticFriction(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null argument is passed as a zero handle through getCPtr.
  /// </summary>
  public bool isEqual(PhysicsMaterial physicsMaterial) {
    bool ret = kgeoPINVOKE.PhysicsMaterial_isEqual(swigCPtr, PhysicsMaterial.getCPtr(physicsMaterial));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
