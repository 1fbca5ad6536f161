/*
 * Wraps a native convex polyhedron that serves as a proximity structure. It can be built empty or
 * from an index list, a vertex list and an absolute frame, either through the constructors or
 * through the createRef overloads. Once built, it can produce a GeometricNode for display in a
 * given Color and accept a new absolute transform through updateAbsValues. Its own native pointer
 * is kept in swigCPtr, while the IProximityStructure base holds an upcast pointer.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class ConvexPolyhedron : IProximityStructure {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// Two handles exist per instance: the upcast one owned by the base and this one, whose ownership
  /// follows cMemoryOwn.
  /// </summary>
  internal ConvexPolyhedron(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.ConvexPolyhedron_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ConvexPolyhedron obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_ConvexPolyhedron(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public ConvexPolyhedron() : this(kdistPINVOKE.new_ConvexPolyhedron__SWIG_0(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Only the handles of indices, vertices and absFrame are passed, so a null argument reaches
  /// native code as a zero pointer.
  /// </summary>
  public ConvexPolyhedron(LANDALIA.klib.kcore.IndexVector indices, LANDALIA.klib.kcore.Vector3s vertices, LANDALIA.klib.kcore.HMatrix absFrame) : this(kdistPINVOKE.new_ConvexPolyhedron__SWIG_1(LANDALIA.klib.kcore.IndexVector.getCPtr(indices), LANDALIA.klib.kcore.Vector3s.getCPtr(vertices), LANDALIA.klib.kcore.HMatrix.getCPtr(absFrame)), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when the native call yields zero, whereas the constructors always produce a
  /// wrapper.
  /// </summary>
  public static ConvexPolyhedron createRef() {
    IntPtr cPtr = kdistPINVOKE.ConvexPolyhedron_createRef__SWIG_0();
    ConvexPolyhedron ret = (cPtr == IntPtr.Zero) ? null : new ConvexPolyhedron(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same inputs as the three-argument constructor, but a zero native result becomes null.
  /// </summary>
  public static ConvexPolyhedron createRef(LANDALIA.klib.kcore.IndexVector indices, LANDALIA.klib.kcore.Vector3s vertices, LANDALIA.klib.kcore.HMatrix absFrame) {
    IntPtr cPtr = kdistPINVOKE.ConvexPolyhedron_createRef__SWIG_1(LANDALIA.klib.kcore.IndexVector.getCPtr(indices), LANDALIA.klib.kcore.Vector3s.getCPtr(vertices), LANDALIA.klib.kcore.HMatrix.getCPtr(absFrame));
    ConvexPolyhedron ret = (cPtr == IntPtr.Zero) ? null : new ConvexPolyhedron(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The returned GeometricNode owns its pointer; a zero result yields null.
  /// </summary>
  public override LANDALIA.klib.kgeo.GeometricNode getVisualRepresentation(LANDALIA.klib.kgeo.Color color) {
    IntPtr cPtr = kdistPINVOKE.ConvexPolyhedron_getVisualRepresentation(swigCPtr, LANDALIA.klib.kgeo.Color.getCPtr(color));
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The transform's handle is passed straight through; nothing is cached on the managed side.
  /// </summary>
  public override void updateAbsValues(LANDALIA.klib.kcore.HMatrix absTransform) {
    kdistPINVOKE.ConvexPolyhedron_updateAbsValues(swigCPtr, LANDALIA.klib.kcore.HMatrix.getCPtr(absTransform));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
