/*
 * Extends the collision-checker wrapper with two distance queries that return doubles straight
 * from native code. Each instance holds two handles. The base gets an upcast pointer that it
 * always owns. The derived class keeps the original pointer with its own flag. Dispose releases
 * the derived handle first and then runs the base Dispose, so both are cleared under one lock.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class BaseDistanceCalculator : BaseCollisionChecker {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The upcast pointer is passed with ownership true whatever cMemoryOwn is, so the base Dispose
  /// always deletes its own native upcast object.
  /// </summary>
  internal BaseDistanceCalculator(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.BaseDistanceCalculator_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(BaseDistanceCalculator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_BaseDistanceCalculator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // The base Dispose runs even when the derived handle is already zero, so the base handle is
      // released on every Dispose call.
      base.Dispose(disposing);
    }
  }

  public virtual double calcDistance() {
    double ret = kdistPINVOKE.BaseDistanceCalculator_calcDistance(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double calcDistanceBetweenSafetyZones() {
    double ret = kdistPINVOKE.BaseDistanceCalculator_calcDistanceBetweenSafetyZones(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
