/*
 * Exposes a native geometric node to C#. It covers building nodes, attaching and detaching
 * children, reading and writing transforms (local, relative to another node, or absolute),
 * fetching geometry sets, inertia and ID, and subscribing to node signals. Each method forwards
 * swigCPtr and the handles of its arguments to a kgeoPINVOKE entry point, then throws any
 * exception the native call left pending. Returned native objects are wrapped in new C# objects
 * that take ownership, and a zero pointer becomes null wherever the code checks for it. Disposal
 * releases this class's handle first and then the GeometricNodeBase handle.
 */
namespace LANDALIA.klib.kgeo;

using System;
using System.Runtime.InteropServices;

public class GeometricNode : GeometricNodeBase {
  /// <summary>
  /// Holds the GeometricNode-typed pointer. The base class keeps its own handle to the upcast
  /// pointer, so the two are released separately.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose deletes the native object through delete_GeometricNode. It is cleared
  /// before that call, so later Dispose calls skip the delete.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base class is always built as owner of the upcast pointer, whatever cMemoryOwn is. Only
  /// the derived delete follows cMemoryOwn.
  /// </summary>
  internal GeometricNode(IntPtr cPtr, bool cMemoryOwn) : base(kgeoPINVOKE.GeometricNode_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null node maps to a zero handle, so passing null as an argument sends a null pointer to the
  /// native side instead of throwing here.
  /// </summary>
  internal static HandleRef getCPtr(GeometricNode obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs from Dispose() and also during finalization, because the base finalizer calls the virtual
  /// Dispose(false). The lock keeps two callers from deleting twice.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kgeoPINVOKE.delete_GeometricNode(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The native object is created in the chained constructor first. The pending-exception check
  /// runs only after the wrapper already holds the pointer.
  /// </summary>
  public GeometricNode() : this(kgeoPINVOKE.new_GeometricNode(), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when the native factory gives a zero pointer; otherwise the returned wrapper owns
  /// the node.
  /// </summary>
  public static GeometricNode createRef() {
    IntPtr cPtr = kgeoPINVOKE.GeometricNode_createRef__SWIG_0();
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same as the parameterless factory, but it reaches the native overload that takes a name.
  /// </summary>
  public static GeometricNode createRef(string name) {
    IntPtr cPtr = kgeoPINVOKE.GeometricNode_createRef__SWIG_1(name);
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overrides the base method to reach GeometricNode_attachChild instead of
  /// GeometricNodeBase_attachChild, so calls made through a GeometricNodeBase reference also end up
  /// here.
  /// </summary>
  public override void attachChild(GeometricNode child) {
    kgeoPINVOKE.GeometricNode_attachChild(swigCPtr, GeometricNode.getCPtr(child));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call builds a new owning wrapper for the returned pointer. The result is therefore never
  /// the same C# object as child, and reference equality cannot tell whether the same node came
  /// back.
  /// </summary>
  public override GeometricNode detachChild(GeometricNode child) {
    IntPtr cPtr = kgeoPINVOKE.GeometricNode_detachChild(swigCPtr, GeometricNode.getCPtr(child));
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getIsRenderable() {
    bool ret = kgeoPINVOKE.GeometricNode_getIsRenderable(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setIsRenderable(bool isRenderable) {
    kgeoPINVOKE.GeometricNode_setIsRenderable(swigCPtr, isRenderable);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sends the matrix as its handle; a null matrix becomes a zero pointer.
  /// </summary>
  public void setTransform(LANDALIA.klib.kcore.HMatrix transformation) {
    kgeoPINVOKE.GeometricNode_setTransform(swigCPtr, LANDALIA.klib.kcore.HMatrix.getCPtr(transformation));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public LANDALIA.klib.kcore.HMatrix getTransform() {
    // Wraps the result as owning with no null check, so a zero pointer still yields an HMatrix
    // object rather than null. getTransformWithRespectTo and getAbsTransform follow the same
    // pattern.
    LANDALIA.klib.kcore.HMatrix ret = new LANDALIA.klib.kcore.HMatrix(kgeoPINVOKE.GeometricNode_getTransform(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void addChildConstAbsFrame(GeometricNode child) {
    kgeoPINVOKE.GeometricNode_addChildConstAbsFrame(swigCPtr, GeometricNode.getCPtr(child));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sends baseNode as its handle; null becomes a zero pointer.
  /// </summary>
  public LANDALIA.klib.kcore.HMatrix getTransformWithRespectTo(GeometricNode baseNode) {
    LANDALIA.klib.kcore.HMatrix ret = new LANDALIA.klib.kcore.HMatrix(kgeoPINVOKE.GeometricNode_getTransformWithRespectTo(swigCPtr, GeometricNode.getCPtr(baseNode)), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Arguments go in the order matrix then node, matching GeometricNode_setTransformWithRespectTo.
  /// </summary>
  public void setTransformWithRespectTo(LANDALIA.klib.kcore.HMatrix relFrame, GeometricNode base_) {
    kgeoPINVOKE.GeometricNode_setTransformWithRespectTo(swigCPtr, LANDALIA.klib.kcore.HMatrix.getCPtr(relFrame), GeometricNode.getCPtr(base_));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public LANDALIA.klib.kcore.HMatrix getAbsTransform() {
    LANDALIA.klib.kcore.HMatrix ret = new LANDALIA.klib.kcore.HMatrix(kgeoPINVOKE.GeometricNode_getAbsTransform(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setAbsTransform(LANDALIA.klib.kcore.HMatrix absoluteFrame) {
    kgeoPINVOKE.GeometricNode_setAbsTransform(swigCPtr, LANDALIA.klib.kcore.HMatrix.getCPtr(absoluteFrame));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Vector getters wrap their result with no null check, and the caller owns the result.
  /// </summary>
  public XYzPointCloudVector getXyzPointClouds() {
    XYzPointCloudVector ret = new XYzPointCloudVector(kgeoPINVOKE.GeometricNode_getXyzPointClouds(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public XYzNPointCloudVector getXyzNormalPointClouds() {
    XYzNPointCloudVector ret = new XYzNPointCloudVector(kgeoPINVOKE.GeometricNode_getXyzNormalPointClouds(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike the vector getters, the set getters check for a zero pointer and return null, so
  /// callers must handle a missing set.
  /// </summary>
  public TriangleSet getTriangles() {
    IntPtr cPtr = kgeoPINVOKE.GeometricNode_getTriangles(swigCPtr);
    TriangleSet ret = (cPtr == IntPtr.Zero) ? null : new TriangleSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public TriangleSet getAllTriangles() {
    IntPtr cPtr = kgeoPINVOKE.GeometricNode_getAllTriangles(swigCPtr);
    TriangleSet ret = (cPtr == IntPtr.Zero) ? null : new TriangleSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public PointCloudSetVector getPointCloudSets() {
    PointCloudSetVector ret = new PointCloudSetVector(kgeoPINVOKE.GeometricNode_getPointCloudSets(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public BoxSet getBoxes() {
    IntPtr cPtr = kgeoPINVOKE.GeometricNode_getBoxes(swigCPtr);
    BoxSet ret = (cPtr == IntPtr.Zero) ? null : new BoxSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The two overloads call separate native entry points. Only this one passes lineWidth; the other
  /// passes no width at all.
  /// </summary>
  public LineSet getLines(double lineWidth) {
    IntPtr cPtr = kgeoPINVOKE.GeometricNode_getLines__SWIG_0(swigCPtr, lineWidth);
    LineSet ret = (cPtr == IntPtr.Zero) ? null : new LineSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LineSet getLines() {
    IntPtr cPtr = kgeoPINVOKE.GeometricNode_getLines__SWIG_1(swigCPtr);
    LineSet ret = (cPtr == IntPtr.Zero) ? null : new LineSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SphereSet getSpheres() {
    IntPtr cPtr = kgeoPINVOKE.GeometricNode_getSpheres(swigCPtr);
    SphereSet ret = (cPtr == IntPtr.Zero) ? null : new SphereSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns null when no native inertia pointer comes back.
  /// </summary>
  public Inertia getInertia() {
    IntPtr cPtr = kgeoPINVOKE.GeometricNode_getInertia(swigCPtr);
    Inertia ret = (cPtr == IntPtr.Zero) ? null : new Inertia(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null inertia sends a zero pointer to GeometricNode_setInertia.
  /// </summary>
  public void setInertia(Inertia inertia) {
    kgeoPINVOKE.GeometricNode_setInertia(swigCPtr, Inertia.getCPtr(inertia));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public RigidBodyVector getGeometries() {
    RigidBodyVector ret = new RigidBodyVector(kgeoPINVOKE.GeometricNode_getGeometries(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Sends the whole vector in one call, whereas addGeometry sends a single RigidBody handle.
  /// </summary>
  public void setGeometries(RigidBodyVector geometries) {
    kgeoPINVOKE.GeometricNode_setGeometries(swigCPtr, RigidBodyVector.getCPtr(geometries));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public void addGeometry(RigidBody geometry) {
    kgeoPINVOKE.GeometricNode_addGeometry(swigCPtr, RigidBody.getCPtr(geometry));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null for a zero pointer; otherwise returns a new owning ID wrapper on each call.
  /// </summary>
  public LANDALIA.klib.kcore.ID getID() {
    IntPtr cPtr = kgeoPINVOKE.GeometricNode_getID(swigCPtr);
    LANDALIA.klib.kcore.ID ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kcore.ID(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Subscribes one subscriber to a group of node signals at once and returns a caller-owned
  /// SignalsVector. The single-signal methods below each return one connection instead.
  /// </summary>
  public LANDALIA.klib.kcore.SignalsVector connectToGeometricNodeSignals(IGeometricNodeSignalsSubscriber subscriber) {
    LANDALIA.klib.kcore.SignalsVector ret = new LANDALIA.klib.kcore.SignalsVector(kgeoPINVOKE.GeometricNode_connectToGeometricNodeSignals(swigCPtr, IGeometricNodeSignalsSubscriber.getCPtr(subscriber)), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each connect method wraps its native result in a connection built with its ownership flag set,
  /// with no null check, and hands it to the caller.
  /// </summary>
  public LANDALIA.klib.kcore.connection connectToTransformationSignal(ITransformationSignalSubscriber subscriber) {
    LANDALIA.klib.kcore.connection ret = new LANDALIA.klib.kcore.connection(kgeoPINVOKE.GeometricNode_connectToTransformationSignal(swigCPtr, ITransformationSignalSubscriber.getCPtr(subscriber)), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kcore.connection connectToAttachChildSignal(IAttachChildSignalSubscriber subscriber) {
    LANDALIA.klib.kcore.connection ret = new LANDALIA.klib.kcore.connection(kgeoPINVOKE.GeometricNode_connectToAttachChildSignal(swigCPtr, IAttachChildSignalSubscriber.getCPtr(subscriber)), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kcore.connection connectToDetachChildSignal(IDetachChildSignalSubscriber subscriber) {
    LANDALIA.klib.kcore.connection ret = new LANDALIA.klib.kcore.connection(kgeoPINVOKE.GeometricNode_connectToDetachChildSignal(swigCPtr, IDetachChildSignalSubscriber.getCPtr(subscriber)), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kcore.connection connectToGeometrySignal(IGeometrySignalSubscriber subscriber) {
    LANDALIA.klib.kcore.connection ret = new LANDALIA.klib.kcore.connection(kgeoPINVOKE.GeometricNode_connectToGeometrySignal(swigCPtr, IGeometrySignalSubscriber.getCPtr(subscriber)), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kcore.connection connectToDeleteSignal(IDeleteSignalSubscriber subscriber) {
    LANDALIA.klib.kcore.connection ret = new LANDALIA.klib.kcore.connection(kgeoPINVOKE.GeometricNode_connectToDeleteSignal(swigCPtr, IDeleteSignalSubscriber.getCPtr(subscriber)), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}
