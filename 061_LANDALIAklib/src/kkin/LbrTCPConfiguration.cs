/*
 * Wraps a native TCP configuration that extends TCPConfiguration with an alpha value and an
 * unsigned status, which getAlpha and getStatus read back. Objects are made by two constructors or
 * by three createRef overloads. These take nothing, a frame, or a frame together with alpha and
 * status. Every native call is followed by a check of kkinPINVOKE.SWIGPendingException that
 * rethrows a pending native error. Dispose deletes the owned native object once before handing
 * over to the base class.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class LbrTCPConfiguration : TCPConfiguration {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// cMemoryOwn governs only the derived pointer. The upcast pointer given to the base is always
  /// marked as owned.
  /// </summary>
  internal LbrTCPConfiguration(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.LbrTCPConfiguration_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LbrTCPConfiguration obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // Zeroing the handle after the optional delete means a second Dispose call finds nothing left
    // to release.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_LbrTCPConfiguration(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public LbrTCPConfiguration() : this(kkinPINVOKE.new_LbrTCPConfiguration__SWIG_0(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public LbrTCPConfiguration(LANDALIA.klib.kcore.HMatrix tcpFrame) : this(kkinPINVOKE.new_LbrTCPConfiguration__SWIG_1(LANDALIA.klib.kcore.HMatrix.getCPtr(tcpFrame)), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Runs in place on the native object and returns nothing. The only failure it reports is a
  /// pending native error, rethrown as an exception.
  /// </summary>
  public void initRedundancyParameters() {
    kkinPINVOKE.LbrTCPConfiguration_initRedundancyParameters(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static LbrTCPConfiguration createRef() {
    IntPtr cPtr = kkinPINVOKE.LbrTCPConfiguration_createRef__SWIG_0();
    LbrTCPConfiguration ret = (cPtr == IntPtr.Zero) ? null : new LbrTCPConfiguration(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static LbrTCPConfiguration createRef(LANDALIA.klib.kcore.HMatrix tcpFrame) {
    IntPtr cPtr = kkinPINVOKE.LbrTCPConfiguration_createRef__SWIG_1(LANDALIA.klib.kcore.HMatrix.getCPtr(tcpFrame));
    LbrTCPConfiguration ret = (cPtr == IntPtr.Zero) ? null : new LbrTCPConfiguration(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// alpha and status are passed by value. Because status is a uint, negative values cannot be
  /// supplied from C#.
  /// </summary>
  public static LbrTCPConfiguration createRef(LANDALIA.klib.kcore.HMatrix tcpFrame, double alpha, uint status) {
    IntPtr cPtr = kkinPINVOKE.LbrTCPConfiguration_createRef__SWIG_2(LANDALIA.klib.kcore.HMatrix.getCPtr(tcpFrame), alpha, status);
    LbrTCPConfiguration ret = (cPtr == IntPtr.Zero) ? null : new LbrTCPConfiguration(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The copy is wrapped as a plain TCPConfiguration, not an LbrTCPConfiguration, so a C# type test
  /// or cast to LbrTCPConfiguration on the result fails and getAlpha and getStatus are not
  /// reachable on it. A zero native pointer yields null.
  /// </summary>
  public override TCPConfiguration createCopy() {
    IntPtr cPtr = kkinPINVOKE.LbrTCPConfiguration_createCopy(swigCPtr);
    TCPConfiguration ret = (cPtr == IntPtr.Zero) ? null : new TCPConfiguration(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint getStatus() {
    uint ret = kkinPINVOKE.LbrTCPConfiguration_getStatus(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getAlpha() {
    double ret = kkinPINVOKE.LbrTCPConfiguration_getAlpha(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
