/*
 * Wraps a native collision structure factory that is configured by a cell size and builds a
 * CollisionStructure for a given GeometricNode. The cell size is fixed once, when the object is
 * created by the constructor or by createRef, and there is no managed setter for it. The derived
 * and base wrappers each hold their own pointer into the native object, and disposal releases the
 * derived one first. Pending native errors are rethrown after each call.
 */
namespace LANDALIA.klib.kdist {
using System;
using System.Runtime.InteropServices;

/**
 * <classsynopsis language="csharp">
 *  <ooclass>
 *	<classname>OctomapCollisionStructureFactory</classname>
 *	<modifier role="inherits">public</modifier>
 *	<superclassname>LANDALIA.klib.kdist.ICollisionStructureFactory</superclassname>
 *  </ooclass>
 * </classsynopsis>
 *
 */
public class OctomapCollisionStructureFactory : ICollisionStructureFactory {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always owns the upcast pointer; cMemoryOwn only controls whether the derived pointer
  /// is deleted.
  /// </summary>
  internal OctomapCollisionStructureFactory(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.OctomapCollisionStructureFactory_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(OctomapCollisionStructureFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_OctomapCollisionStructureFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// cellSize is passed to native code unchanged, with no managed range check, for example on 0 or
  /// a negative value.
  /// </summary>
  public OctomapCollisionStructureFactory(double cellSize) : this(kdistPINVOKE.new_OctomapCollisionStructureFactory(cellSize), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public static OctomapCollisionStructureFactory createRef(double cellSize) {
    // Takes the same argument as the constructor; the returned wrapper owns the pointer.
    IntPtr cPtr = kdistPINVOKE.OctomapCollisionStructureFactory_createRef(cellSize);
    OctomapCollisionStructureFactory ret = (cPtr == IntPtr.Zero) ? null : new OctomapCollisionStructureFactory(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override CollisionStructure create(LANDALIA.klib.kgeo.GeometricNode node) {
    IntPtr cPtr = kdistPINVOKE.OctomapCollisionStructureFactory_create(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(node));
    // A zero native result maps to null.
    CollisionStructure ret = (cPtr == IntPtr.Zero) ? null : new CollisionStructure(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
