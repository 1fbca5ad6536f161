/*
 * Builds a kinematics structure from a base geometric node and a list of joints, and reads them
 * back. getBase and getJoints each return a new owning wrapper on every call. setJointValues hands
 * a JointValues to the native structure through its handle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public partial class KinematicsStructure {
  public static LANDALIA.klib.kkin.KinematicsStructure createRef(LANDALIA.klib.kgeo.GeometricNode baseNode, LANDALIA.klib.kkin.JointRefVector joints) {
    IntPtr cPtr = kkinPINVOKE.KinematicsStructure_createRef__SWIG_F209(LANDALIA.klib.kgeo.GeometricNode.getCPtr(baseNode), LANDALIA.klib.kkin.JointRefVector.getCPtr(joints));
    LANDALIA.klib.kkin.KinematicsStructure ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kkin.KinematicsStructure(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kgeo.GeometricNode getBase() {
    IntPtr cPtr = kkinPINVOKE.KinematicsStructure_getBase(swigCPtr);
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kkin.JointRefVector getJoints() {
    IntPtr cPtr = kkinPINVOKE.KinematicsStructure_getJoints(swigCPtr);
    // Each call gives a separate JointRefVector wrapper, whose Dispose calls the native delete on
    // the returned pointer.
    LANDALIA.klib.kkin.JointRefVector ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kkin.JointRefVector(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public void setJointValues(LANDALIA.klib.kkin.JointValues values) {
    // No match between the number of values and joints is checked here. Whatever the native call
    // reports comes back as the pending exception thrown on the next line.
    kkinPINVOKE.KinematicsStructure_setJointValues(swigCPtr, LANDALIA.klib.kkin.JointValues.getCPtr(values));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
