/*
 * Wraps a native parameter modifier defined by a factor and an offset, and implements
 * IParameterModifier by forwarding value conversions to native code. Instances come from a default
 * or (factor, offset) constructor, or from createRef, createIdentityRef, createOffsetRef and
 * createFactorRef. Each of those factories returns null when the native side yields no object.
 * getFactor and getOffset read the parameters back, and setIsIdentity changes the native object in
 * place. Every native call is checked for a pending native error, which is rethrown as a C#
 * exception.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class LinearModifier : IParameterModifier {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base holds the upcast pointer and always owns it. This class tracks ownership of its own
  /// pointer separately in swigCMemOwnDerived.
  /// </summary>
  internal LinearModifier(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.LinearModifier_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LinearModifier obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Safe to reach more than once: the ownership flag is cleared before deleting and the handle is
  /// zeroed after, so the native delete happens at most once.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_LinearModifier(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public LinearModifier() : this(kkinPINVOKE.new_LinearModifier__SWIG_0(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public LinearModifier(double factor, double offset) : this(kkinPINVOKE.new_LinearModifier__SWIG_1(factor, offset), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setIsIdentity() {
    kkinPINVOKE.LinearModifier_setIsIdentity(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static LinearModifier createIdentityRef() {
    IntPtr cPtr = kkinPINVOKE.LinearModifier_createIdentityRef();
    LinearModifier ret = (cPtr == IntPtr.Zero) ? null : new LinearModifier(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Only the offset is supplied; the factor of the resulting modifier is chosen natively and can
  /// be read back with getFactor.
  /// </summary>
  public static LinearModifier createOffsetRef(double offset) {
    IntPtr cPtr = kkinPINVOKE.LinearModifier_createOffsetRef(offset);
    LinearModifier ret = (cPtr == IntPtr.Zero) ? null : new LinearModifier(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Only the factor is supplied; the offset is chosen natively and can be read back with
  /// getOffset.
  /// </summary>
  public static LinearModifier createFactorRef(double factor) {
    IntPtr cPtr = kkinPINVOKE.LinearModifier_createFactorRef(factor);
    LinearModifier ret = (cPtr == IntPtr.Zero) ? null : new LinearModifier(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static LinearModifier createRef(double factor, double offset) {
    IntPtr cPtr = kkinPINVOKE.LinearModifier_createRef(factor, offset);
    LinearModifier ret = (cPtr == IntPtr.Zero) ? null : new LinearModifier(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This method and getOriginalValue both pass the value to native code and return its result
  /// unchanged, so the arithmetic is not visible on the C# side.
  /// </summary>
  public override double getModifiedValue(double value) {
    double ret = kkinPINVOKE.LinearModifier_getModifiedValue(swigCPtr, value);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override double getOriginalValue(double value) {
    double ret = kkinPINVOKE.LinearModifier_getOriginalValue(swigCPtr, value);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getOffset() {
    double ret = kkinPINVOKE.LinearModifier_getOffset(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getFactor() {
    double ret = kkinPINVOKE.LinearModifier_getFactor(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
