/*
 * Wraps a native binary constraint that can be checked on a single Config, on a Path, on a segment
 * between two Configs, or with no argument. setRobotJointValues passes a Config to the native
 * object, and getRobots returns the constrained robots as a KinematicsStructureRefVector. Dispose
 * or the finalizer deletes an owned pointer once, and each call rethrows any pending native
 * exception.
 */
namespace LANDALIA.klib.kplan {

using System;
using System.Runtime.InteropServices;

public class BinaryConstraint : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal BinaryConstraint(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(BinaryConstraint obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~BinaryConstraint() {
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
          kplanPINVOKE.delete_BinaryConstraint(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Returns null when the native copy yields a zero pointer; otherwise the new wrapper owns the
  /// pointer.
  /// </summary>
  public BinaryConstraint copy() {
    IntPtr cPtr = kplanPINVOKE.BinaryConstraint_copy(swigCPtr);
    BinaryConstraint ret = (cPtr == IntPtr.Zero) ? null : new BinaryConstraint(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isSatisfied(Config config) {
    bool ret = kplanPINVOKE.BinaryConstraint_isSatisfied__SWIG_0(swigCPtr, Config.getCPtr(config));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This overload passes no configuration, so the check uses only what the native object already
  /// holds.
  /// </summary>
  public bool isSatisfied() {
    bool ret = kplanPINVOKE.BinaryConstraint_isSatisfied__SWIG_1(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isSatisfied(Path path) {
    bool ret = kplanPINVOKE.BinaryConstraint_isSatisfied__SWIG_2(swigCPtr, Path.getCPtr(path));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isSegmentOk(Config from, Config to) {
    bool ret = kplanPINVOKE.BinaryConstraint_isSegmentOk(swigCPtr, Config.getCPtr(from), Config.getCPtr(to));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Only forwards the configuration to the native object; nothing is returned.
  /// </summary>
  public void setRobotJointValues(Config config) {
    kplanPINVOKE.BinaryConstraint_setRobotJointValues(swigCPtr, Config.getCPtr(config));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public LANDALIA.klib.kkin.KinematicsStructureRefVector getRobots() {
    // Unlike the pointer getters, this wraps the result with no zero check, and the vector wrapper
    // owns it.
    LANDALIA.klib.kkin.KinematicsStructureRefVector ret = new LANDALIA.klib.kkin.KinematicsStructureRefVector(kplanPINVOKE.BinaryConstraint_getRobots(swigCPtr), true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
