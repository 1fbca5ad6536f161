/*
 * Reads back the vertex and index vectors of a native triangle set, each through kgeoPINVOKE
 * followed by a pending-error check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kgeo {

public partial class TriangleSet {
  public LANDALIA.klib.kcore.Vector3s getVertices() {
    IntPtr cPtr = kgeoPINVOKE.TriangleSet_getVertices(swigCPtr);
    // The vertices are wrapped as an owner, so disposing the returned vector deletes the pointer
    // that native code returned for this call.
    LANDALIA.klib.kcore.Vector3s ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kcore.Vector3s(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kcore.IndexVector getVertexIndices() {
    IntPtr cPtr = kgeoPINVOKE.TriangleSet_getVertexIndices(swigCPtr);
    // The same ownership rule applies to the index vector.
    LANDALIA.klib.kcore.IndexVector ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kcore.IndexVector(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
