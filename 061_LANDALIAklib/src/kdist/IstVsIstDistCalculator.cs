/*
 * Wraps a native calculator that measures distances and checks collisions between geometry held in
 * two groups, a first and a second manager, built from either
 * ProximityStructureManagerInnerSphereTree or IIstFactory inputs. It derives from
 * IPairDistCalculator, and both the base and this class hold handles to the same native object.
 * Each override passes its arguments' native pointers to a native function, then rethrows any
 * pending native exception. Result and GeometricNode pointers returned by the native side are
 * wrapped as owning, so callers receive objects that delete their native memory on Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kdist {

public class IstVsIstDistCalculator : IPairDistCalculator {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base wrapper receives the pointer converted by IstVsIstDistCalculator_SWIGSmartPtrUpcast
  /// and is always marked as owning it. This wrapper keeps the unconverted pointer together with
  /// its own ownership flag.
  /// </summary>
  internal IstVsIstDistCalculator(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.IstVsIstDistCalculator_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IstVsIstDistCalculator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Inside one lock the derived handle is released first, then base.Dispose releases the base
  /// handle, so both are cleared together.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_IstVsIstDistCalculator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Builds the native calculator from two existing proximity-structure managers; the managers are
  /// passed by pointer, and a null one becomes a zero pointer.
  /// </summary>
  public IstVsIstDistCalculator(ProximityStructureManagerInnerSphereTree firstPsManager, ProximityStructureManagerInnerSphereTree secondPsManager) : this(kdistPINVOKE.new_IstVsIstDistCalculator__SWIG_0(ProximityStructureManagerInnerSphereTree.getCPtr(firstPsManager), ProximityStructureManagerInnerSphereTree.getCPtr(secondPsManager)), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Overload that builds the calculator from two IIstFactory instances instead of managers.
  /// </summary>
  public IstVsIstDistCalculator(IIstFactory firstIstFactory, IIstFactory secondIstFactory) : this(kdistPINVOKE.new_IstVsIstDistCalculator__SWIG_1(IIstFactory.getCPtr(firstIstFactory), IIstFactory.getCPtr(secondIstFactory)), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike the constructors, returns null when the native side returns a zero pointer. If an
  /// exception is pending, the wrapper just built is dropped and left to its finalizer.
  /// </summary>
  public static IstVsIstDistCalculator createRef(ProximityStructureManagerInnerSphereTree firstPsManager, ProximityStructureManagerInnerSphereTree secondPsManager) {
    IntPtr cPtr = kdistPINVOKE.IstVsIstDistCalculator_createRef__SWIG_0(ProximityStructureManagerInnerSphereTree.getCPtr(firstPsManager), ProximityStructureManagerInnerSphereTree.getCPtr(secondPsManager));
    IstVsIstDistCalculator ret = (cPtr == IntPtr.Zero) ? null : new IstVsIstDistCalculator(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static IstVsIstDistCalculator createRef(IIstFactory firstIstFactory, IIstFactory secondIstFactory) {
    IntPtr cPtr = kdistPINVOKE.IstVsIstDistCalculator_createRef__SWIG_1(IIstFactory.getCPtr(firstIstFactory), IIstFactory.getCPtr(secondIstFactory));
    IstVsIstDistCalculator ret = (cPtr == IntPtr.Zero) ? null : new IstVsIstDistCalculator(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null gNode is sent as a zero pointer through GeometricNode.getCPtr.
  /// </summary>
  public override void addPsToFirstManager(LANDALIA.klib.kgeo.GeometricNode gNode) {
    kdistPINVOKE.IstVsIstDistCalculator_addPsToFirstManager(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public override void addPsToSecondManager(LANDALIA.klib.kgeo.GeometricNode gNode) {
    kdistPINVOKE.IstVsIstDistCalculator_addPsToSecondManager(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public override void updateProximityStructures() {
    kdistPINVOKE.IstVsIstDistCalculator_updateProximityStructures(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes the TestPairSet's native pointer; the cleanup itself happens on the native side.
  /// </summary>
  public override void cleanCreatedProximityStructures(TestPairSet testPairSet) {
    kdistPINVOKE.IstVsIstDistCalculator_cleanCreatedProximityStructures(swigCPtr, TestPairSet.getCPtr(testPairSet));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns a Result that owns its native memory, or null if the native call returned a zero
  /// pointer; the caller should dispose it.
  /// </summary>
  public override Result calculateDistance(LANDALIA.klib.kgeo.GeometricNode gNode1, LANDALIA.klib.kgeo.GeometricNode gNode2, CollisionCondition collisionCondition) {
    IntPtr cPtr = kdistPINVOKE.IstVsIstDistCalculator_calculateDistance(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode1), LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode2), CollisionCondition.getCPtr(collisionCondition));
    Result ret = (cPtr == IntPtr.Zero) ? null : new Result(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same shape as calculateDistance: the three pointers go in, and an owning Result or null comes
  /// back.
  /// </summary>
  public override Result checkCollision(LANDALIA.klib.kgeo.GeometricNode gNode1, LANDALIA.klib.kgeo.GeometricNode gNode2, CollisionCondition collisionCondition) {
    IntPtr cPtr = kdistPINVOKE.IstVsIstDistCalculator_checkCollision(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode1), LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode2), CollisionCondition.getCPtr(collisionCondition));
    Result ret = (cPtr == IntPtr.Zero) ? null : new Result(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The returned GeometricNode owns its native node; a zero pointer yields null.
  /// </summary>
  public override LANDALIA.klib.kgeo.GeometricNode getVisualRepresentation(LANDALIA.klib.kgeo.Color color) {
    IntPtr cPtr = kdistPINVOKE.IstVsIstDistCalculator_getVisualRepresentation(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
