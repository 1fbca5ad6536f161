/*
 * Computes distances and collisions between convex polyhedra by delegating to a native calculator.
 * It can be built from two ProximityStructureManagerConvexPolyhedron instances or from two
 * ConvexPolyhedronFactory instances, and createRef offers those two forms plus a parameterless
 * one. Geometric nodes are registered with the first or second manager, proximity structures can
 * be updated or cleaned against a TestPairSet, and calculateDistance or checkCollision returns a
 * Result for a pair of nodes. Each call forwards handles only, keeps no managed state beyond
 * swigCPtr and its ownership flag, and rethrows any pending native exception.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class ConvexVsConvexDistCalculator : IPairDistCalculator {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The IPairDistCalculator base receives an upcast pointer with ownership true, while this layer
  /// tracks ownership of the original pointer separately.
  /// </summary>
  internal ConvexVsConvexDistCalculator(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.ConvexVsConvexDistCalculator_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ConvexVsConvexDistCalculator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Releases this layer's pointer under the lock, zeroes it, and then lets base.Dispose handle the
  /// upcast pointer.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_ConvexVsConvexDistCalculator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The two managers are passed by handle in order, first then second; a null manager becomes a
  /// zero pointer.
  /// </summary>
  public ConvexVsConvexDistCalculator(ProximityStructureManagerConvexPolyhedron firstPsManager, ProximityStructureManagerConvexPolyhedron secondPsManager) : this(kdistPINVOKE.new_ConvexVsConvexDistCalculator__SWIG_0(ProximityStructureManagerConvexPolyhedron.getCPtr(firstPsManager), ProximityStructureManagerConvexPolyhedron.getCPtr(secondPsManager)), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Uses the factory pair instead of managers; both are passed as handles, so the factories' own
  /// wrappers keep their native objects.
  /// </summary>
  public ConvexVsConvexDistCalculator(ConvexPolyhedronFactory firstConvexFactory, ConvexPolyhedronFactory secondConvexFactory) : this(kdistPINVOKE.new_ConvexVsConvexDistCalculator__SWIG_1(ConvexPolyhedronFactory.getCPtr(firstConvexFactory), ConvexPolyhedronFactory.getCPtr(secondConvexFactory)), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Parameterless form has no matching public constructor here; a zero native result returns null.
  /// </summary>
  public static ConvexVsConvexDistCalculator createRef() {
    IntPtr cPtr = kdistPINVOKE.ConvexVsConvexDistCalculator_createRef__SWIG_0();
    ConvexVsConvexDistCalculator ret = (cPtr == IntPtr.Zero) ? null : new ConvexVsConvexDistCalculator(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Mirrors the manager-based constructor but yields null instead of a wrapper when the native
  /// call returns zero.
  /// </summary>
  public static ConvexVsConvexDistCalculator createRef(ProximityStructureManagerConvexPolyhedron firstPsManager, ProximityStructureManagerConvexPolyhedron secondPsManager) {
    IntPtr cPtr = kdistPINVOKE.ConvexVsConvexDistCalculator_createRef__SWIG_1(ProximityStructureManagerConvexPolyhedron.getCPtr(firstPsManager), ProximityStructureManagerConvexPolyhedron.getCPtr(secondPsManager));
    ConvexVsConvexDistCalculator ret = (cPtr == IntPtr.Zero) ? null : new ConvexVsConvexDistCalculator(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Mirrors the factory-based constructor, returning null on a zero native pointer.
  /// </summary>
  public static ConvexVsConvexDistCalculator createRef(ConvexPolyhedronFactory firstConvexFactory, ConvexPolyhedronFactory secondConvexFactory) {
    IntPtr cPtr = kdistPINVOKE.ConvexVsConvexDistCalculator_createRef__SWIG_2(ConvexPolyhedronFactory.getCPtr(firstConvexFactory), ConvexPolyhedronFactory.getCPtr(secondConvexFactory));
    ConvexVsConvexDistCalculator ret = (cPtr == IntPtr.Zero) ? null : new ConvexVsConvexDistCalculator(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Only the node's handle is sent; the first manager's contents change on the native side, not in
  /// this wrapper.
  /// </summary>
  public override void addPsToFirstManager(LANDALIA.klib.kgeo.GeometricNode gNode) {
    kdistPINVOKE.ConvexVsConvexDistCalculator_addPsToFirstManager(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Counterpart of addPsToFirstManager for the second manager, with the same null-to-zero-pointer
  /// handling.
  /// </summary>
  public override void addPsToSecondManager(LANDALIA.klib.kgeo.GeometricNode gNode) {
    kdistPINVOKE.ConvexVsConvexDistCalculator_addPsToSecondManager(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes no arguments and works only through swigCPtr, so the structures it updates are whatever
  /// the native calculator already holds.
  /// </summary>
  public override void updateProximityStructures() {
    kdistPINVOKE.ConvexVsConvexDistCalculator_updateProximityStructures(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The TestPairSet is passed by handle; a null set reaches native code as a zero pointer.
  /// </summary>
  public override void cleanCreatedProximityStructures(TestPairSet testPairSet) {
    kdistPINVOKE.ConvexVsConvexDistCalculator_cleanCreatedProximityStructures(swigCPtr, TestPairSet.getCPtr(testPairSet));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// gNode1 and gNode2 keep their argument order when passed to native code; the returned Result
  /// owns its pointer, or is null when the native call returns zero.
  /// </summary>
  public override Result calculateDistance(LANDALIA.klib.kgeo.GeometricNode gNode1, LANDALIA.klib.kgeo.GeometricNode gNode2, CollisionCondition collisionCondition) {
    IntPtr cPtr = kdistPINVOKE.ConvexVsConvexDistCalculator_calculateDistance(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode1), LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode2), CollisionCondition.getCPtr(collisionCondition));
    Result ret = (cPtr == IntPtr.Zero) ? null : new Result(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same inputs and wrapping as calculateDistance, but calls the native checkCollision entry
  /// point.
  /// </summary>
  public override Result checkCollision(LANDALIA.klib.kgeo.GeometricNode gNode1, LANDALIA.klib.kgeo.GeometricNode gNode2, CollisionCondition collisionCondition) {
    IntPtr cPtr = kdistPINVOKE.ConvexVsConvexDistCalculator_checkCollision(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode1), LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode2), CollisionCondition.getCPtr(collisionCondition));
    Result ret = (cPtr == IntPtr.Zero) ? null : new Result(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A zero native pointer gives null; otherwise the GeometricNode wrapper takes ownership.
  /// </summary>
  public override LANDALIA.klib.kgeo.GeometricNode getVisualRepresentation(LANDALIA.klib.kgeo.Color color) {
    IntPtr cPtr = kdistPINVOKE.ConvexVsConvexDistCalculator_getVisualRepresentation(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
