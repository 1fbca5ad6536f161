/*
 * Gives the native set of test pairs its managed members: an owned empty set from the constructor,
 * a one-pair set from createRef, Add and AddRange for growth, and indexed reads with enumeration.
 * Each is a single native call followed by a rethrow of any exception the native side left
 * pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kdist {

public partial class TestPairSet : IEnumerable<TestPair> {
  public TestPairSet() : this(kdistPINVOKE.new_TestPairSet__SWIG_F209(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }
  /// <summary>
  /// Starts a set holding the given pair; a zero native result gives null rather than an empty set.
  /// </summary>
  public static LANDALIA.klib.kdist.TestPairSet createRef(LANDALIA.klib.kdist.TestPair pair) {
    IntPtr cPtr = kdistPINVOKE.TestPairSet_createRef__SWIG_F209(LANDALIA.klib.kdist.TestPair.getCPtr(pair));
    LANDALIA.klib.kdist.TestPairSet ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kdist.TestPairSet(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public int size() {
    int ret = kdistPINVOKE.TestPairSet_size(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public int Count => size();
  public LANDALIA.klib.kdist.TestPair getitem(int index) {
    IntPtr cPtr = kdistPINVOKE.TestPairSet_getitem(swigCPtr, index);
    LANDALIA.klib.kdist.TestPair ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kdist.TestPair(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public void Add(LANDALIA.klib.kdist.TestPair pair) {
    kdistPINVOKE.TestPairSet_Add(swigCPtr, LANDALIA.klib.kdist.TestPair.getCPtr(pair));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }
  /// <summary>
  /// Merges another set's pairs in one native call; a null set is passed as a zero handle.
  /// </summary>
  public void AddRange(LANDALIA.klib.kdist.TestPairSet pairs) {
    kdistPINVOKE.TestPairSet_AddRange(swigCPtr, LANDALIA.klib.kdist.TestPairSet.getCPtr(pairs));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }
  public IEnumerator<TestPair> GetEnumerator() {
    // Items are read by position through getitem, with Count re-read on each step, and every item
    // is a fresh owning wrapper.
    for (int i = 0; i < Count; i++) {
      yield return getitem(i);
    }
  }
  IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

}
