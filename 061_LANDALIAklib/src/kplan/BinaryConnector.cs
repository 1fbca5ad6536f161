/*
 * Exposes a native connector as a ConfigConnector that checks motion between configurations
 * against a BinaryConstraint, using a Metric, a step size and a collision-iteration limit. Each
 * object keeps two handles. Its own pointer is used for every BinaryConnector call, and an upcast
 * pointer held by the base class serves the inherited ConfigConnector calls. The overridden
 * isSatisfied and isSegmentOk route to connector-specific native entry points. Every call rethrows
 * any exception the native layer left pending.
 */
namespace LANDALIA.klib.kplan {

using System;
using System.Runtime.InteropServices;

public class BinaryConnector : ConfigConnector {
  /// <summary>
  /// This handle to the derived native object is separate from the base's handle and is used for
  /// all calls declared here.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership of the derived pointer only; the base tracks its own flag.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always receives true for the upcast pointer, whatever cMemoryOwn says. Only
  /// swigCMemOwnDerived follows the caller's choice.
  /// </summary>
  internal BinaryConnector(IntPtr cPtr, bool cMemoryOwn) : base(kplanPINVOKE.BinaryConnector_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(BinaryConnector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Releases the derived pointer first, then lets the base release its upcast pointer, all under
  /// one lock. The base finalizer calls this override too, because Dispose is virtual.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kplanPINVOKE.delete_BinaryConnector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Both constructors own the resulting object. The second builds it from an existing connector.
  /// </summary>
  public BinaryConnector(BinaryConstraint constr, Metric m) : this(kplanPINVOKE.new_BinaryConnector__SWIG_0(BinaryConstraint.getCPtr(constr), Metric.getCPtr(m)), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public BinaryConnector(BinaryConnector src) : this(kplanPINVOKE.new_BinaryConnector__SWIG_1(BinaryConnector.getCPtr(src)), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This factory returns null when the native side returns a zero pointer. The wrapper, if any,
  /// owns the pointer.
  /// </summary>
  public static BinaryConnector createRef(BinaryConstraint constr, Metric m) {
    IntPtr cPtr = kplanPINVOKE.BinaryConnector_createRef__SWIG_0(BinaryConstraint.getCPtr(constr), Metric.getCPtr(m));
    BinaryConnector ret = (cPtr == IntPtr.Zero) ? null : new BinaryConnector(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static BinaryConnector createRef(BinaryConnector src) {
    IntPtr cPtr = kplanPINVOKE.BinaryConnector_createRef__SWIG_1(BinaryConnector.getCPtr(src));
    BinaryConnector ret = (cPtr == IntPtr.Zero) ? null : new BinaryConnector(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Reads the step size that the native connector currently holds.
  /// </summary>
  public double getStepSize() {
    double ret = kplanPINVOKE.BinaryConnector_getStepSize(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setStepSize(double stepSize) {
    kplanPINVOKE.BinaryConnector_setStepSize(swigCPtr, stepSize);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns uint, while the static limit below is exposed as int.
  /// </summary>
  public uint getMaxCollIter() {
    uint ret = kplanPINVOKE.BinaryConnector_getMaxCollIter(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setMaxCollIter(uint maxNumCollIter) {
    kplanPINVOKE.BinaryConnector_setMaxCollIter(swigCPtr, maxNumCollIter);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Read from the native side once, when the class's static fields are initialised, not on each
  /// access.
  /// </summary>
  public static readonly int definedMaximumCollisionIterations = kplanPINVOKE.BinaryConnector_definedMaximumCollisionIterations_get();
  /// <summary>
  /// Sets the flag that isPersistent reads back.
  /// </summary>
  public void setPersistentModeTo(bool isPersistent) {
    kplanPINVOKE.BinaryConnector_setPersistentModeTo(swigCPtr, isPersistent);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setConstraint(BinaryConstraint constr) {
    kplanPINVOKE.BinaryConnector_setConstraint(swigCPtr, BinaryConstraint.getCPtr(constr));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public BinaryConstraint getConstraint() {
    IntPtr cPtr = kplanPINVOKE.BinaryConnector_getConstraint(swigCPtr);
    // The returned wrapper is given ownership of the pointer the native side returns; a zero
    // pointer gives null.
    BinaryConstraint ret = (cPtr == IntPtr.Zero) ? null : new BinaryConstraint(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setMetric(Metric m) {
    kplanPINVOKE.BinaryConnector_setMetric(swigCPtr, Metric.getCPtr(m));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public Metric getMetric() {
    IntPtr cPtr = kplanPINVOKE.BinaryConnector_getMetric(swigCPtr);
    // Same wrapping rule as getConstraint: a zero pointer gives null, otherwise an owning Metric
    // wrapper.
    Metric ret = (cPtr == IntPtr.Zero) ? null : new Metric(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isPersistent() {
    bool ret = kplanPINVOKE.BinaryConnector_isPersistent(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overrides the ConfigConnector check but calls BinaryConnector's own entry point with the
  /// derived handle.
  /// </summary>
  public override bool isSatisfied(Config config) {
    bool ret = kplanPINVOKE.BinaryConnector_isSatisfied__SWIG_0(swigCPtr, Config.getCPtr(config));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override bool isSatisfied(Path path) {
    bool ret = kplanPINVOKE.BinaryConnector_isSatisfied__SWIG_1(swigCPtr, Path.getCPtr(path));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Uses the derived handle, so calls made through a ConfigConnector reference still reach the
  /// connector-specific check.
  /// </summary>
  public override bool isSegmentOk(Config from, Config to) {
    bool ret = kplanPINVOKE.BinaryConnector_isSegmentOk__SWIG_0(swigCPtr, Config.getCPtr(from), Config.getCPtr(to));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This is an extra overload, not an override. Calling isSegmentOk on a ConfigConnector reference
  /// never reaches it.
  /// </summary>
  public bool isSegmentOk(Config from, Config to, Path path) {
    bool ret = kplanPINVOKE.BinaryConnector_isSegmentOk__SWIG_1(swigCPtr, Config.getCPtr(from), Config.getCPtr(to), Path.getCPtr(path));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
