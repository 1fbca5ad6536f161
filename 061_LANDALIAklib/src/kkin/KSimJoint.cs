/*
 * Wraps a native KSimJoint as a Joint subclass, with its own handle over the base's upcast one.
 * createRef passes a name, limits, a context, a vector of expression joints and a unit to the
 * native factory, and wraps the result as an owner. Disposal frees the derived pointer, then the
 * base one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

/// <summary>
/// One servo-controlled joint of a component that drives the expression joints depending on it.
/// </summary>
public class KSimJoint : Joint {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always owns the upcast pointer; cMemoryOwn affects only this level's pointer.
  /// </summary>
  internal KSimJoint(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.KSimJoint_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(KSimJoint obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_KSimJoint(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The unit enum is cast to int for the native call, and each null wrapper argument is sent as a
  /// zero pointer. A zero result gives null.
  /// </summary>
  public static LANDALIA.klib.kkin.KSimJoint createRef(string name, LANDALIA.klib.kcore.RealInterval limits, LANDALIA.klib.kkin.Context context, LANDALIA.klib.kkin.ExpressionJointVector joints, LANDALIA.klib.kkin.JointUnit unit) {
    IntPtr cPtr = kkinPINVOKE.KSimJoint_createRef(name, LANDALIA.klib.kcore.RealInterval.getCPtr(limits), LANDALIA.klib.kkin.Context.getCPtr(context), LANDALIA.klib.kkin.ExpressionJointVector.getCPtr(joints), (int)unit);
    LANDALIA.klib.kkin.KSimJoint ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kkin.KSimJoint(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
