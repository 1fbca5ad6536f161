/*
 * Presents a native RigidBodyVector as a managed, enumerable list of RigidBody wrappers. Each
 * member forwards to kgeoPINVOKE on the shared handle and then throws any error the native side
 * left pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kgeo {

public partial class RigidBodyVector : IEnumerable<RigidBody> {
  /// <summary>
  /// Chains to the internal constructor with ownership set, so the new native vector is deleted on
  /// disposal.
  /// </summary>
  public RigidBodyVector() : this(kgeoPINVOKE.new_RigidBodyVector__SWIG_0(), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }
  public int size() {
    int ret = kgeoPINVOKE.RigidBodyVector_size(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public int Count => size();
  public LANDALIA.klib.kgeo.RigidBody getitem(int index) {
    IntPtr cPtr = kgeoPINVOKE.RigidBodyVector_getitem(swigCPtr, index);
    LANDALIA.klib.kgeo.RigidBody ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.RigidBody(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kgeo.RigidBody this[int index] => getitem(index);
  public void Add(LANDALIA.klib.kgeo.RigidBody x) {
    // A null body reaches native code as a zero pointer.
    kgeoPINVOKE.RigidBodyVector_Add(swigCPtr, LANDALIA.klib.kgeo.RigidBody.getCPtr(x));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }
  public void Clear() {
    kgeoPINVOKE.RigidBodyVector_Clear(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }
  public void RemoveAt(int index) {
    kgeoPINVOKE.RigidBodyVector_RemoveAt(swigCPtr, index);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }
  public IEnumerator<LANDALIA.klib.kgeo.RigidBody> GetEnumerator() {
    // The bound is re-read on every pass. For two bodies this calls size three times and getitem
    // twice, and each item is a new owning wrapper.
    for (int i = 0; i < Count; i++) {
      yield return this[i];
    }
  }
  IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

}
