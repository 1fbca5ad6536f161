/*
 * Adds the factory for a termination object, built from a check limit, optional time and
 * percentage cancel values with their on-off flags, a display flag and a root node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kcollisionutils {

public partial class CollisionCheckTermination {
  public static LANDALIA.klib.kcollisionutils.CollisionCheckTermination createRef(int maxChecks, bool activateTimeCancel, bool activatePercentageCancel, double timeCancel, double percentageCancel, bool showDisplay, LANDALIA.klib.kgeo.GeometricNode root) {
    IntPtr cPtr = kcollisionutilsPINVOKE.CollisionCheckTermination_createRef__SWIG_F209(maxChecks, activateTimeCancel, activatePercentageCancel, timeCancel, percentageCancel, showDisplay, LANDALIA.klib.kgeo.GeometricNode.getCPtr(root));
    // A zero result yields null; otherwise the returned wrapper owns the native object and deletes
    // it on Dispose.
    LANDALIA.klib.kcollisionutils.CollisionCheckTermination ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kcollisionutils.CollisionCheckTermination(cPtr, true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
