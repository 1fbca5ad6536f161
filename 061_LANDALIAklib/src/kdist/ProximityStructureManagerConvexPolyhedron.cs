/*
 * Wraps a native proximity-structure manager whose structures are ConvexPolyhedron objects, and
 * forwards each call through kdistPINVOKE. createRef builds an owning instance from a
 * ConvexPolyhedronFactory. After that, nodes are added, the structures are updated, the map is
 * pruned to a set of kept nodes, and single structures or a drawable node can be fetched. Every
 * public method that calls native code checks for a pending native exception afterwards and
 * rethrows it on the managed side.
 */
namespace LANDALIA.klib.kdist {
	using System;
	using System.Runtime.InteropServices;

	public class ProximityStructureManagerConvexPolyhedron : IDisposable {
	  /// <summary>
	  /// Native pointer paired with this wrapper, so the wrapper stays reachable until each interop
	  /// call that uses it returns; zeroed once disposed.
	  /// </summary>
	  private HandleRef swigCPtr;
	  /// <summary>
	  /// True when this wrapper must delete the native object; cleared before the delete call so
	  /// the object is deleted at most once.
	  /// </summary>
	  private bool swigCMemOwnBase;

	  internal ProximityStructureManagerConvexPolyhedron(IntPtr cPtr, bool cMemoryOwn) {
	    swigCMemOwnBase = cMemoryOwn;
	    swigCPtr = new HandleRef(this, cPtr);
	  }

	  internal static HandleRef getCPtr(ProximityStructureManagerConvexPolyhedron obj) {
	    // A null wrapper becomes a zero handle, so native code receives a null pointer instead of
	    // the call failing here.
	    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	  }

	  ~ProximityStructureManagerConvexPolyhedron() {
	    Dispose(false);
	  }

	  public void Dispose() {
	    Dispose(true);
	    GC.SuppressFinalize(this);
	  }

	  protected virtual void Dispose(bool disposing) {
	    // The lock keeps an explicit Dispose and the finalizer from deleting together; the zero
	    // check makes repeated calls do nothing, and a non-owning wrapper only drops its pointer.
	    lock(this) {
	      if (swigCPtr.Handle != IntPtr.Zero) {
	        if (swigCMemOwnBase) {
	          swigCMemOwnBase = false;
	          kdistPINVOKE.delete_ProximityStructureManagerConvexPolyhedron(swigCPtr);
	        }
	        swigCPtr = new HandleRef(null, IntPtr.Zero);
	      }
	    }
	  }

	  public static ProximityStructureManagerConvexPolyhedron createRef(ConvexPolyhedronFactory psFactory) {
	    IntPtr cPtr = kdistPINVOKE.ProximityStructureManagerConvexPolyhedron_createRef(ConvexPolyhedronFactory.getCPtr(psFactory));
	    // A zero pointer from native code gives null; otherwise the new wrapper owns the native
	    // manager and deletes it on Dispose or finalization.
	    ProximityStructureManagerConvexPolyhedron ret = (cPtr == IntPtr.Zero) ? null : new ProximityStructureManagerConvexPolyhedron(cPtr, true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  public void addProximityStructure(LANDALIA.klib.kgeo.GeometricNode gNode) {
	    kdistPINVOKE.ProximityStructureManagerConvexPolyhedron_addProximityStructure(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  public void updateProximityStructures() {
	    kdistPINVOKE.ProximityStructureManagerConvexPolyhedron_updateProximityStructures(swigCPtr);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  public void cleanProximityStructureMap(LANDALIA.klib.kgeo.GeometricNodeSet keepNodes) {
	    // keepNodes goes to native code through getCPtr, so passing null sends a null pointer.
	    kdistPINVOKE.ProximityStructureManagerConvexPolyhedron_cleanProximityStructureMap(swigCPtr, LANDALIA.klib.kgeo.GeometricNodeSet.getCPtr(keepNodes));
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  public ConvexPolyhedron getProximityStructure(LANDALIA.klib.kgeo.GeometricNode gNode) {
	    IntPtr cPtr = kdistPINVOKE.ProximityStructureManagerConvexPolyhedron_getProximityStructure(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
	    // Returns null when native code gives no structure for gNode; a found structure comes back
	    // in a wrapper marked as owning.
	    ConvexPolyhedron ret = (cPtr == IntPtr.Zero) ? null : new ConvexPolyhedron(cPtr, true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  public LANDALIA.klib.kgeo.GeometricNode getVisualRepresentation(LANDALIA.klib.kgeo.Color color) {
	    IntPtr cPtr = kdistPINVOKE.ProximityStructureManagerConvexPolyhedron_getVisualRepresentation(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
	    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	}

}
