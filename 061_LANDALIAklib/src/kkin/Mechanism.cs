/*
 * Wraps a native Mechanism, a KinematicsStructure that also takes a name, exposes an ID and
 * accepts a gravity vector. Four createRef overloads build it either from a base geometric node
 * plus a joint vector, or from an existing KinematicsStructure. Each of those forms can also take
 * an IDynamicModelCreator. Every factory returns null when the native side yields a zero pointer,
 * and rethrows any pending native error afterwards. Dispose deletes the owned native object once
 * and then defers to the base class.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class Mechanism : KinematicsStructure {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base constructor receives the upcast pointer and is told it owns it, whatever cMemoryOwn
  /// says.
  /// </summary>
  internal Mechanism(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.Mechanism_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Mechanism obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The ownership flag is cleared before the delete and the handle is zeroed after, so repeated
  /// Dispose calls release the native object at most once.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_Mechanism(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The parameter is named base_ because base is a C# keyword. The name string is marshalled to
  /// native code by the P/Invoke layer.
  /// </summary>
  public static Mechanism createRef(string name, LANDALIA.klib.kgeo.GeometricNode base_, JointRefVector joints) {
    IntPtr cPtr = kkinPINVOKE.Mechanism_createRef__SWIG_0(name, LANDALIA.klib.kgeo.GeometricNode.getCPtr(base_), JointRefVector.getCPtr(joints));
    Mechanism ret = (cPtr == IntPtr.Zero) ? null : new Mechanism(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Mechanism createRef(string name, LANDALIA.klib.kgeo.GeometricNode base_, JointRefVector joints, IDynamicModelCreator modelCreator) {
    IntPtr cPtr = kkinPINVOKE.Mechanism_createRef__SWIG_1(name, LANDALIA.klib.kgeo.GeometricNode.getCPtr(base_), JointRefVector.getCPtr(joints), IDynamicModelCreator.getCPtr(modelCreator));
    Mechanism ret = (cPtr == IntPtr.Zero) ? null : new Mechanism(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Builds the mechanism around an existing KinematicsStructure instead of a node and joint list;
  /// only its native pointer is passed.
  /// </summary>
  public static Mechanism createRef(string name, KinematicsStructure kinematicsStructure) {
    IntPtr cPtr = kkinPINVOKE.Mechanism_createRef__SWIG_2(name, KinematicsStructure.getCPtr(kinematicsStructure));
    Mechanism ret = (cPtr == IntPtr.Zero) ? null : new Mechanism(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Mechanism createRef(string name, KinematicsStructure kinematicsStructure, IDynamicModelCreator modelCreator) {
    IntPtr cPtr = kkinPINVOKE.Mechanism_createRef__SWIG_3(name, KinematicsStructure.getCPtr(kinematicsStructure), IDynamicModelCreator.getCPtr(modelCreator));
    Mechanism ret = (cPtr == IntPtr.Zero) ? null : new Mechanism(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each call builds a new ID wrapper marked as owning the returned native pointer, so repeated
  /// calls give distinct wrapper objects. A zero pointer yields null.
  /// </summary>
  public LANDALIA.klib.kcore.ID getID() {
    IntPtr cPtr = kkinPINVOKE.Mechanism_getID(swigCPtr);
    LANDALIA.klib.kcore.ID ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kcore.ID(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Virtual, so subclasses can override it, but this version only forwards the vector pointer to
  /// native code and stores nothing on the C# side.
  /// </summary>
  public virtual void setGravityVector(LANDALIA.klib.kcore.Vector3 gravityVector) {
    kkinPINVOKE.Mechanism_setGravityVector(swigCPtr, LANDALIA.klib.kcore.Vector3.getCPtr(gravityVector));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
