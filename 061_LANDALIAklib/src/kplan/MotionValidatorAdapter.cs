/*
 * Wraps a native adapter that pairs a BaseMotionValidator with a SpaceInformationPtr; setValidator
 * and getValidator swap or read back the validator after construction. The wrapper owns its native
 * object unless that ownership is handed off through swigRelease, after which Dispose only forgets
 * the handle. Every native call is followed by a check that rethrows any exception recorded on the
 * native side.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class MotionValidatorAdapter : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected rather than private, so subclasses can change who frees the native object;
  /// swigRelease also writes it.
  /// </summary>
  protected bool swigCMemOwn;

  internal MotionValidatorAdapter(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(MotionValidatorAdapter obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands the native pointer to the caller. It throws if this wrapper does not own the pointer,
  /// then clears the flag so Dispose skips delete_MotionValidatorAdapter. It returns the handle
  /// captured before Dispose zeroes it. A null argument gives a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(MotionValidatorAdapter obj) {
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

  ~MotionValidatorAdapter() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock serializes an explicit Dispose with the finalizer. Clearing swigCMemOwn before
  /// deleting prevents a double delete.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kplanPINVOKE.delete_MotionValidatorAdapter(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public MotionValidatorAdapter(LANDALIA.klib.kplan.SpaceInformationPtr spaceInfo, LANDALIA.klib.kplan.BaseMotionValidator validator) : this(kplanPINVOKE.new_MotionValidatorAdapter(SpaceInformationPtr.getCPtr(spaceInfo), BaseMotionValidator.getCPtr(validator)), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike the constructor, this returns the native object as an opaque shared-pointer wrapper
  /// created with ownership true, not as a MotionValidatorAdapter.
  /// </summary>
  public static LANDALIA.klib.kplan.SWIGTYPE_p_std__shared_ptrT_landalia__klib__kplan__MotionValidatorAdapter_t createRef(LANDALIA.klib.kplan.SpaceInformationPtr spaceInfo, LANDALIA.klib.kplan.BaseMotionValidator validator) {
    LANDALIA.klib.kplan.SWIGTYPE_p_std__shared_ptrT_landalia__klib__kplan__MotionValidatorAdapter_t ret = new LANDALIA.klib.kplan.SWIGTYPE_p_std__shared_ptrT_landalia__klib__kplan__MotionValidatorAdapter_t(kplanPINVOKE.MotionValidatorAdapter_createRef(SpaceInformationPtr.getCPtr(spaceInfo), BaseMotionValidator.getCPtr(validator)), true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setValidator(LANDALIA.klib.kplan.BaseMotionValidator validator) {
    kplanPINVOKE.MotionValidatorAdapter_setValidator(swigCPtr, BaseMotionValidator.getCPtr(validator));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call builds a new BaseMotionValidator wrapper that owns the returned pointer, so two
  /// calls give two wrappers. A zero pointer yields null.
  /// </summary>
  public LANDALIA.klib.kplan.BaseMotionValidator getValidator() {
    IntPtr cPtr = kplanPINVOKE.MotionValidatorAdapter_getValidator(swigCPtr);
    BaseMotionValidator ret = (cPtr == IntPtr.Zero) ? null : new BaseMotionValidator(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
