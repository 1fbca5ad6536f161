/*
 * Exposes a native kinematics solver through two pairs of virtual overloads. Each method passes a
 * JointValues and a TCPConfiguration by handle, one of them named as the result, and returns the
 * native int unchanged. Any pending native exception is thrown instead of returning. Subclasses
 * can override the methods.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class IKinematicsSolver : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IKinematicsSolver(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IKinematicsSolver obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IKinematicsSolver() {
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
          kkinPINVOKE.delete_IKinematicsSolver(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Sends checkPositionLimits to its own native overload. The int result is not interpreted here,
  /// and a null argument is sent as a zero pointer.
  /// </summary>
  public virtual int getForwardKinematics(JointValues jointValues, TCPConfiguration tcpConfigurationResult, bool checkPositionLimits) {
    int ret = kkinPINVOKE.IKinematicsSolver_getForwardKinematics__SWIG_0(swigCPtr, JointValues.getCPtr(jointValues), TCPConfiguration.getCPtr(tcpConfigurationResult), checkPositionLimits);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Calls a separate native overload that takes no limit flag, so whatever default it applies is
  /// decided natively, not here.
  /// </summary>
  public virtual int getForwardKinematics(JointValues jointValues, TCPConfiguration tcpConfigurationResult) {
    int ret = kkinPINVOKE.IKinematicsSolver_getForwardKinematics__SWIG_1(swigCPtr, JointValues.getCPtr(jointValues), TCPConfiguration.getCPtr(tcpConfigurationResult));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Sends checkPositionLimits to its own native overload. The int result is returned as the native
  /// solver gave it.
  /// </summary>
  public virtual int getBackwardKinematics(JointValues jointValuesResult, TCPConfiguration tcpConfiguration, bool checkPositionLimits) {
    int ret = kkinPINVOKE.IKinematicsSolver_getBackwardKinematics__SWIG_0(swigCPtr, JointValues.getCPtr(jointValuesResult), TCPConfiguration.getCPtr(tcpConfiguration), checkPositionLimits);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Calls the native overload without a limit flag, leaving its default behaviour to the native
  /// side.
  /// </summary>
  public virtual int getBackwardKinematics(JointValues jointValuesResult, TCPConfiguration tcpConfiguration) {
    int ret = kkinPINVOKE.IKinematicsSolver_getBackwardKinematics__SWIG_1(swigCPtr, JointValues.getCPtr(jointValuesResult), TCPConfiguration.getCPtr(tcpConfiguration));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
