/*
 * Wraps a native coloured point with an alpha value, adding getAlpha and setAlpha to IXyzRgbPoint.
 * Construction and disposal follow the two-pointer pattern of the other derived point wrappers.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class IXyzRgbAPoint : IXyzRgbPoint {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal IXyzRgbAPoint(IntPtr cPtr, bool cMemoryOwn) : base(kgeoPINVOKE.IXyzRgbAPoint_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IXyzRgbAPoint obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Releases this class's pointer, then base.Dispose releases the upcast pointer held further up
  /// the chain.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kgeoPINVOKE.delete_IXyzRgbAPoint(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual double getAlpha() {
    double ret = kgeoPINVOKE.IXyzRgbAPoint_getAlpha(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// No range check happens here; the value goes straight to the native call.
  /// </summary>
  public virtual void setAlpha(double alpha) {
    kgeoPINVOKE.IXyzRgbAPoint_setAlpha(swigCPtr, alpha);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
