/*
 * Wraps a native adapter built from a SpaceInformationPtr and a BaseStateValidator, owning it
 * through a handle and a flag and deleting it at most once from Dispose or the finalizer. Its
 * validator can be swapped and read back, and createRef gives the adapter as an opaque
 * shared-pointer token instead of this wrapper.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class StateValidatorAdapter : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal StateValidatorAdapter(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(StateValidatorAdapter obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Transfers ownership out: fails if this wrapper does not own the pointer, otherwise clears the
  /// flag first so the Dispose call only zeros the handle, and returns the handle captured
  /// beforehand.
  /// </summary>
  internal static HandleRef swigRelease(StateValidatorAdapter obj) {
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

  ~StateValidatorAdapter() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kplanPINVOKE.delete_StateValidatorAdapter(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public StateValidatorAdapter(SpaceInformationPtr spaceInfo, BaseStateValidator validator) : this(kplanPINVOKE.new_StateValidatorAdapter(SpaceInformationPtr.getCPtr(spaceInfo), BaseStateValidator.getCPtr(validator)), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The result is always a new opaque wrapper, never null, and that type has no Dispose, so
  /// nothing on the managed side releases it.
  /// </summary>
  public static SWIGTYPE_p_std__shared_ptrT_landalia__klib__kplan__StateValidatorAdapter_t createRef(SpaceInformationPtr spaceInfo, BaseStateValidator validator) {
    SWIGTYPE_p_std__shared_ptrT_landalia__klib__kplan__StateValidatorAdapter_t ret = new SWIGTYPE_p_std__shared_ptrT_landalia__klib__kplan__StateValidatorAdapter_t(kplanPINVOKE.StateValidatorAdapter_createRef(SpaceInformationPtr.getCPtr(spaceInfo), BaseStateValidator.getCPtr(validator)), true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setValidator(BaseStateValidator validator) {
    kplanPINVOKE.StateValidatorAdapter_setValidator(swigCPtr, BaseStateValidator.getCPtr(validator));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call makes a new BaseStateValidator wrapper with ownership true around the returned
  /// pointer; a zero pointer gives null.
  /// </summary>
  public BaseStateValidator getValidator() {
    IntPtr cPtr = kplanPINVOKE.StateValidatorAdapter_getValidator(swigCPtr);
    BaseStateValidator ret = (cPtr == IntPtr.Zero) ? null : new BaseStateValidator(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
