/*
 * Builds native rigid bodies from geometry sets and reads their line and triangle sets back. Each
 * factory passes the native pointers of its argument wrappers to a matching kgeoPINVOKE entry. It
 * wraps a non-zero result as an owned RigidBody and rethrows any pending native error before
 * returning. A zero result becomes null, so callers must check the return value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kgeo {

public partial class RigidBody {
  /// <summary>
  /// This is the minimal form, taking material and lines. A null argument is passed on as a zero
  /// pointer and is not rejected here.
  /// </summary>
  public static LANDALIA.klib.kgeo.RigidBody createRef(LANDALIA.klib.kgeo.Material material, LANDALIA.klib.kgeo.LineSet lines) {
    IntPtr cPtr = kgeoPINVOKE.RigidBody_createRef__SWIG_F209_0(LANDALIA.klib.kgeo.Material.getCPtr(material), LANDALIA.klib.kgeo.LineSet.getCPtr(lines));
    LANDALIA.klib.kgeo.RigidBody ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.RigidBody(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public static LANDALIA.klib.kgeo.RigidBody createRef(LANDALIA.klib.kgeo.Material material, LANDALIA.klib.kgeo.LineSet lines, LANDALIA.klib.kgeo.TriangleSet triangles) {
    IntPtr cPtr = kgeoPINVOKE.RigidBody_createRef__SWIG_F209_1(LANDALIA.klib.kgeo.Material.getCPtr(material), LANDALIA.klib.kgeo.LineSet.getCPtr(lines), LANDALIA.klib.kgeo.TriangleSet.getCPtr(triangles));
    LANDALIA.klib.kgeo.RigidBody ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.RigidBody(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  /// <summary>
  /// This is the full form. Each of the seven arguments goes through its own getCPtr, so a null
  /// argument reaches native code as a zero pointer.
  /// </summary>
  public static LANDALIA.klib.kgeo.RigidBody createRef(LANDALIA.klib.kgeo.Material material, LANDALIA.klib.kgeo.LineSet lines, LANDALIA.klib.kgeo.TriangleSet triangles, LANDALIA.klib.kgeo.PointCloudSet pointClouds, LANDALIA.klib.kgeo.SphereSet spheres, LANDALIA.klib.kgeo.BoxSet boxes, LANDALIA.klib.kgeo.Inertia inertia) {
    IntPtr cPtr = kgeoPINVOKE.RigidBody_createRef__SWIG_F209_2(LANDALIA.klib.kgeo.Material.getCPtr(material), LANDALIA.klib.kgeo.LineSet.getCPtr(lines), LANDALIA.klib.kgeo.TriangleSet.getCPtr(triangles), LANDALIA.klib.kgeo.PointCloudSet.getCPtr(pointClouds), LANDALIA.klib.kgeo.SphereSet.getCPtr(spheres), LANDALIA.klib.kgeo.BoxSet.getCPtr(boxes), LANDALIA.klib.kgeo.Inertia.getCPtr(inertia));
    // If native creation leaves an error pending, the wrapper built here is not returned and is
    // left to its finalizer.
    LANDALIA.klib.kgeo.RigidBody ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.RigidBody(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kgeo.LineSet getLines() {
    IntPtr cPtr = kgeoPINVOKE.RigidBody_getLines(swigCPtr);
    // The line set comes back as an owning wrapper, so disposing it deletes the pointer returned
    // for this call.
    LANDALIA.klib.kgeo.LineSet ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.LineSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kgeo.TriangleSet getTriangles() {
    IntPtr cPtr = kgeoPINVOKE.RigidBody_getTriangles(swigCPtr);
    LANDALIA.klib.kgeo.TriangleSet ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.TriangleSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
