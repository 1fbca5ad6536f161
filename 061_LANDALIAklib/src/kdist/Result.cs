/*
 * Wraps a native record of one test between two geometric nodes. It can be built empty, built from
 * two nodes with a PrimitiveResult and a CollisionCondition, or obtained from createRef. Readers
 * expose two distance values, the two nodes, closest points on each side, the condition and a
 * collision flag. Setters record the closest points and whether the test was exact or used
 * bounding volumes. Ownership and disposal follow the pointer-plus-flag pattern: an owning wrapper
 * deletes its native object once, under a lock.
 */
namespace LANDALIA.klib.kdist {
	using System;
	using System.Runtime.InteropServices;

	public class Result : IDisposable {
	  /// <summary>
	  /// Native pointer; the HandleRef keeps this wrapper alive until each interop call that uses
	  /// it returns.
	  /// </summary>
	  private HandleRef swigCPtr;
	  /// <summary>
	  /// Ownership flag; when true, Dispose or the finalizer deletes the native Result, and it is
	  /// cleared first so that delete runs at most once.
	  /// </summary>
	  private bool swigCMemOwnBase;

	  internal Result(IntPtr cPtr, bool cMemoryOwn) {
	    swigCMemOwnBase = cMemoryOwn;
	    swigCPtr = new HandleRef(this, cPtr);
	  }

	  internal static HandleRef getCPtr(Result obj) {
	    // A null Result is sent to native code as a zero pointer.
	    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	  }

	  ~Result() {
	    Dispose(false);
	  }

	  public void Dispose() {
	    Dispose(true);
	    GC.SuppressFinalize(this);
	  }

	  protected virtual void Dispose(bool disposing) {
	    // The lock serialises Dispose and the finalizer; a zero handle means already disposed, and
	    // a non-owning wrapper only clears its pointer.
	    lock(this) {
	      if (swigCPtr.Handle != IntPtr.Zero) {
	        if (swigCMemOwnBase) {
	          swigCMemOwnBase = false;
	          kdistPINVOKE.delete_Result(swigCPtr);
	        }
	        swigCPtr = new HandleRef(null, IntPtr.Zero);
	      }
	    }
	  }

	  /// <summary>
	  /// Chains to the pointer constructor with ownership true; the pending-exception check runs
	  /// only after that constructor has stored the pointer.
	  /// </summary>
	  public Result() : this(kdistPINVOKE.new_Result__SWIG_0(), true) {
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  /// <summary>
	  /// Each argument is converted through its getCPtr, so a null argument reaches native code as
	  /// a zero pointer.
	  /// </summary>
	  public Result(LANDALIA.klib.kgeo.GeometricNode gNode1, LANDALIA.klib.kgeo.GeometricNode gNode2, PrimitiveResult primResult, CollisionCondition collisionCondition) : this(kdistPINVOKE.new_Result__SWIG_1(LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode1), LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode2), PrimitiveResult.getCPtr(primResult), CollisionCondition.getCPtr(collisionCondition)), true) {
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  public static Result createRef(LANDALIA.klib.kgeo.GeometricNode gNode1, LANDALIA.klib.kgeo.GeometricNode gNode2, PrimitiveResult primResult, CollisionCondition collisionCondition) {
	    IntPtr cPtr = kdistPINVOKE.Result_createRef(LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode1), LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode2), PrimitiveResult.getCPtr(primResult), CollisionCondition.getCPtr(collisionCondition));
	    // Unlike the constructors, this returns null when native code gives a zero pointer;
	    // otherwise the wrapper owns the result.
	    Result ret = (cPtr == IntPtr.Zero) ? null : new Result(cPtr, true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  public double getDistance() {
	    double ret = kdistPINVOKE.Result_getDistance(swigCPtr);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  public double getDistanceBetweenSafetyZones() {
	    double ret = kdistPINVOKE.Result_getDistanceBetweenSafetyZones(swigCPtr);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  public LANDALIA.klib.kgeo.GeometricNode getGeometricNode1() {
	    IntPtr cPtr = kdistPINVOKE.Result_getGeometricNode1(swigCPtr);
	    // Null when native code has no first node; otherwise a new owning GeometricNode wrapper is
	    // returned on each call.
	    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  public LANDALIA.klib.kgeo.GeometricNode getGeometricNode2() {
	    IntPtr cPtr = kdistPINVOKE.Result_getGeometricNode2(swigCPtr);
	    // Same handling as the first node: zero gives null, anything else an owning wrapper.
	    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  public bool isTestedExact() {
	    bool ret = kdistPINVOKE.Result_isTestedExact(swigCPtr);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  /// <summary>
	  /// Takes no argument, so this can only set the exact-test flag; no method here clears it.
	  /// </summary>
	  public void setIsTestedExact() {
	    kdistPINVOKE.Result_setIsTestedExact(swigCPtr);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  public bool isTestedWithBoundingVolumes() {
	    bool ret = kdistPINVOKE.Result_isTestedWithBoundingVolumes(swigCPtr);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  /// <summary>
	  /// Like the exact flag, this only sets the bounding-volume flag.
	  /// </summary>
	  public void setIsTestedWithBoundingVolumes() {
	    kdistPINVOKE.Result_setIsTestedWithBoundingVolumes(swigCPtr);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  public LANDALIA.klib.kcore.Vector3 getClosestPointFirst() {
	    // No zero check here, unlike the node getters: a Vector3 wrapper marked as owning is built
	    // from whatever pointer native code returns.
	    LANDALIA.klib.kcore.Vector3 ret = new LANDALIA.klib.kcore.Vector3(kdistPINVOKE.Result_getClosestPointFirst(swigCPtr), true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  public LANDALIA.klib.kcore.Vector3 getClosestPointSecond() {
	    LANDALIA.klib.kcore.Vector3 ret = new LANDALIA.klib.kcore.Vector3(kdistPINVOKE.Result_getClosestPointSecond(swigCPtr), true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  public void setClosestPointFirst(LANDALIA.klib.kcore.Vector3 point) {
	    // The point is passed through getCPtr, so null reaches native code as a zero pointer.
	    kdistPINVOKE.Result_setClosestPointFirst(swigCPtr, LANDALIA.klib.kcore.Vector3.getCPtr(point));
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  public void setClosestPointSecond(LANDALIA.klib.kcore.Vector3 point) {
	    kdistPINVOKE.Result_setClosestPointSecond(swigCPtr, LANDALIA.klib.kcore.Vector3.getCPtr(point));
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	  }

	  public CollisionCondition getCollisionCondition() {
	    IntPtr cPtr = kdistPINVOKE.Result_getCollisionCondition(swigCPtr);
	    // Null when no condition is returned; otherwise an owning CollisionCondition wrapper.
	    CollisionCondition ret = (cPtr == IntPtr.Zero) ? null : new CollisionCondition(cPtr, true);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	  public bool getIsCollision() {
	    bool ret = kdistPINVOKE.Result_getIsCollision(swigCPtr);
	    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
	    return ret;
	  }

	}

}
