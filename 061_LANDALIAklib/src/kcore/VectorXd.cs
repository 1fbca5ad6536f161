/*
 * Wraps a native vector object made by the parameterless constructor. It uses the same owner flag,
 * dispose-once lifecycle and swigRelease ownership handoff as VectorN, and adds a native text
 * form.
 */
namespace LANDALIA.klib.kcore {

using System;
using System.Runtime.InteropServices;

public class VectorXd : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected, so derived wrappers can see whether this instance still owns its native object.
  /// </summary>
  protected bool swigCMemOwn;

  internal VectorXd(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(VectorXd obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Throws for a non-owning wrapper. Otherwise it clears ownership so that Dispose only zeroes the
  /// handle, and returns the original pointer for native code to keep.
  /// </summary>
  internal static HandleRef swigRelease(VectorXd obj) {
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

  ~VectorXd() {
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
          kcorePINVOKE.delete_VectorXd(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Being lowercase, this does not override object.ToString, so string interpolation and
  /// Console.WriteLine will not call it; the text comes from native code.
  /// </summary>
  public string toString() {
    string ret = kcorePINVOKE.VectorXd_toString(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The native object is created before the wrapper is built with ownership, and a pending native
  /// exception is rethrown afterwards.
  /// </summary>
  public VectorXd() : this(kcorePINVOKE.new_VectorXd(), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

}

}
