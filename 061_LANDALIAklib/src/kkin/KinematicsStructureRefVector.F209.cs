/*
 * Gives KinematicsStructureRefVector list-like access to a native vector of kinematics structures.
 * Each member forwards to one kkinPINVOKE call and then rethrows any exception the native side
 * left pending. Indexing builds a fresh wrapper on every read, and enumeration walks indices from
 * zero up to the native size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public partial class KinematicsStructureRefVector : IEnumerable<KinematicsStructure> {
  public KinematicsStructureRefVector() : this(kkinPINVOKE.new_KinematicsStructureRefVector__SWIG_0(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public int size() {
    int ret = kkinPINVOKE.KinematicsStructureRefVector_size(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public int Count => size();
  public LANDALIA.klib.kkin.KinematicsStructure getitem(int index) {
    IntPtr cPtr = kkinPINVOKE.KinematicsStructureRefVector_getitem(swigCPtr, index);
    // Each read makes a new wrapper that owns its handle, so two reads of one index give two
    // distinct wrapper objects; a zero pointer comes back as null.
    LANDALIA.klib.kkin.KinematicsStructure ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kkin.KinematicsStructure(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kkin.KinematicsStructure this[int index] => getitem(index);
  public void Add(LANDALIA.klib.kkin.KinematicsStructure x) {
    kkinPINVOKE.KinematicsStructureRefVector_Add(swigCPtr, LANDALIA.klib.kkin.KinematicsStructure.getCPtr(x));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public void Clear() {
    kkinPINVOKE.KinematicsStructureRefVector_Clear(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public void RemoveAt(int index) {
    kkinPINVOKE.KinematicsStructureRefVector_RemoveAt(swigCPtr, index);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public IEnumerator<LANDALIA.klib.kkin.KinematicsStructure> GetEnumerator() {
    // Count is read again on every step, so removing items during enumeration shortens the loop
    // rather than failing.
    for (int i = 0; i < Count; i++) {
      yield return this[i];
    }
  }
  IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

}
