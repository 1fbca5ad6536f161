/*
 * Wraps a native mesh-based collision structure factory so managed code can build a
 * CollisionStructure for a GeometricNode. Each construction path gets a native pointer, hands an
 * upcast form of it to the ICollisionStructureFactory base, and keeps the original pointer here
 * under its own ownership flag. create forwards both native handles and wraps the result. Every
 * native call is followed by a check that rethrows any native error recorded during it as a
 * managed exception.
 */
namespace LANDALIA.klib.kdist {
using System;
using System.Runtime.InteropServices;

/**
 * <classsynopsis language="csharp">
 *  <ooclass>
 *	<classname>MeshCollisionStructureFactory</classname>
 *	<modifier role="inherits">public</modifier>
 *	<superclassname>LANDALIA.klib.kdist.ICollisionStructureFactory</superclassname>
 *  </ooclass>
 * </classsynopsis>
 *
 */
public class MeshCollisionStructureFactory : ICollisionStructureFactory {
  /// <summary>
  /// Pointer for this derived type; the base holds its own upcast pointer to the same native
  /// object.
  /// </summary>
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base is always given ownership (true) of the upcast pointer, so cMemoryOwn only decides
  /// whether this wrapper deletes its own pointer.
  /// </summary>
  internal MeshCollisionStructureFactory(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.MeshCollisionStructureFactory_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(MeshCollisionStructureFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // The lock keeps an explicit Dispose and the finalizer path from running this at once; zeroing
    // the handle makes a second call do nothing.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_MeshCollisionStructureFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs after the derived release, so the base pointer is the last one dropped.
      base.Dispose(disposing);
    }
  }

  public MeshCollisionStructureFactory() : this(kdistPINVOKE.new_MeshCollisionStructureFactory(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public static MeshCollisionStructureFactory createRef() {
    IntPtr cPtr = kdistPINVOKE.MeshCollisionStructureFactory_createRef();
    MeshCollisionStructureFactory ret = (cPtr == IntPtr.Zero) ? null : new MeshCollisionStructureFactory(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override CollisionStructure create(LANDALIA.klib.kgeo.GeometricNode node) {
    IntPtr cPtr = kdistPINVOKE.MeshCollisionStructureFactory_create(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(node));
    // Null when native returns a zero pointer; otherwise the new wrapper owns the native object.
    CollisionStructure ret = (cPtr == IntPtr.Zero) ? null : new CollisionStructure(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
