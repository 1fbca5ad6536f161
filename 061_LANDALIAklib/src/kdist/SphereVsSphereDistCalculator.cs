/*
 * Wraps a native pair-distance calculator that works on bounding spheres and overrides the virtual
 * operations of IPairDistCalculator. It is built from two ProximityStructureManagerBoundingSphere
 * managers, from two IBoundingSphereFactory objects, or through createRef. Nodes are registered
 * with the first or second manager, the structures are updated, and calculateDistance or
 * checkCollision returns a Result for a node pair. Two native handles are held, one in this class
 * and one upcast handle in the base, and disposal releases this class's handle first, then the
 * base's.
 */
namespace LANDALIA.klib.kdist {
	using System;
	using System.Runtime.InteropServices;

	public class SphereVsSphereDistCalculator : IPairDistCalculator {
	  /// <summary>
	  /// This class's own native pointer, kept apart from the upcast pointer stored by the base
	  /// class.
	  /// </summary>
	  private HandleRef swigCPtr;
	  /// <summary>
	  /// Ownership flag for this class's pointer only; the base class tracks its own flag.
	  /// </summary>
	  private bool swigCMemOwnDerived;

	  /// <summary>
	  /// The base receives the pointer converted by SphereVsSphereDistCalculator_SWIGSmartPtrUpcast
	  /// with ownership true, whatever cMemoryOwn is; this class keeps the unconverted pointer and
	  /// cMemoryOwn for itself.
	  /// </summary>
	  internal SphereVsSphereDistCalculator(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.SphereVsSphereDistCalculator_SWIGSmartPtrUpcast(cPtr), true) {
	    swigCMemOwnDerived = cMemoryOwn;
	    swigCPtr = new HandleRef(this, cPtr);
	  }

	  internal static HandleRef getCPtr(SphereVsSphereDistCalculator obj) {
	    // A null calculator is passed to native code as a zero pointer.
	    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	  }

	  protected override void Dispose(bool disposing) {
	    // Under one lock, the owned native object is deleted once and the handle is zeroed, then
	    // base.Dispose releases the base handle; repeat calls skip the delete but still reach the
	    // base.
	    lock(this) {
	      if (swigCPtr.Handle != IntPtr.Zero) {
	        if (swigCMemOwnDerived) {
	          swigCMemOwnDerived = false;
	          kdistPINVOKE.delete_SphereVsSphereDistCalculator(swigCPtr);
	        }
	        swigCPtr = new HandleRef(null, IntPtr.Zero);
	      }
	      base.Dispose(disposing);
	    }
	  }

	  /// <summary>
	  /// Ownership true; both managers go to native code through getCPtr, so null becomes a zero
	  /// pointer.
	  /// </summary>
	  public SphereVsSphereDistCalculator(ProximityStructureManagerBoundingSphere firstPsManager, ProximityStructureManagerBoundingSphere secondPsManager) : this(kdistPINVOKE.new_SphereVsSphereDistCalculator__SWIG_0(ProximityStructureManagerBoundingSphere.getCPtr(firstPsManager), ProximityStructureManagerBoundingSphere.getCPtr(secondPsManager)), true) {
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  /// <summary>
	  /// Builds the calculator from two sphere factories instead of ready-made managers; the new
	  /// object is owned by this wrapper.
	  /// </summary>
	  public SphereVsSphereDistCalculator(IBoundingSphereFactory firstSphereFactory, IBoundingSphereFactory secondSphereFactory) : this(kdistPINVOKE.new_SphereVsSphereDistCalculator__SWIG_1(IBoundingSphereFactory.getCPtr(firstSphereFactory), IBoundingSphereFactory.getCPtr(secondSphereFactory)), true) {
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  public static SphereVsSphereDistCalculator createRef() {
	    IntPtr cPtr = kdistPINVOKE.SphereVsSphereDistCalculator_createRef__SWIG_0();
	    // Takes no arguments; null when native code returns a zero pointer, otherwise an owning
	    // wrapper.
	    SphereVsSphereDistCalculator ret = (cPtr == IntPtr.Zero) ? null : new SphereVsSphereDistCalculator(cPtr, true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  public static SphereVsSphereDistCalculator createRef(ProximityStructureManagerBoundingSphere firstPsManager, ProximityStructureManagerBoundingSphere secondPsManager) {
	    IntPtr cPtr = kdistPINVOKE.SphereVsSphereDistCalculator_createRef__SWIG_1(ProximityStructureManagerBoundingSphere.getCPtr(firstPsManager), ProximityStructureManagerBoundingSphere.getCPtr(secondPsManager));
	    // Same inputs as the manager constructor, but returns null instead of wrapping a zero
	    // pointer.
	    SphereVsSphereDistCalculator ret = (cPtr == IntPtr.Zero) ? null : new SphereVsSphereDistCalculator(cPtr, true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  public static SphereVsSphereDistCalculator createRef(IBoundingSphereFactory firstSphereFactory, IBoundingSphereFactory secondSphereFactory) {
	    IntPtr cPtr = kdistPINVOKE.SphereVsSphereDistCalculator_createRef__SWIG_2(IBoundingSphereFactory.getCPtr(firstSphereFactory), IBoundingSphereFactory.getCPtr(secondSphereFactory));
	    // Factory-based counterpart of the constructor, with null on a zero native pointer.
	    SphereVsSphereDistCalculator ret = (cPtr == IntPtr.Zero) ? null : new SphereVsSphereDistCalculator(cPtr, true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  override public void addPsToFirstManager(LANDALIA.klib.kgeo.GeometricNode gNode) {
	    // Registers gNode with the first manager; nodes for the other side of a pair go through
	    // addPsToSecondManager.
	    kdistPINVOKE.SphereVsSphereDistCalculator_addPsToFirstManager(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  override public void addPsToSecondManager(LANDALIA.klib.kgeo.GeometricNode gNode) {
	    kdistPINVOKE.SphereVsSphereDistCalculator_addPsToSecondManager(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  override public void updateProximityStructures() {
	    // Refreshes the structures of both managers in native code; any native failure is rethrown
	    // here.
	    kdistPINVOKE.SphereVsSphereDistCalculator_updateProximityStructures(swigCPtr);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  override public void cleanCreatedProximityStructures(TestPairSet testPairSet) {
	    // testPairSet is passed through getCPtr, so null reaches native code as a zero pointer.
	    kdistPINVOKE.SphereVsSphereDistCalculator_cleanCreatedProximityStructures(swigCPtr, TestPairSet.getCPtr(testPairSet));
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  override public Result calculateDistance(LANDALIA.klib.kgeo.GeometricNode gNode1, LANDALIA.klib.kgeo.GeometricNode gNode2, CollisionCondition collisionCondition) {
	    IntPtr cPtr = kdistPINVOKE.SphereVsSphereDistCalculator_calculateDistance(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode1), LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode2), CollisionCondition.getCPtr(collisionCondition));
	    // Each call returns a new owning Result, or null when native code gives none.
	    Result ret = (cPtr == IntPtr.Zero) ? null : new Result(cPtr, true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  override public Result checkCollision(LANDALIA.klib.kgeo.GeometricNode gNode1, LANDALIA.klib.kgeo.GeometricNode gNode2, CollisionCondition collisionCondition) {
	    IntPtr cPtr = kdistPINVOKE.SphereVsSphereDistCalculator_checkCollision(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode1), LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode2), CollisionCondition.getCPtr(collisionCondition));
	    // Returns an owning Result for the collision test, or null on a zero pointer; the caller
	    // should dispose it.
	    Result ret = (cPtr == IntPtr.Zero) ? null : new Result(cPtr, true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  override public LANDALIA.klib.kgeo.GeometricNode getVisualRepresentation(LANDALIA.klib.kgeo.Color color) {
	    IntPtr cPtr = kdistPINVOKE.SphereVsSphereDistCalculator_getVisualRepresentation(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
	    // The drawable node comes back as an owning wrapper, or null when native code returns no
	    // node.
	    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	}

}
