/*
 * Wraps a native proximity-structure manager whose structures are InnerSphereTree objects, built
 * from an IIstFactory passed to createRef. Its methods follow the same lifecycle: add structures
 * for nodes, update them, prune the map to the nodes to keep, then read a structure back or ask
 * for a drawable node coloured with a given Color. Each public method that calls native code turns
 * a pending native exception into a managed throw before returning.
 */
namespace LANDALIA.klib.kdist {
	using System;
	using System.Runtime.InteropServices;

	public class ProximityStructureManagerInnerSphereTree : IDisposable {
	  /// <summary>
	  /// Native pointer tied to this wrapper for the length of each interop call; set to zero after
	  /// disposal so later Dispose calls skip the delete.
	  /// </summary>
	  private HandleRef swigCPtr;
	  /// <summary>
	  /// Whether this wrapper owns the native manager; reset to false just before deletion.
	  /// </summary>
	  private bool swigCMemOwnBase;

	  internal ProximityStructureManagerInnerSphereTree(IntPtr cPtr, bool cMemoryOwn) {
	    swigCMemOwnBase = cMemoryOwn;
	    swigCPtr = new HandleRef(this, cPtr);
	  }

	  internal static HandleRef getCPtr(ProximityStructureManagerInnerSphereTree obj) {
	    // Lets callers pass a null wrapper; native code then receives a zero pointer.
	    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	  }

	  ~ProximityStructureManagerInnerSphereTree() {
	    Dispose(false);
	  }

	  public void Dispose() {
	    Dispose(true);
	    GC.SuppressFinalize(this);
	  }

	  protected virtual void Dispose(bool disposing) {
	    // Runs under a lock so the finalizer and Dispose cannot both delete; only an owning
	    // wrapper deletes, and every wrapper forgets its pointer.
	    lock(this) {
	      if (swigCPtr.Handle != IntPtr.Zero) {
	        if (swigCMemOwnBase) {
	          swigCMemOwnBase = false;
	          kdistPINVOKE.delete_ProximityStructureManagerInnerSphereTree(swigCPtr);
	        }
	        swigCPtr = new HandleRef(null, IntPtr.Zero);
	      }
	    }
	  }

	  public static ProximityStructureManagerInnerSphereTree createRef(IIstFactory psFactory) {
	    IntPtr cPtr = kdistPINVOKE.ProximityStructureManagerInnerSphereTree_createRef(IIstFactory.getCPtr(psFactory));
	    // Null when native code returns no manager; a non-null result owns its native object.
	    ProximityStructureManagerInnerSphereTree ret = (cPtr == IntPtr.Zero) ? null : new ProximityStructureManagerInnerSphereTree(cPtr, true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  public void addProximityStructure(LANDALIA.klib.kgeo.GeometricNode gNode) {
	    kdistPINVOKE.ProximityStructureManagerInnerSphereTree_addProximityStructure(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  public void updateProximityStructures() {
	    kdistPINVOKE.ProximityStructureManagerInnerSphereTree_updateProximityStructures(swigCPtr);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  public void cleanProximityStructureMap(LANDALIA.klib.kgeo.GeometricNodeSet keepNodes) {
	    // A null keepNodes is passed on as a zero pointer by getCPtr.
	    kdistPINVOKE.ProximityStructureManagerInnerSphereTree_cleanProximityStructureMap(swigCPtr, LANDALIA.klib.kgeo.GeometricNodeSet.getCPtr(keepNodes));
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  public InnerSphereTree getProximityStructure(LANDALIA.klib.kgeo.GeometricNode gNode) {
	    IntPtr cPtr = kdistPINVOKE.ProximityStructureManagerInnerSphereTree_getProximityStructure(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
	    // Null when native code has no structure for gNode; otherwise the InnerSphereTree wrapper
	    // is created as owning.
	    InnerSphereTree ret = (cPtr == IntPtr.Zero) ? null : new InnerSphereTree(cPtr, true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  public LANDALIA.klib.kgeo.GeometricNode getVisualRepresentation(LANDALIA.klib.kgeo.Color color) {
	    IntPtr cPtr = kdistPINVOKE.ProximityStructureManagerInnerSphereTree_getVisualRepresentation(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
	    // The drawable node is wrapped as owning, or null when native code returns a zero pointer.
	    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	}

}
