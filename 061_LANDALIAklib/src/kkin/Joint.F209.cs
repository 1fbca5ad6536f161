/*
 * Each accessor forwards to one native Joint call, then throws any pending native exception before
 * returning. Scalar values come back as doubles and the unit as an enum cast from the native int.
 * The limits and the geometric node come back as new wrappers that own their native pointers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

/// <summary>
/// Value, limits, unit and acceleration of a joint, read and set in the native library.
/// </summary>
public partial class Joint {
  public double getValue() {
    double ret = kkinPINVOKE.Joint_getValue(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public void setValue(double value) {
    kkinPINVOKE.Joint_setValue(swigCPtr, value);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public LANDALIA.klib.kcore.RealInterval getPosLimits() {
    IntPtr cPtr = kkinPINVOKE.Joint_getPosLimits(swigCPtr);
    // A new RealInterval wrapper is built on every call with ownership set. Null comes back only
    // when the native call returns a zero pointer.
    LANDALIA.klib.kcore.RealInterval ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kcore.RealInterval(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kkin.JointUnit getUnit() {
    // The native int is cast straight to JointUnit with no range check, so an unknown code yields
    // an enum value that has no name.
    LANDALIA.klib.kkin.JointUnit ret = (LANDALIA.klib.kkin.JointUnit)kkinPINVOKE.Joint_getUnit(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kgeo.GeometricNode getGeometricNode() {
    IntPtr cPtr = kkinPINVOKE.Joint_getGeometricNode(swigCPtr);
    // Each call gives a separate owning GeometricNode wrapper, whose Dispose calls the native
    // delete on the returned pointer.
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  /// <summary>
  /// The value goes straight to the native joint; no sign or range check happens here.
  /// </summary>
  public void setAcceleration(double acceleration) {
    kkinPINVOKE.Joint_setAcceleration(swigCPtr, acceleration);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public double getAcceleration() {
    double ret = kkinPINVOKE.Joint_getAcceleration(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
