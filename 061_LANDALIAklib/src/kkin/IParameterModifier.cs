/*
 * Wraps a native parameter modifier with two virtual conversions, getModifiedValue and
 * getOriginalValue. Each sends one double to the native object and returns its double result, or
 * throws a pending native exception. Owned pointers are deleted once on dispose.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class IParameterModifier : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IParameterModifier(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IParameterModifier obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IParameterModifier() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kkinPINVOKE.delete_IParameterModifier(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The value is passed as it is. Nothing here clamps or checks it, so NaN or infinity reaches the
  /// native code unchanged.
  /// </summary>
  public virtual double getModifiedValue(double value) {
    double ret = kkinPINVOKE.IParameterModifier_getModifiedValue(swigCPtr, value);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Whether this undoes getModifiedValue is decided by the native object; this code only forwards
  /// the double.
  /// </summary>
  public virtual double getOriginalValue(double value) {
    double ret = kkinPINVOKE.IParameterModifier_getOriginalValue(swigCPtr, value);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
