/*
 * Wraps native kdist collision objects for C#: each class holds a HandleRef to a native object
 * plus an ownership flag, forwards every public method to a kdistPINVOKE entry point, and after
 * each call rethrows any exception queued in kdistPINVOKE.SWIGPendingException. Objects come from
 * public constructors, which always take ownership, or from static createRef methods, which return
 * null for a zero pointer. Dispose, called directly or from a finalizer where the class declares
 * one, calls the matching delete entry point only while the wrapper owns the pointer, then zeroes
 * the handle. Derived wrappers pass an upcast pointer to their base class and release their own
 * handle before the base's. Objects cross between classes as HandleRefs obtained through the
 * static getCPtr helpers, which map null to a zero handle.
 */
namespace LANDALIA.klib.kdist {
/// <summary>
/// Holds a native collision condition reached only through swigCPtr; the safety distance and
/// distance computation limit are read and written through native calls, so the wrapper keeps no C#
/// copy of them.
/// </summary>
public class CollisionCondition : global::System.IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper; HandleRef keeps the wrapper reachable while a
  /// platform invoke call that received it is still running, so the finalizer cannot run mid-call.
  /// Replaced by a zero handle once disposed.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper is responsible for calling delete_CollisionCondition; it is cleared
  /// before that call so the delete happens at most once, even if Dispose runs again.
  /// </summary>
  private bool swigCMemOwnBase;

  /// <summary>
  /// Every public constructor and createRef passes through here. cMemoryOwn decides whether Dispose
  /// later calls the delete entry point, and a zero cPtr is stored without a check.
  /// </summary>
  internal CollisionCondition(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets other wrappers pass this object to native calls. A null argument yields a zero handle
  /// rather than an exception, so serializeToTextFile(null, name), for example, hands a zero
  /// pointer to the native side.
  /// </summary>
  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(CollisionCondition obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, since Dispose suppresses finalization; it passes false
  /// because other managed objects may already have been finalized.
  /// </summary>
  ~CollisionCondition() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Suppressed after the release so a wrapper that has already been released is not visited
    // again by the finalizer thread.
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock makes the check and clear below atomic, so two concurrent Dispose calls cannot both
    // reach the delete call.
    lock(this) {
      // A zero handle means the wrapper was already disposed or never received a pointer; the body
      // is then skipped, so repeated Dispose calls have no effect.
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        // A non-owning wrapper only forgets the pointer; it never calls delete.
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_CollisionCondition(swigCPtr);
        }
        // The handle is zeroed even when the wrapper does not own it, so later method calls pass a
        // zero pointer to kdistPINVOKE rather than the old address.
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Chains to the internal constructor with ownership true, then checks for a queued native
  /// exception. The check runs after the handle is stored, so if it throws, the caller gets no
  /// reference and the finalizer later handles whatever pointer was stored.
  /// </summary>
  public CollisionCondition() : this(kdistPINVOKE.new_CollisionCondition__SWIG_0(), true) {
      if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Two-argument form; safetyDistance and distanceComputationLimit are passed through unchanged,
  /// with no range check on this side.
  /// </summary>
  public CollisionCondition(double safetyDistance, double distanceComputationLimit) : this(kdistPINVOKE.new_CollisionCondition__SWIG_1(safetyDistance, distanceComputationLimit), true) {
      if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike the constructors, the createRef overloads return null when the native entry point hands
  /// back a zero pointer, and the returned wrapper owns the pointer. Each overload maps to its own
  /// entry point: no arguments to __SWIG_0, two to __SWIG_1, and one to __SWIG_2.
  /// </summary>
  public static CollisionCondition createRef() {
    global::System.IntPtr cPtr = kdistPINVOKE.CollisionCondition_createRef__SWIG_0();
    CollisionCondition ret = (cPtr == global::System.IntPtr.Zero) ? null : new CollisionCondition(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static CollisionCondition createRef(double safetyDistance, double distanceComputationLimit) {
    global::System.IntPtr cPtr = kdistPINVOKE.CollisionCondition_createRef__SWIG_1(safetyDistance, distanceComputationLimit);
    CollisionCondition ret = (cPtr == global::System.IntPtr.Zero) ? null : new CollisionCondition(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The single-argument form exists only as createRef, with no matching public constructor, so
  /// callers that pass one argument must go through this factory and handle a possible null.
  /// </summary>
  public static CollisionCondition createRef(double safetyDistance) {
    global::System.IntPtr cPtr = kdistPINVOKE.CollisionCondition_createRef__SWIG_2(safetyDistance);
    CollisionCondition ret = (cPtr == global::System.IntPtr.Zero) ? null : new CollisionCondition(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Every accessor reads or writes the native object directly through swigCPtr; after Dispose the
  /// handle is zero, and these calls receive a zero pointer.
  /// </summary>
  public double getDistanceComputationLimit() {
    double ret = kdistPINVOKE.CollisionCondition_getDistanceComputationLimit(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getSafetyDistance() {
    double ret = kdistPINVOKE.CollisionCondition_getSafetyDistance(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setDistanceComputationLimit(double distanceComputationLimit) {
    kdistPINVOKE.CollisionCondition_setDistanceComputationLimit(swigCPtr, distanceComputationLimit);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSafetyDistance(double safetyDistance) {
    kdistPINVOKE.CollisionCondition_setSafetyDistance(swigCPtr, safetyDistance);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The decision for a given distance is made entirely by the native
  /// CollisionCondition_isCollision call, using whatever values the setters last stored there.
  /// </summary>
  public bool isCollision(double distance) {
    bool ret = kdistPINVOKE.CollisionCondition_isCollision(swigCPtr, distance);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
namespace LANDALIA.klib.kdist {

/// <summary>
/// Static helpers save a CollisionCondition to a text, XML or binary file by filename, or rebuild
/// one from such a file; an instance carries only the usual handle and ownership flag.
/// </summary>
public class CollisionConditionRefSerializer : global::System.IDisposable {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// Protected, so subclasses can see it; swigRelease also clears it on the object passed to it.
  /// </summary>
  protected bool swigCMemOwn;

  internal CollisionConditionRefSerializer(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(CollisionConditionRefSerializer obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Transfers ownership of the native pointer out of the wrapper. It records the handle, clears
  /// swigCMemOwn, then disposes; because the flag is already false, Dispose zeroes the handle
  /// without calling delete. The caller gets the live pointer, and obj is left empty. A null obj
  /// gives a zero handle.
  /// </summary>
  internal static global::System.Runtime.InteropServices.HandleRef swigRelease(CollisionConditionRefSerializer obj) {
    if (obj != null) {
      // Releasing a wrapper that does not own its pointer is refused with an ApplicationException
      // before anything is changed.
      if (!obj.swigCMemOwn)
        throw new global::System.ApplicationException("Cannot release ownership as memory is not owned");
      // Must be read before Dispose, which replaces swigCPtr with a zero handle.
      global::System.Runtime.InteropServices.HandleRef ptr = obj.swigCPtr;
      // Clearing the flag first is what stops the following Dispose from calling
      // delete_CollisionConditionRefSerializer.
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
    }
  }

  ~CollisionConditionRefSerializer() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kdistPINVOKE.delete_CollisionConditionRefSerializer(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Passes the serializee's handle through getCPtr, so the CollisionCondition stays reachable for
  /// the duration of the call; errors reported by the native side surface as the exception rethrown
  /// below.
  /// </summary>
  public static void serializeToTextFile(CollisionCondition serializee, string filename) {
    kdistPINVOKE.CollisionConditionRefSerializer_serializeToTextFile(CollisionCondition.getCPtr(serializee), filename);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns a new owning wrapper, or null if the native call yields a zero pointer. Any queued
  /// native exception is thrown after the wrapper is built, which leaves that wrapper to the
  /// finalizer.
  /// </summary>
  public static CollisionCondition deserializeFromTextFile(string filename) {
    global::System.IntPtr cPtr = kdistPINVOKE.CollisionConditionRefSerializer_deserializeFromTextFile(filename);
    CollisionCondition ret = (cPtr == global::System.IntPtr.Zero) ? null : new CollisionCondition(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static void serializeToXmlFile(CollisionCondition serializee, string filename) {
    kdistPINVOKE.CollisionConditionRefSerializer_serializeToXmlFile(CollisionCondition.getCPtr(serializee), filename);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public static CollisionCondition deserializeFromXmlFile(string filename) {
    global::System.IntPtr cPtr = kdistPINVOKE.CollisionConditionRefSerializer_deserializeFromXmlFile(filename);
    CollisionCondition ret = (cPtr == global::System.IntPtr.Zero) ? null : new CollisionCondition(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static void serializeToBinFile(CollisionCondition serializee, string filename) {
    kdistPINVOKE.CollisionConditionRefSerializer_serializeToBinFile(CollisionCondition.getCPtr(serializee), filename);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Text, XML and binary each use separate native entry points in both directions, with identical
  /// wrapping on this side.
  /// </summary>
  public static CollisionCondition deserializeFromBinFile(string filename) {
    global::System.IntPtr cPtr = kdistPINVOKE.CollisionConditionRefSerializer_deserializeFromBinFile(filename);
    CollisionCondition ret = (cPtr == global::System.IntPtr.Zero) ? null : new CollisionCondition(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The static members need no instance; constructing one still creates a native object that
  /// Dispose passes to delete_CollisionConditionRefSerializer.
  /// </summary>
  public CollisionConditionRefSerializer() : this(kdistPINVOKE.new_CollisionConditionRefSerializer(), true) {
      if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
namespace LANDALIA.klib.kdist {
/// <summary>
/// Collision detector built from two ICollisionStructureFactoryBullet instances; it overrides
/// BaseDistanceCalculator members, so callers holding the base type reach the
/// CollisionDetectorBullet entry points.
/// </summary>
public class CollisionDetectorBullet : BaseDistanceCalculator {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// Ownership flag for the derived pointer only; the base part is constructed with its own flag
  /// set to true, whatever cMemoryOwn is.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base class receives the pointer converted by CollisionDetectorBullet_SWIGSmartPtrUpcast,
  /// while this class keeps the original cPtr, so one object holds two handles, each released by
  /// its own Dispose level.
  /// </summary>
  internal CollisionDetectorBullet(global::System.IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.CollisionDetectorBullet_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(CollisionDetectorBullet obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Releases the derived handle first, then calls base.Dispose(disposing) while still holding the
  /// lock. The base call runs even when the derived handle was already zero.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_CollisionDetectorBullet(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Both factories are passed by handle; a null factory becomes a zero pointer rather than a C#
  /// exception here.
  /// </summary>
  public CollisionDetectorBullet(ICollisionStructureFactoryBullet collisionStructureFactoryFirst, ICollisionStructureFactoryBullet collisionStructureFactorySecond) : this(kdistPINVOKE.new_CollisionDetectorBullet(ICollisionStructureFactoryBullet.getCPtr(collisionStructureFactoryFirst), ICollisionStructureFactoryBullet.getCPtr(collisionStructureFactorySecond)), true) {
      if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public static CollisionDetectorBullet createRef(ICollisionStructureFactoryBullet collisionObjectFactoryFirst, ICollisionStructureFactoryBullet collisionObjectFactorySecond) {
    global::System.IntPtr cPtr = kdistPINVOKE.CollisionDetectorBullet_createRef(ICollisionStructureFactoryBullet.getCPtr(collisionObjectFactoryFirst), ICollisionStructureFactoryBullet.getCPtr(collisionObjectFactorySecond));
    CollisionDetectorBullet ret = (cPtr == global::System.IntPtr.Zero) ? null : new CollisionDetectorBullet(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native map of test pair to bool as an opaque handle, built with true as its second
  /// constructor argument, as the owning wrappers here are.
  /// </summary>
  public SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t determineCollisionStateForAllTestPairs() {
    SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t ret = new SWIGTYPE_p_std__unordered_mapT_std__shared_ptrT_landalia__klib__kdist__TestPair_t_bool_t(kdistPINVOKE.CollisionDetectorBullet_determineCollisionStateForAllTestPairs(swigCPtr), true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Gives one overall answer for the current test pair set, whereas
  /// determineCollisionStateForAllTestPairs gives one flag per pair.
  /// </summary>
  public override bool determineCollisionState() {
    bool ret = kdistPINVOKE.CollisionDetectorBullet_determineCollisionState(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override double calcDistance() {
    double ret = kdistPINVOKE.CollisionDetectorBullet_calcDistance(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override double calcDistanceBetweenSafetyZones() {
    double ret = kdistPINVOKE.CollisionDetectorBullet_calcDistanceBetweenSafetyZones(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes only the handle; the fields of the C# TestPairSet wrapper are not touched by this call.
  /// </summary>
  public override void setTestPairSet(TestPairSet testPairSet) {
    kdistPINVOKE.CollisionDetectorBullet_setTestPairSet(swigCPtr, TestPairSet.getCPtr(testPairSet));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call builds a fresh TestPairSet wrapper with true as its second argument, so two calls
  /// give two separate C# objects even if the native side returns the same pointer.
  /// </summary>
  public override TestPairSet getTestPairSet() {
    global::System.IntPtr cPtr = kdistPINVOKE.CollisionDetectorBullet_getTestPairSet(swigCPtr);
    TestPairSet ret = (cPtr == global::System.IntPtr.Zero) ? null : new TestPairSet(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The color is passed by handle to the native call that builds the node; a zero result becomes
  /// null.
  /// </summary>
  public override LANDALIA.klib.kgeo.GeometricNode getBroadPhaseCollisionStructure(LANDALIA.klib.kgeo.Color color) {
    global::System.IntPtr cPtr = kdistPINVOKE.CollisionDetectorBullet_getBroadPhaseCollisionStructure(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == global::System.IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override LANDALIA.klib.kgeo.GeometricNode getNarrowPhaseCollisionStructure(LANDALIA.klib.kgeo.Color color) {
    global::System.IntPtr cPtr = kdistPINVOKE.CollisionDetectorBullet_getNarrowPhaseCollisionStructure(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == global::System.IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
namespace LANDALIA.klib.kdist {
/// <summary>
/// Wraps a native structure built from a vector of fcl collision objects and a GeometricNode;
/// update and hasCollisionObject act on that native state.
/// </summary>
public class CollisionStructure : global::System.IDisposable {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal CollisionStructure(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(CollisionStructure obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~CollisionStructure() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Same guarded release as the other base wrappers: delete_CollisionStructure is called only
  /// while swigCMemOwnBase is true, then the handle is zeroed.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_CollisionStructure(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Takes both arguments by handle; the vector and node wrappers keep their own pointers and
  /// ownership flags.
  /// </summary>
  public CollisionStructure(SWIGTYPE_p_std__vectorT_std__shared_ptrT_fcl__CollisionObjectT_double_t_t_t collisionObjects, LANDALIA.klib.kgeo.GeometricNode node) : this(kdistPINVOKE.new_CollisionStructure(SWIGTYPE_p_std__vectorT_std__shared_ptrT_fcl__CollisionObjectT_double_t_t_t.getCPtr(collisionObjects), LANDALIA.klib.kgeo.GeometricNode.getCPtr(node)), true) {
      if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same inputs as the constructor, but returns null instead of a wrapper when the native side
  /// yields a zero pointer.
  /// </summary>
  public static CollisionStructure createRef(SWIGTYPE_p_std__vectorT_std__shared_ptrT_fcl__CollisionObjectT_double_t_t_t collisionObjects, LANDALIA.klib.kgeo.GeometricNode node) {
    global::System.IntPtr cPtr = kdistPINVOKE.CollisionStructure_createRef(SWIGTYPE_p_std__vectorT_std__shared_ptrT_fcl__CollisionObjectT_double_t_t_t.getCPtr(collisionObjects), LANDALIA.klib.kgeo.GeometricNode.getCPtr(node));
    CollisionStructure ret = (cPtr == global::System.IntPtr.Zero) ? null : new CollisionStructure(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes no arguments; whatever it refreshes is held in the native object behind swigCPtr.
  /// </summary>
  public void update() {
    kdistPINVOKE.CollisionStructure_update(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Looks up by geometry handle; a null collisionGeometry is passed as a zero pointer.
  /// </summary>
  public bool hasCollisionObject(SWIGTYPE_p_fcl__CollisionGeometryT_double_t collisionGeometry) {
    bool ret = kdistPINVOKE.CollisionStructure_hasCollisionObject(swigCPtr, SWIGTYPE_p_fcl__CollisionGeometryT_double_t.getCPtr(collisionGeometry));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The vector handle is built with false as its second argument, whereas the
  /// determineCollisionStateForAllTestPairs result and the Bullet bitset getters pass true.
  /// </summary>
  public SWIGTYPE_p_std__vectorT_std__shared_ptrT_fcl__CollisionObjectT_double_t_t_t getCollisionObjects() {
    SWIGTYPE_p_std__vectorT_std__shared_ptrT_fcl__CollisionObjectT_double_t_t_t ret = new SWIGTYPE_p_std__vectorT_std__shared_ptrT_fcl__CollisionObjectT_double_t_t_t(kdistPINVOKE.CollisionStructure_getCollisionObjects(swigCPtr), false);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The broad-phase and narrow-phase getters differ only in entry point; each returns a fresh
  /// GeometricNode wrapper built with true, or null.
  /// </summary>
  public LANDALIA.klib.kgeo.GeometricNode getBroadPhaseCollisionStructure(LANDALIA.klib.kgeo.Color color) {
    global::System.IntPtr cPtr = kdistPINVOKE.CollisionStructure_getBroadPhaseCollisionStructure(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == global::System.IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kgeo.GeometricNode getNarrowPhaseCollisionStructure(LANDALIA.klib.kgeo.Color color) {
    global::System.IntPtr cPtr = kdistPINVOKE.CollisionStructure_getNarrowPhaseCollisionStructure(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == global::System.IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
namespace LANDALIA.klib.kdist {

/// <summary>
/// Same shape as CollisionStructure, but built from a vector of btCollisionObject pointers. It adds
/// a group id and a collision mask, each a boost dynamic_bitset read and written by handle.
/// </summary>
public class CollisionStructureBullet : global::System.IDisposable {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal CollisionStructureBullet(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(CollisionStructureBullet obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~CollisionStructureBullet() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_CollisionStructureBullet(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
    }
  }

  public CollisionStructureBullet(SWIGTYPE_p_std__vectorT_btCollisionObject_p_t collisionObjects, LANDALIA.klib.kgeo.GeometricNode node) : this(kdistPINVOKE.new_CollisionStructureBullet(SWIGTYPE_p_std__vectorT_btCollisionObject_p_t.getCPtr(collisionObjects), LANDALIA.klib.kgeo.GeometricNode.getCPtr(node)), true) {
      if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public static CollisionStructureBullet createRef(SWIGTYPE_p_std__vectorT_btCollisionObject_p_t collisionObjects, LANDALIA.klib.kgeo.GeometricNode node) {
    global::System.IntPtr cPtr = kdistPINVOKE.CollisionStructureBullet_createRef(SWIGTYPE_p_std__vectorT_btCollisionObject_p_t.getCPtr(collisionObjects), LANDALIA.klib.kgeo.GeometricNode.getCPtr(node));
    CollisionStructureBullet ret = (cPtr == global::System.IntPtr.Zero) ? null : new CollisionStructureBullet(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void update() {
    kdistPINVOKE.CollisionStructureBullet_update(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Tests membership by btCollisionObject handle, rather than by geometry as CollisionStructure
  /// does.
  /// </summary>
  public bool hasCollisionObject(SWIGTYPE_p_btCollisionObject collisionObject) {
    bool ret = kdistPINVOKE.CollisionStructureBullet_hasCollisionObject(swigCPtr, SWIGTYPE_p_btCollisionObject.getCPtr(collisionObject));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Like CollisionStructure.getCollisionObjects, this wraps the vector with false as the second
  /// argument.
  /// </summary>
  public SWIGTYPE_p_std__vectorT_btCollisionObject_p_t getCollisionObjects() {
    SWIGTYPE_p_std__vectorT_btCollisionObject_p_t ret = new SWIGTYPE_p_std__vectorT_btCollisionObject_p_t(kdistPINVOKE.CollisionStructureBullet_getCollisionObjects(swigCPtr), false);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each call wraps the returned bitset with true as its second argument, which gives a separate
  /// C# object per call.
  /// </summary>
  public SWIGTYPE_p_boost__dynamic_bitsetT_t getGroupId() {
    SWIGTYPE_p_boost__dynamic_bitsetT_t ret = new SWIGTYPE_p_boost__dynamic_bitsetT_t(kdistPINVOKE.CollisionStructureBullet_getGroupId(swigCPtr), true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes the bitset by handle; the C# argument keeps its own pointer after the call.
  /// </summary>
  public void setGroupId(SWIGTYPE_p_boost__dynamic_bitsetT_t groupId) {
    kdistPINVOKE.CollisionStructureBullet_setGroupId(swigCPtr, SWIGTYPE_p_boost__dynamic_bitsetT_t.getCPtr(groupId));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same wrapping as getGroupId; the group id and collision mask are separate native values with
  /// separate setters.
  /// </summary>
  public SWIGTYPE_p_boost__dynamic_bitsetT_t getCollisionMask() {
    SWIGTYPE_p_boost__dynamic_bitsetT_t ret = new SWIGTYPE_p_boost__dynamic_bitsetT_t(kdistPINVOKE.CollisionStructureBullet_getCollisionMask(swigCPtr), true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setCollisionMask(SWIGTYPE_p_boost__dynamic_bitsetT_t collisionMask) {
    kdistPINVOKE.CollisionStructureBullet_setCollisionMask(swigCPtr, SWIGTYPE_p_boost__dynamic_bitsetT_t.getCPtr(collisionMask));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public LANDALIA.klib.kgeo.GeometricNode getBroadPhaseCollisionStructure(LANDALIA.klib.kgeo.Color color) {
    global::System.IntPtr cPtr = kdistPINVOKE.CollisionStructureBullet_getBroadPhaseCollisionStructure(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == global::System.IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kgeo.GeometricNode getNarrowPhaseCollisionStructure(LANDALIA.klib.kgeo.Color color) {
    global::System.IntPtr cPtr = kdistPINVOKE.CollisionStructureBullet_getNarrowPhaseCollisionStructure(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == global::System.IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
namespace LANDALIA.klib.kdist {
/// <summary>
/// Factory that turns a GeometricNode into a collision structure through the box entry point; it
/// plugs into BaseCollisionStructureFactory in the same way CollisionDetectorBullet plugs into
/// BaseDistanceCalculator.
/// </summary>
public class CollisionStructureFactoryBox : BaseCollisionStructureFactory {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// As with CollisionDetectorBullet, the base gets the upcast pointer with ownership true, and
  /// this class keeps cPtr under swigCMemOwnDerived.
  /// </summary>
  internal CollisionStructureFactoryBox(global::System.IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.CollisionStructureFactoryBox_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(CollisionStructureFactoryBox obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The derived handle is released before base.Dispose, inside one lock.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_CollisionStructureFactoryBox(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public CollisionStructureFactoryBox() : this(kdistPINVOKE.new_CollisionStructureFactoryBox(), true) {
      if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null on a zero native pointer, unlike the public constructor, which wraps whatever
  /// pointer it receives.
  /// </summary>
  public static CollisionStructureFactoryBox createRef() {
    global::System.IntPtr cPtr = kdistPINVOKE.CollisionStructureFactoryBox_createRef();
    CollisionStructureFactoryBox ret = (cPtr == global::System.IntPtr.Zero) ? null : new CollisionStructureFactoryBox(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the created structure only as an untyped shared pointer handle, with true as its
  /// second constructor argument; a null node is passed as a zero pointer.
  /// </summary>
  public override SWIGTYPE_p_std__shared_ptrT_void_t create(LANDALIA.klib.kgeo.GeometricNode node) {
    SWIGTYPE_p_std__shared_ptrT_void_t ret = new SWIGTYPE_p_std__shared_ptrT_void_t(kdistPINVOKE.CollisionStructureFactoryBox_create(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(node)), true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
