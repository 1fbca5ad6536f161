/*
 * Wraps a native factory that builds a BoundingSphere from point-cloud input. It uses the same
 * derived-wrapper layout as the mesh factory: an upcast handle owned by the IBoundingSphereFactory
 * base, plus its own handle and flag, both released by Dispose. The overloads accept either a
 * GeometricNode or a vector of point clouds with a transform and a name. They return an owning
 * BoundingSphere wrapper, or null for a zero pointer, after rethrowing any pending native
 * exception.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class BoundingSphereFactoryPointCloud : IBoundingSphereFactory {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal BoundingSphereFactoryPointCloud(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.BoundingSphereFactoryPointCloud_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(BoundingSphereFactoryPointCloud obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_BoundingSphereFactoryPointCloud(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The public constructor always takes ownership, so Dispose deletes the native factory.
  /// </summary>
  public BoundingSphereFactoryPointCloud() : this(kdistPINVOKE.new_BoundingSphereFactoryPointCloud(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when native code returns a zero pointer, and otherwise a wrapper that owns it.
  /// </summary>
  public static BoundingSphereFactoryPointCloud createRef() {
    IntPtr cPtr = kdistPINVOKE.BoundingSphereFactoryPointCloud_createRef();
    BoundingSphereFactoryPointCloud ret = (cPtr == IntPtr.Zero) ? null : new BoundingSphereFactoryPointCloud(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This override accepts a single GeometricNode, and a null node reaches native code as a zero
  /// handle.
  /// </summary>
  public override BoundingSphere createProximityStructure(LANDALIA.klib.kgeo.GeometricNode gNode) {
    IntPtr cPtr = kdistPINVOKE.BoundingSphereFactoryPointCloud_createProximityStructure__SWIG_0(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
    BoundingSphere ret = (cPtr == IntPtr.Zero) ? null : new BoundingSphere(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The point-cloud vector, the transform and the name are passed together to the native overload.
  /// A null vector or transform becomes a zero handle.
  /// </summary>
  public BoundingSphere createProximityStructure(LANDALIA.klib.kgeo.XYzPointCloudVector pointClouds, LANDALIA.klib.kcore.HMatrix absTransform, string name) {
    IntPtr cPtr = kdistPINVOKE.BoundingSphereFactoryPointCloud_createProximityStructure__SWIG_1(swigCPtr, LANDALIA.klib.kgeo.XYzPointCloudVector.getCPtr(pointClouds), LANDALIA.klib.kcore.HMatrix.getCPtr(absTransform), name);
    BoundingSphere ret = (cPtr == IntPtr.Zero) ? null : new BoundingSphere(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
