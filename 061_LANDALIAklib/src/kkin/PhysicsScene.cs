/*
 * Wraps a native scene built from a geometric root node and a list of kinematics structures.
 * Instances come from the constructors or from createRef. The getters hand back new managed
 * wrappers around native results, and scale forwards a factor to the native scene. Disposal
 * deletes the native object only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public class PhysicsScene : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal PhysicsScene(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PhysicsScene obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PhysicsScene() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The ownership flag is cleared before the delete and the handle is zeroed after it. Calls from
  /// both Dispose and the finalizer, or a repeated Dispose, therefore delete the native scene at
  /// most once.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          klib.kkin.kkinPINVOKE.delete_PhysicsScene(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public PhysicsScene() : this(klib.kkin.kkinPINVOKE.new_PhysicsScene__SWIG_0(), true) {
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public PhysicsScene(klib.kgeo.GeometricNode root, KinematicsStructureRefVector kinematicsStructures) : this(klib.kkin.kkinPINVOKE.new_PhysicsScene__SWIG_1(klib.kgeo.GeometricNode.getCPtr(root), KinematicsStructureRefVector.getCPtr(kinematicsStructures)), true) {
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static PhysicsScene createRef(klib.kgeo.GeometricNode root, KinematicsStructureRefVector kinematicsStructures) {
    IntPtr cPtr = klib.kkin.kkinPINVOKE.PhysicsScene_createRef(klib.kgeo.GeometricNode.getCPtr(root), KinematicsStructureRefVector.getCPtr(kinematicsStructures));
    // A zero pointer becomes null instead of a wrapper, so createRef can return null.
    PhysicsScene ret = (cPtr == IntPtr.Zero) ? null : new PhysicsScene(cPtr, true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public klib.kgeo.GeometricNode getRoot() {
    IntPtr cPtr = klib.kkin.kkinPINVOKE.PhysicsScene_getRoot(swigCPtr);
    // The returned node wrapper is marked as owning the native pointer it receives, and a zero
    // pointer gives null.
    klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new klib.kgeo.GeometricNode(cPtr, true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public KinematicsStructureRefVector getKinematicsStructures() {
    // Unlike the other getters, this one makes no zero check. The result is always wrapped in a
    // new vector object that owns the pointer.
    KinematicsStructureRefVector ret = new KinematicsStructureRefVector(klib.kkin.kkinPINVOKE.PhysicsScene_getKinematicsStructures(swigCPtr), true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void scale(double scale) {
    klib.kkin.kkinPINVOKE.PhysicsScene_scale(swigCPtr, scale);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
