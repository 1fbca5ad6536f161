/*
 * Makes JointRefVector a list of Joint objects held natively. Count and the indexer call size and
 * getitem, while Add, Clear and RemoveAt change the native list. Enumeration walks the indexes
 * from zero, and every read returns a new owning Joint wrapper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public partial class JointRefVector : IEnumerable<Joint> {
  public JointRefVector() : this(kkinPINVOKE.new_JointRefVector__SWIG_0(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public int size() {
    int ret = kkinPINVOKE.JointRefVector_size(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public int Count => size();
  public LANDALIA.klib.kkin.Joint getitem(int index) {
    IntPtr cPtr = kkinPINVOKE.JointRefVector_getitem(swigCPtr, index);
    // The pointer is wrapped as a plain Joint, whatever subclass the native object belongs to, and
    // the wrapper owns it.
    LANDALIA.klib.kkin.Joint ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kkin.Joint(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kkin.Joint this[int index] => getitem(index);
  public void Add(LANDALIA.klib.kkin.Joint x) {
    // Sends the joint's handle; a null joint is sent as a zero pointer.
    kkinPINVOKE.JointRefVector_Add(swigCPtr, LANDALIA.klib.kkin.Joint.getCPtr(x));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public void Clear() {
    kkinPINVOKE.JointRefVector_Clear(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public void RemoveAt(int index) {
    kkinPINVOKE.JointRefVector_RemoveAt(swigCPtr, index);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public IEnumerator<LANDALIA.klib.kkin.Joint> GetEnumerator() {
    // The loop re-reads Count on every step. With two joints it yields indexes 0 and 1; an empty
    // vector yields nothing.
    for (int i = 0; i < Count; i++) {
      yield return this[i];
    }
  }
  IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

}
