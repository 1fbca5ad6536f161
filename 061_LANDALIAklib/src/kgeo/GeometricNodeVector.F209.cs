/*
 * Presents a native GeometricNodeVector as a managed list of GeometricNode wrappers. Each member
 * forwards to kgeoPINVOKE with the shared handle, then rethrows any error the native side left
 * pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kgeo {

public partial class GeometricNodeVector : IEnumerable<GeometricNode> {
  /// <summary>
  /// Creates an owned native vector. If creation reported an error, the exception is raised only
  /// after the wrapper has already been built.
  /// </summary>
  public GeometricNodeVector() : this(kgeoPINVOKE.new_GeometricNodeVector__SWIG_0(), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }
  public int size() {
    int ret = kgeoPINVOKE.GeometricNodeVector_size(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public int Count => size();
  public LANDALIA.klib.kgeo.GeometricNode getitem(int index) {
    IntPtr cPtr = kgeoPINVOKE.GeometricNodeVector_getitem(swigCPtr, index);
    // Returned nodes are wrapped as owners, so each element fetched gets its own wrapper, which
    // deletes its pointer when disposed.
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kgeo.GeometricNode this[int index] => getitem(index);
  public void Add(LANDALIA.klib.kgeo.GeometricNode x) {
    kgeoPINVOKE.GeometricNodeVector_Add(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(x));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }
  public void Clear() {
    kgeoPINVOKE.GeometricNodeVector_Clear(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }
  public void RemoveAt(int index) {
    kgeoPINVOKE.GeometricNodeVector_RemoveAt(swigCPtr, index);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }
  public IEnumerator<LANDALIA.klib.kgeo.GeometricNode> GetEnumerator() {
    // Count is fetched on each iteration, so removing elements while enumerating shortens the
    // loop.
    for (int i = 0; i < Count; i++) {
      yield return this[i];
    }
  }
  IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

}
