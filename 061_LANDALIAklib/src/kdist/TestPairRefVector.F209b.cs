/*
 * Makes the native vector of test pairs usable as a list: a parameterless constructor that creates
 * an owned empty vector, Count, a read-only indexer, Add, Clear, RemoveAt and enumeration. Every
 * member is one native call followed by a rethrow of any native exception left pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kdist {

public partial class TestPairRefVector : IEnumerable<TestPair> {
  public TestPairRefVector() : this(kdistPINVOKE.new_TestPairRefVector__SWIG_0(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }
  public int size() {
    int ret = kdistPINVOKE.TestPairRefVector_size(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public int Count => size();
  public LANDALIA.klib.kdist.TestPair getitem(int index) {
    IntPtr cPtr = kdistPINVOKE.TestPairRefVector_getitem(swigCPtr, index);
    // A zero pointer yields null; any other item comes back as a new owning wrapper on every read.
    LANDALIA.klib.kdist.TestPair ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kdist.TestPair(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kdist.TestPair this[int index] => getitem(index);
  public void Add(LANDALIA.klib.kdist.TestPair x) {
    // A null pair is passed as a zero handle.
    kdistPINVOKE.TestPairRefVector_Add(swigCPtr, LANDALIA.klib.kdist.TestPair.getCPtr(x));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }
  public void Clear() {
    kdistPINVOKE.TestPairRefVector_Clear(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }
  public void RemoveAt(int index) {
    kdistPINVOKE.TestPairRefVector_RemoveAt(swigCPtr, index);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }
  public IEnumerator<LANDALIA.klib.kdist.TestPair> GetEnumerator() {
    // Count is re-read on every step, so changes to the vector during enumeration move the end of
    // the loop; an empty vector yields nothing.
    for (int i = 0; i < Count; i++) {
      yield return this[i];
    }
  }
  IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

}
