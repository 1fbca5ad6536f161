/*
 * Wraps a native point that has a position, a colour from IXyzRgbPoint, and normal components read
 * and written by getNx, getNy, getNz and their setters. It holds its own pointer plus the upcast
 * one kept in the base, and disposal releases this class's pointer before the base's. Each
 * accessor rethrows any pending native exception after its call returns.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class IXyzNRgbPoint : IXyzRgbPoint {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The upcast pointer given to the base is always marked owned; only this class's pointer follows
  /// cMemoryOwn.
  /// </summary>
  internal IXyzNRgbPoint(IntPtr cPtr, bool cMemoryOwn) : base(kgeoPINVOKE.IXyzNRgbPoint_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IXyzNRgbPoint obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Same order as the other derived wrappers: this pointer first, then base.Dispose under the same
  /// lock.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kgeoPINVOKE.delete_IXyzNRgbPoint(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual double getNx() {
    // Reads through this class's own pointer, not the upcast one held by the base.
    double ret = kgeoPINVOKE.IXyzNRgbPoint_getNx(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double getNy() {
    double ret = kgeoPINVOKE.IXyzNRgbPoint_getNy(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double getNz() {
    double ret = kgeoPINVOKE.IXyzNRgbPoint_getNz(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void setNx(double x) {
    kgeoPINVOKE.IXyzNRgbPoint_setNx(swigCPtr, x);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void setNy(double y) {
    kgeoPINVOKE.IXyzNRgbPoint_setNy(swigCPtr, y);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void setNz(double z) {
    kgeoPINVOKE.IXyzNRgbPoint_setNz(swigCPtr, z);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
