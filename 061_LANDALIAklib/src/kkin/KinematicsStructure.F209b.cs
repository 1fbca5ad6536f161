/*
 * Adds a getJointValues accessor to KinematicsStructure. It asks native code for the structure's
 * joint values and wraps the returned pointer in an owning JointValues, or returns null for a zero
 * pointer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public partial class KinematicsStructure {
  public LANDALIA.klib.kkin.JointValues getJointValues() {
    IntPtr cPtr = kkinPINVOKE.KinematicsStructure_getJointValues(swigCPtr);
    LANDALIA.klib.kkin.JointValues ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kkin.JointValues(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
