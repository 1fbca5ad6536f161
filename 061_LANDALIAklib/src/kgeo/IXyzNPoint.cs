/*
 * Wraps a native point that carries normal components next to its position. The x, y and z
 * accessors come from IXyzPoint, while getNx, setNx and their siblings read and write the normal
 * components. Two pointers are held: the base gets one built from an upcast of the same native
 * pointer, and this class keeps the original. Each is released in its own Dispose step.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class IXyzNPoint : IXyzPoint {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base wrapper always receives ownership of the upcast pointer, while this class's own
  /// ownership follows cMemoryOwn.
  /// </summary>
  internal IXyzNPoint(IntPtr cPtr, bool cMemoryOwn) : base(kgeoPINVOKE.IXyzNPoint_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IXyzNPoint obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Releases this class's pointer first, then calls base.Dispose inside the same lock so the
  /// upcast pointer is released too. A repeated call finds both handles zeroed and does nothing.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kgeoPINVOKE.delete_IXyzNPoint(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual double getNx() {
    // Reads through this class's own pointer, not the upcast one kept in the base.
    double ret = kgeoPINVOKE.IXyzNPoint_getNx(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double getNy() {
    double ret = kgeoPINVOKE.IXyzNPoint_getNy(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double getNz() {
    double ret = kgeoPINVOKE.IXyzNPoint_getNz(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void setNx(double x) {
    kgeoPINVOKE.IXyzNPoint_setNx(swigCPtr, x);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void setNy(double y) {
    kgeoPINVOKE.IXyzNPoint_setNy(swigCPtr, y);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void setNz(double z) {
    kgeoPINVOKE.IXyzNPoint_setNz(swigCPtr, z);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
