/*
 * Base wrapper for a native 3D point. It exposes x, y and z through getters and setters that each
 * make one native call, then rethrow any exception the native side left pending. Derived point
 * wrappers pass an upcast pointer into this class and override Dispose, so this Dispose is what
 * finally releases that upcast pointer.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class IXyzPoint : IDisposable {
  /// <summary>
  /// Private to this class; derived wrappers keep their own separate handle field of the same name.
  /// </summary>
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IXyzPoint(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IXyzPoint obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was not called, since Dispose suppresses finalization.
  /// </summary>
  ~IXyzPoint() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Clearing the ownership flag before the delete and zeroing the handle after it make repeat
  /// calls do nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_IXyzPoint(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual double getX() {
    double ret = kgeoPINVOKE.IXyzPoint_getX(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double getY() {
    double ret = kgeoPINVOKE.IXyzPoint_getY(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double getZ() {
    double ret = kgeoPINVOKE.IXyzPoint_getZ(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void setX(double x) {
    kgeoPINVOKE.IXyzPoint_setX(swigCPtr, x);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void setY(double y) {
    kgeoPINVOKE.IXyzPoint_setY(swigCPtr, y);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void setZ(double z) {
    kgeoPINVOKE.IXyzPoint_setZ(swigCPtr, z);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
