/*
 * Wraps a native list of expression joints so C# code can use it like a list. Count, the indexer
 * and enumeration all forward to the native size and getitem. Add, Clear and RemoveAt change the
 * native list directly, and every read builds a new owning ExpressionJoint wrapper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

/// <summary>
/// A list of expression joints held by the native library.
/// </summary>
public class ExpressionJointVector : IDisposable, IEnumerable<ExpressionJoint> {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ExpressionJointVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ExpressionJointVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ExpressionJointVector() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kkinPINVOKE.delete_ExpressionJointVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates an empty native list owned by this wrapper, and throws if the native constructor
  /// reported an error.
  /// </summary>
  public ExpressionJointVector() : this(kkinPINVOKE.new_ExpressionJointVector__SWIG_0(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public int size() {
    int ret = kkinPINVOKE.ExpressionJointVector_size(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public int Count => size();
  public LANDALIA.klib.kkin.ExpressionJoint getitem(int index) {
    IntPtr cPtr = kkinPINVOKE.ExpressionJointVector_getitem(swigCPtr, index);
    // Every call returns a new wrapper with ownership set. Two reads of the same index therefore
    // give two distinct objects, and each one's Dispose calls the native delete on its own
    // pointer.
    LANDALIA.klib.kkin.ExpressionJoint ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kkin.ExpressionJoint(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  public LANDALIA.klib.kkin.ExpressionJoint this[int index] => getitem(index);
  public void Add(LANDALIA.klib.kkin.ExpressionJoint x) {
    // Sends the joint's handle; a null joint is sent as a zero pointer.
    kkinPINVOKE.ExpressionJointVector_Add(swigCPtr, LANDALIA.klib.kkin.ExpressionJoint.getCPtr(x));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public void Clear() {
    kkinPINVOKE.ExpressionJointVector_Clear(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  public void RemoveAt(int index) {
    kkinPINVOKE.ExpressionJointVector_RemoveAt(swigCPtr, index);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }
  /// <summary>
  /// Count is read from the native list before every step, so items added or removed during the
  /// loop change how far it runs. With three items it yields indexes 0, 1 and 2, then stops.
  /// </summary>
  public IEnumerator<LANDALIA.klib.kkin.ExpressionJoint> GetEnumerator() {
    for (int i = 0; i < Count; i++) {
      yield return this[i];
    }
  }
  IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

}
