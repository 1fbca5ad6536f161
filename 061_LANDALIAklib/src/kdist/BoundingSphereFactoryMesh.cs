/*
 * Wraps a native factory that builds a BoundingSphere from mesh input. It follows the
 * derived-wrapper pattern: an upcast handle owned by the IBoundingSphereFactory base, plus its own
 * handle and flag. Dispose releases both. Each createProximityStructure overload passes handles to
 * native code and returns an owning BoundingSphere, or null for a zero pointer. Any pending native
 * exception is rethrown before the result is returned.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class BoundingSphereFactoryMesh : IBoundingSphereFactory {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal BoundingSphereFactoryMesh(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.BoundingSphereFactoryMesh_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(BoundingSphereFactoryMesh obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_BoundingSphereFactoryMesh(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The public constructor always takes ownership, so this wrapper's Dispose deletes the native
  /// factory.
  /// </summary>
  public BoundingSphereFactoryMesh() : this(kdistPINVOKE.new_BoundingSphereFactoryMesh(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when native code returns a zero pointer.
  /// </summary>
  public static BoundingSphereFactoryMesh createRef() {
    IntPtr cPtr = kdistPINVOKE.BoundingSphereFactoryMesh_createRef();
    BoundingSphereFactoryMesh ret = (cPtr == IntPtr.Zero) ? null : new BoundingSphereFactoryMesh(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This override accepts a single GeometricNode, and a null node reaches native code as a zero
  /// handle.
  /// </summary>
  public override BoundingSphere createProximityStructure(LANDALIA.klib.kgeo.GeometricNode gNode) {
    IntPtr cPtr = kdistPINVOKE.BoundingSphereFactoryMesh_createProximityStructure__SWIG_0(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
    BoundingSphere ret = (cPtr == IntPtr.Zero) ? null : new BoundingSphere(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This overload takes a vector of rigid bodies, an absolute transform and a name string. The
  /// string is marshalled by the default P/Invoke rules for the kdistPINVOKE declaration.
  /// </summary>
  public BoundingSphere createProximityStructure(LANDALIA.klib.kgeo.RigidBodyVector rigidBodies, LANDALIA.klib.kcore.HMatrix absTransform, string name) {
    IntPtr cPtr = kdistPINVOKE.BoundingSphereFactoryMesh_createProximityStructure__SWIG_1(swigCPtr, LANDALIA.klib.kgeo.RigidBodyVector.getCPtr(rigidBodies), LANDALIA.klib.kcore.HMatrix.getCPtr(absTransform), name);
    BoundingSphere ret = (cPtr == IntPtr.Zero) ? null : new BoundingSphere(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
