/*
 * Wraps a native LBR kinematics solver in a C# class derived from IKinematicsSolver, and forwards
 * every operation through kkinPINVOKE calls on the native pointer it holds. Instances come from
 * the public constructor or from createRef. Both pass the kinematics structure, variant, modifier
 * vector and two transforms to native code as pointers. After each native call the wrapper checks
 * kkinPINVOKE.SWIGPendingException and rethrows any error raised natively, so failures reach
 * callers as C# exceptions. Dispose releases the owned native object at most once and then defers
 * to the base class.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class LbrKinematicsSolver : IKinematicsSolver {
  /// <summary>
  /// Native pointer for this derived type, kept apart from the upcast pointer held by the base.
  /// Wrapping it in HandleRef keeps this object reachable while a native call is running.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper must delete the native object. Dispose clears it before deleting, so a
  /// repeated Dispose never deletes twice.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base receives the pointer converted by LbrKinematicsSolver_SWIGSmartPtrUpcast and is
  /// always told it owns that pointer. cMemoryOwn governs only the derived pointer stored here.
  /// </summary>
  internal LbrKinematicsSolver(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.LbrKinematicsSolver_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LbrKinematicsSolver obj) {
    // A null wrapper maps to a zero handle, so native code receives a null pointer instead of C#
    // throwing here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // The lock makes the check, delete and clear sequence atomic per instance. Once the handle is
    // zeroed, later calls skip the delete and only reach base.Dispose.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_LbrKinematicsSolver(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public LbrKinematicsSolver(KinematicsStructure kinematicsStructure, LbrKinematicsSolver.Variant variant, IParameterModifierRefVector modifier, LANDALIA.klib.kcore.HMatrix flangeTransform, LANDALIA.klib.kcore.HMatrix toolTransform) : this(kkinPINVOKE.new_LbrKinematicsSolver(KinematicsStructure.getCPtr(kinematicsStructure), (int)variant, IParameterModifierRefVector.getCPtr(modifier), LANDALIA.klib.kcore.HMatrix.getCPtr(flangeTransform), LANDALIA.klib.kcore.HMatrix.getCPtr(toolTransform)), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when the native side hands back a zero pointer. The wrapper is built before the
  /// pending-exception check, so a native error is still thrown afterwards.
  /// </summary>
  public static LbrKinematicsSolver createRef(KinematicsStructure kinematicsStructure, LbrKinematicsSolver.Variant variant, IParameterModifierRefVector modifier, LANDALIA.klib.kcore.HMatrix flangeTransform, LANDALIA.klib.kcore.HMatrix toolTransform) {
    IntPtr cPtr = kkinPINVOKE.LbrKinematicsSolver_createRef(KinematicsStructure.getCPtr(kinematicsStructure), (int)variant, IParameterModifierRefVector.getCPtr(modifier), LANDALIA.klib.kcore.HMatrix.getCPtr(flangeTransform), LANDALIA.klib.kcore.HMatrix.getCPtr(toolTransform));
    LbrKinematicsSolver ret = (cPtr == IntPtr.Zero) ? null : new LbrKinematicsSolver(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LbrKinematicsSolver.Variant getVariant() {
    int ret = kkinPINVOKE.LbrKinematicsSolver_getVariant(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return (LbrKinematicsSolver.Variant)ret;
  }

  /// <summary>
  /// Crosses to native code as its int value: kg7 is 0 and kg14 is 1. getVariant casts back without
  /// a range check, so an unknown native value becomes an unnamed enum value.
  /// </summary>
  public enum Variant {
    kg7,
    kg14
  }

  /// <summary>
  /// The returned int comes straight from native code, and the wrapper does not interpret it.
  /// </summary>
  public override int getForwardKinematics(JointValues jointValues, TCPConfiguration tcpConfigurationResult, bool checkPositionLimits) {
    int ret = kkinPINVOKE.LbrKinematicsSolver_getForwardKinematics__SWIG_0(swigCPtr, JointValues.getCPtr(jointValues), TCPConfiguration.getCPtr(tcpConfigurationResult), checkPositionLimits);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Leaving out checkPositionLimits selects a separate native entry point, so its default is
  /// decided natively, not here. The same holds for the getBackwardKinematics overloads.
  /// </summary>
  public override int getForwardKinematics(JointValues jointValues, TCPConfiguration tcpConfigurationResult) {
    int ret = kkinPINVOKE.LbrKinematicsSolver_getForwardKinematics__SWIG_1(swigCPtr, JointValues.getCPtr(jointValues), TCPConfiguration.getCPtr(tcpConfigurationResult));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int getBackwardKinematics(JointValues jointValuesResult, TCPConfiguration tcpConfiguration, bool checkPositionLimits) {
    int ret = kkinPINVOKE.LbrKinematicsSolver_getBackwardKinematics__SWIG_0(swigCPtr, JointValues.getCPtr(jointValuesResult), TCPConfiguration.getCPtr(tcpConfiguration), checkPositionLimits);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override int getBackwardKinematics(JointValues jointValuesResult, TCPConfiguration tcpConfiguration) {
    int ret = kkinPINVOKE.LbrKinematicsSolver_getBackwardKinematics__SWIG_1(swigCPtr, JointValues.getCPtr(jointValuesResult), TCPConfiguration.getCPtr(tcpConfiguration));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
