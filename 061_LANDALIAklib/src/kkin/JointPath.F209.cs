/*
 * Makes JointPath a list of JointValues held in native memory. Count and the indexer call size and
 * getitem, while Add, Clear and RemoveAt edit the native list. Enumeration walks the indexes from
 * zero, and every read returns a new owning JointValues wrapper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public partial class JointPath : IEnumerable<JointValues> {
  public JointPath() : this(kkinPINVOKE.new_JointPath__SWIG_0(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public int size() {
    int ret = kkinPINVOKE.JointPath_size(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public int Count => size();
  public LANDALIA.klib.kkin.JointValues getitem(int index) {
    IntPtr cPtr = kkinPINVOKE.JointPath_getitem(swigCPtr, index);
    // Each read gives a new wrapper with ownership set, so its Dispose calls the native delete on
    // the returned pointer.
    LANDALIA.klib.kkin.JointValues ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kkin.JointValues(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kkin.JointValues this[int index] => getitem(index);
  public void Add(LANDALIA.klib.kkin.JointValues x) {
    kkinPINVOKE.JointPath_Add(swigCPtr, LANDALIA.klib.kkin.JointValues.getCPtr(x));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public void Clear() {
    kkinPINVOKE.JointPath_Clear(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public void RemoveAt(int index) {
    kkinPINVOKE.JointPath_RemoveAt(swigCPtr, index);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public IEnumerator<LANDALIA.klib.kkin.JointValues> GetEnumerator() {
    // Each step calls size and getitem again. An empty path yields nothing, and a path edited
    // during the loop is walked to its new length.
    for (int i = 0; i < Count; i++) {
      yield return this[i];
    }
  }
  IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

}
