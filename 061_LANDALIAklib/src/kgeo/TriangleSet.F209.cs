/*
 * Creates a native triangle set from vertex and index vectors. It returns an owning wrapper,
 * returns null for a zero pointer, or throws a pending native error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kgeo {

public partial class TriangleSet {
  public static LANDALIA.klib.kgeo.TriangleSet createRef(LANDALIA.klib.kcore.Vector3s vertices, LANDALIA.klib.kcore.IndexVector indices) {
    IntPtr cPtr = kgeoPINVOKE.TriangleSet_createRef__SWIG_F209(LANDALIA.klib.kcore.Vector3s.getCPtr(vertices), LANDALIA.klib.kcore.IndexVector.getCPtr(indices));
    LANDALIA.klib.kgeo.TriangleSet ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.TriangleSet(cPtr, true);
    // The check comes after the wrapping, so a failed call that still returned a pointer leaves
    // that wrapper to its finalizer.
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
