/*
 * Manages native bounding spheres keyed by GeometricNode, built through an IBoundingSphereFactory
 * given at creation. Add nodes with addProximityStructure, refresh them with
 * updateProximityStructures, and trim the map with cleanProximityStructureMap, which takes the set
 * of nodes to keep. Spheres are read back per node, and the whole set can be read as a coloured
 * GeometricNode for display. Managed code can create instances only through createRef.
 */
namespace LANDALIA.klib.kdist {
using System;
using System.Runtime.InteropServices;

public class ProximityStructureManagerBoundingSphere : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;
  /// <summary>
  /// Only createRef and internal code reach this constructor; ownership decides whether Dispose
  /// deletes the native manager.
  /// </summary>
  internal ProximityStructureManagerBoundingSphere(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ProximityStructureManagerBoundingSphere obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ProximityStructureManagerBoundingSphere() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Locked and idempotent: the flag is cleared before the delete and the handle is zeroed after
    // it.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_ProximityStructureManagerBoundingSphere(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public static ProximityStructureManagerBoundingSphere createRef(IBoundingSphereFactory psFactory) {
    // A null factory is passed as a zero handle; a zero native result yields null.
    IntPtr cPtr = kdistPINVOKE.ProximityStructureManagerBoundingSphere_createRef(IBoundingSphereFactory.getCPtr(psFactory));
    ProximityStructureManagerBoundingSphere ret = (cPtr == IntPtr.Zero) ? null : new ProximityStructureManagerBoundingSphere(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void addProximityStructure(LANDALIA.klib.kgeo.GeometricNode gNode) {
    // The node is passed by handle; a native error raised here is rethrown after the call.
    kdistPINVOKE.ProximityStructureManagerBoundingSphere_addProximityStructure(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public void updateProximityStructures() {
    kdistPINVOKE.ProximityStructureManagerBoundingSphere_updateProximityStructures(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public void cleanProximityStructureMap(LANDALIA.klib.kgeo.GeometricNodeSet keepNodes) {
    // keepNodes is forwarded by handle; the map's contents are managed entirely on the native
    // side.
    kdistPINVOKE.ProximityStructureManagerBoundingSphere_cleanProximityStructureMap(swigCPtr, LANDALIA.klib.kgeo.GeometricNodeSet.getCPtr(keepNodes));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public BoundingSphere getProximityStructure(LANDALIA.klib.kgeo.GeometricNode gNode) {
    IntPtr cPtr = kdistPINVOKE.ProximityStructureManagerBoundingSphere_getProximityStructure(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
    // Null when native code returns a zero pointer, for example for a node with no stored sphere;
    // otherwise the wrapper owns the returned sphere.
    BoundingSphere ret = (cPtr == IntPtr.Zero) ? null : new BoundingSphere(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kgeo.GeometricNode getVisualRepresentation(LANDALIA.klib.kgeo.Color color) {
    IntPtr cPtr = kdistPINVOKE.ProximityStructureManagerBoundingSphere_getVisualRepresentation(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    // The returned node wrapper owns its native object; null on a zero pointer.
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
