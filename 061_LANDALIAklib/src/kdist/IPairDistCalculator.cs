namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

/// <summary>Abstract class for resource management of distance detection algorithms.</summary>
public class IPairDistCalculator : IDisposable {
  /// <summary>
  /// Native pointer used by every call on this calculator; zero after Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership flag; cleared before the native delete so the delete runs at most once.
  /// </summary>
  private bool swigCMemOwnBase;

  internal IPairDistCalculator(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IPairDistCalculator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Finalizer path passes false, so only the native object is released, never other managed
  /// objects.
  /// </summary>
  ~IPairDistCalculator() {
    Dispose(false);
  }

  /// <summary>
  /// SuppressFinalize after an explicit Dispose keeps the finalizer from repeating the release.
  /// </summary>
  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Derived wrappers override this and call it last, so this level frees the base-typed native
  /// pointer.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_IPairDistCalculator(swigCPtr);
        }
        // Handle zeroed even when not owned, so a borrowed pointer is dropped without being
        // deleted.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>Adds the proximity structures of the given geometric node(s) to the proximity structure manager of the first object.</summary>
  /// <param name="gNode">The geometric node(s).</param>
  public virtual void addPsToFirstManager(LANDALIA.klib.kgeo.GeometricNode gNode) {
    // A null gNode is passed on as a zero pointer; what the native side does with it is not
    // checked here.
    kdistPINVOKE.IPairDistCalculator_addPsToFirstManager(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>Adds the proximity structures of the given geometric node(s) to the proximity structure manager of the second object.</summary>
  /// <param name="gNode">The geometric node(s).</param>
  public virtual void addPsToSecondManager(LANDALIA.klib.kgeo.GeometricNode gNode) {
    kdistPINVOKE.IPairDistCalculator_addPsToSecondManager(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>Updates the proximity structures to abs frame values of corresponding geometric node(s).</summary>
  public virtual void updateProximityStructures() {
    // Call after the nodes' frames move and before calculateDistance or checkCollision, so tests
    // use current frames.
    kdistPINVOKE.IPairDistCalculator_updateProximityStructures(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>Clear proximity structure manager from informations which are obsolote after the test.</summary>
  /// <param name="testPairSet">The TestPairSet which contains all pairs to assess.</param>
  /// <remarks>Use this method only after the collision test to clean up the resource manager. It does not clean up resources which are required before the collision test takes place. Use this method to free memory, for example in bisection tests.</remarks>
  public virtual void cleanCreatedProximityStructures(TestPairSet testPairSet) {
    // Meant for after a test only; frees structures built during it, and the manager keeps those
    // needed beforehand.
    kdistPINVOKE.IPairDistCalculator_cleanCreatedProximityStructures(swigCPtr, TestPairSet.getCPtr(testPairSet));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>Calculate the distance between the proximity structures of the given geometric node(s).</summary>
  /// <param name="gNode1">The first geometric node.</param>
  /// <param name="gNode2">The second geometric node.</param>
  /// <param name="collisionCondition">The collision condition.</param>
  /// <returns>The distance result.</returns>
  public virtual Result calculateDistance(LANDALIA.klib.kgeo.GeometricNode gNode1, LANDALIA.klib.kgeo.GeometricNode gNode2, CollisionCondition collisionCondition) {
    IntPtr cPtr = kdistPINVOKE.IPairDistCalculator_calculateDistance(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode1), LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode2), CollisionCondition.getCPtr(collisionCondition));
    // A zero pointer yields null, so callers must null-check the result before reading distances.
    Result ret = (cPtr == IntPtr.Zero) ? null : new Result(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Checks pair for collision. This method checks the value of the Boolean data member m_bStored in CollisionCondition and behave correspondingly. </summary>
  /// <param name="gNode1">The first geometric node.</param>
  /// <param name="gNode2">The second geometric node.</param>
  /// <param name="collisionCondition">The collision condition.</param>
  /// <returns>Result.</returns>
  /// <remarks>It uses the distance values already calculated and stored in the TestPair
  ///      instead of recalculating if the TestPair value of m_bOutTestPair is false. Remember also that the value of m_bOutTestPair
  ///      is always false after a default constructor call. Please see the CollisionCondition class documentation for
  ///      further informations.</remarks>
  public virtual Result checkCollision(LANDALIA.klib.kgeo.GeometricNode gNode1, LANDALIA.klib.kgeo.GeometricNode gNode2, CollisionCondition collisionCondition) {
    // Whether stored distances are reused or recomputed is decided from the collision condition on
    // the native side.
    IntPtr cPtr = kdistPINVOKE.IPairDistCalculator_checkCollision(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode1), LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode2), CollisionCondition.getCPtr(collisionCondition));
    // Returned Result is owned by this wrapper and freed when it is disposed or finalized.
    Result ret = (cPtr == IntPtr.Zero) ? null : new Result(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>Gets the visual representation.</summary>
  /// <param name="color">The desired color.</param>
  /// <returns>The visual representation.</returns>
  public virtual LANDALIA.klib.kgeo.GeometricNode getVisualRepresentation(LANDALIA.klib.kgeo.Color color) {
    IntPtr cPtr = kdistPINVOKE.IPairDistCalculator_getVisualRepresentation(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
