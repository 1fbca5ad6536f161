/*
 * Wraps a native polygon-reduction tool that is also a node handler. Instances come from the
 * createRef factories, which return an owning wrapper or null. reduce runs the tool on a geometric
 * node, and the getters read counts, ratios and an error figure from the native object. Calls go
 * through kgeotoolPINVOKE, and each one is followed by a check that rethrows any pending native
 * exception.
 */
namespace LANDALIA.klib.kgeo {
  using System;
  using System.Runtime.InteropServices;
  using LANDALIA.klib.kcore;

public class PolygonReducer : INodeHandler {
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership of the derived pointer, kept separate from whatever the base class holds for the
  /// upcast pointer.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base class receives the pointer converted to the base type and is always told it owns it,
  /// whatever cMemoryOwn says; this wrapper keeps the original pointer for its own calls.
  /// </summary>
  internal PolygonReducer(IntPtr cPtr, bool cMemoryOwn) : base(kgeotoolPINVOKE.PolygonReducer_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PolygonReducer obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Deletes the derived object first, if owned, and then always lets the base class release its
  /// part, even when this handle was already zero.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kgeotoolPINVOKE.delete_PolygonReducer(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public static PolygonReducer createRef() {
    IntPtr cPtr = kgeotoolPINVOKE.PolygonReducer_createRef__SWIG_0();
    PolygonReducer ret = (cPtr == IntPtr.Zero) ? null : new PolygonReducer(cPtr, true);
    if (kgeotoolPINVOKE.SWIGPendingException.Pending) throw kgeotoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The arguments go to native code unchanged, with no managed range checks.
  /// </summary>
  public static PolygonReducer createRef(double targetReduction, bool isPreserveTopology, bool isSplitting, bool isBoundaryVertexDeletion, double maximumError, bool isAccumulateError) {
    IntPtr cPtr = kgeotoolPINVOKE.PolygonReducer_createRef__SWIG_1(targetReduction, isPreserveTopology, isSplitting, isBoundaryVertexDeletion, maximumError, isAccumulateError);
    PolygonReducer ret = (cPtr == IntPtr.Zero) ? null : new PolygonReducer(cPtr, true);
    if (kgeotoolPINVOKE.SWIGPendingException.Pending) throw kgeotoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null node becomes a zero pointer, and the double result is returned as the native side
  /// produces it.
  /// </summary>
  public double reduce(GeometricNode gNode) {
    double ret = kgeotoolPINVOKE.PolygonReducer_reduce(swigCPtr, GeometricNode.getCPtr(gNode));
    if (kgeotoolPINVOKE.SWIGPendingException.Pending) throw kgeotoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returned as an int, while the other counters are uint.
  /// </summary>
  public int getAccumulatedError() {
    int ret = kgeotoolPINVOKE.PolygonReducer_getAccumulatedError(swigCPtr);
    if (kgeotoolPINVOKE.SWIGPendingException.Pending) throw kgeotoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint getNumOriginalPolygons() {
    uint ret = kgeotoolPINVOKE.PolygonReducer_getNumOriginalPolygons(swigCPtr);
    if (kgeotoolPINVOKE.SWIGPendingException.Pending) throw kgeotoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint getNumReducedPolygons() {
    uint ret = kgeotoolPINVOKE.PolygonReducer_getNumReducedPolygons(swigCPtr);
    if (kgeotoolPINVOKE.SWIGPendingException.Pending) throw kgeotoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint getNumOriginalPoints() {
    uint ret = kgeotoolPINVOKE.PolygonReducer_getNumOriginalPoints(swigCPtr);
    if (kgeotoolPINVOKE.SWIGPendingException.Pending) throw kgeotoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint getNumReducedPoints() {
    uint ret = kgeotoolPINVOKE.PolygonReducer_getNumReducedPoints(swigCPtr);
    if (kgeotoolPINVOKE.SWIGPendingException.Pending) throw kgeotoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getPolygonReductionRatio() {
    double ret = kgeotoolPINVOKE.PolygonReducer_getPolygonReductionRatio(swigCPtr);
    if (kgeotoolPINVOKE.SWIGPendingException.Pending) throw kgeotoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getPointReductionRatio() {
    double ret = kgeotoolPINVOKE.PolygonReducer_getPointReductionRatio(swigCPtr);
    if (kgeotoolPINVOKE.SWIGPendingException.Pending) throw kgeotoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
}
