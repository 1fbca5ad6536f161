/*
 * Wraps a native vector that is sized at construction. set and get pass the index and value
 * through kcorePINVOKE, and swigRelease hands ownership of the native object over to a native
 * call.
 */
namespace LANDALIA.klib.kcore {

using System;
using System.Runtime.InteropServices;

public class VectorN : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal VectorN(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(VectorN obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Takes the pointer out of an owning wrapper. Clearing swigCMemOwn before Dispose means Dispose
  /// only zeroes the handle without deleting, and the saved pointer is returned. A non-owning
  /// wrapper throws, and null yields a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(VectorN obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~VectorN() {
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
          kcorePINVOKE.delete_VectorN(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public VectorN(int size) : this(kcorePINVOKE.new_VectorN(size), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public VectorN set(int index, double value) {
    // The pointer returned by the native set call is wrapped as a new owner on each call, separate
    // from this instance.
    VectorN temp_result = new VectorN(kcorePINVOKE.VectorN_set(swigCPtr, index, value), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return temp_result;
  }

  /// <summary>
  /// row is unsigned, so a negative index cannot reach native code through get, unlike set, which
  /// takes an int.
  /// </summary>
  public double get(uint row) {
    double ret = kcorePINVOKE.VectorN_get(swigCPtr, row);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
