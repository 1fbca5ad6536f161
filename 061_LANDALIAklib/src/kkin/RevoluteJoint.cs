/*
 * Wraps a native revolute joint as a Joint and keeps two handles: the base class gets the upcast
 * pointer, while this class keeps the original one. createRef is the only public way to build one,
 * taking an axis, a geometric node and an interval of limits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

/// <summary>
/// A joint rotating about one axis within its limits (radians).
/// </summary>
public class RevoluteJoint : Joint {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base wrapper always owns its upcast handle, whatever cMemoryOwn says; only the derived
  /// handle follows the caller's ownership flag.
  /// </summary>
  internal RevoluteJoint(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.RevoluteJoint_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(RevoluteJoint obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_RevoluteJoint(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs inside the same lock after the derived handle is released, so the derived native
      // object is deleted first.
      base.Dispose(disposing);
    }
  }

  public static LANDALIA.klib.kkin.RevoluteJoint createRef(LANDALIA.klib.kcore.Vector3 axis, LANDALIA.klib.kgeo.GeometricNode node, LANDALIA.klib.kcore.RealInterval limits) {
    IntPtr cPtr = kkinPINVOKE.RevoluteJoint_createRef(LANDALIA.klib.kcore.Vector3.getCPtr(axis), LANDALIA.klib.kgeo.GeometricNode.getCPtr(node), LANDALIA.klib.kcore.RealInterval.getCPtr(limits));
    LANDALIA.klib.kkin.RevoluteJoint ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kkin.RevoluteJoint(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
