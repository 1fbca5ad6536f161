/*
 * Mutates an existing native rigid body in place, forwarding to kgeoPINVOKE and rethrowing any
 * pending native error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kgeo {

public partial class RigidBody {
  /// <summary>
  /// The offset goes to native code unchanged; no range check happens here.
  /// </summary>
  public void blowGeometry(double offset) {
    kgeoPINVOKE.RigidBody_blowGeometry(swigCPtr, offset);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }
  public void setCenter(LANDALIA.klib.kcore.Vector3 center) {
    kgeoPINVOKE.RigidBody_setCenter(swigCPtr, LANDALIA.klib.kcore.Vector3.getCPtr(center));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
