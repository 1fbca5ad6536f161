/*
 * Makes the native vector enumerable. Add, size and getitem each forward one call over the handle,
 * then throw any exception the native side left pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kcollisionutils {

public partial class CollisionCheckListVector : IEnumerable<CollisionCheckList> {
  public void Add(LANDALIA.klib.kcollisionutils.CollisionCheckList x) {
    kcollisionutilsPINVOKE.CollisionCheckListVector_Add(swigCPtr, LANDALIA.klib.kcollisionutils.CollisionCheckList.getCPtr(x));
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }
  public int size() {
    int ret = kcollisionutilsPINVOKE.CollisionCheckListVector_size(swigCPtr);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kcollisionutils.CollisionCheckList getitem(int index) {
    IntPtr cPtr = kcollisionutilsPINVOKE.CollisionCheckListVector_getitem(swigCPtr, index);
    // A zero pointer becomes null; any other result gets a new wrapper marked as owner, so its own
    // Dispose or finalizer deletes that native object.
    LANDALIA.klib.kcollisionutils.CollisionCheckList ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kcollisionutils.CollisionCheckList(cPtr, true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public int Count => size();
  public IEnumerator<CollisionCheckList> GetEnumerator() {
    // Count is read through size() on every pass, so a vector of 3 yields getitem(0), getitem(1)
    // and getitem(2), and changes made during the loop move its end.
    for (int i = 0; i < Count; i++) {
      yield return getitem(i);
    }
  }
  IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

}
