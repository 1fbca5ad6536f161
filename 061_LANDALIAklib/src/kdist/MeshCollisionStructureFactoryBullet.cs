/*
 * Exposes a native factory that turns a GeometricNode into a Bullet-flavoured
 * CollisionStructureBullet. The wrapper keeps two views of one native object: an upcast pointer
 * owned by the ICollisionStructureFactoryBullet base and a derived pointer here. Instances come
 * from the parameterless constructor or createRef, and create forwards the node's handle. Native
 * errors raised during a call are rethrown once the call returns.
 */
namespace LANDALIA.klib.kdist {
using System;
using System.Runtime.InteropServices;

/**
 * <classsynopsis language="csharp">
 *  <ooclass>
 *	<classname>MeshCollisionStructureFactoryBullet</classname>
 *	<modifier role="inherits">public</modifier>
 *	<superclassname>LANDALIA.klib.kdist.ICollisionStructureFactoryBullet</superclassname>
 *  </ooclass>
 * </classsynopsis>
 *
 */
public class MeshCollisionStructureFactoryBullet : ICollisionStructureFactoryBullet {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The upcast must happen before the base constructor runs, because the base stores that pointer;
  /// ownership of it is always passed as true.
  /// </summary>
  internal MeshCollisionStructureFactoryBullet(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.MeshCollisionStructureFactoryBullet_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(MeshCollisionStructureFactoryBullet obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      // The ownership flag is cleared before the native delete, so a repeated or concurrent call
      // cannot delete the same pointer twice.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_MeshCollisionStructureFactoryBullet(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Lets the base release its own pointer after the derived one is gone.
      base.Dispose(disposing);
    }
  }

  public MeshCollisionStructureFactoryBullet() : this(kdistPINVOKE.new_MeshCollisionStructureFactoryBullet(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public static MeshCollisionStructureFactoryBullet createRef() {
    IntPtr cPtr = kdistPINVOKE.MeshCollisionStructureFactoryBullet_createRef();
    // Returns null rather than a wrapper around a zero pointer.
    MeshCollisionStructureFactoryBullet ret = (cPtr == IntPtr.Zero) ? null : new MeshCollisionStructureFactoryBullet(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override CollisionStructureBullet create(LANDALIA.klib.kgeo.GeometricNode node) {
    // A null node becomes a zero handle through getCPtr.
    IntPtr cPtr = kdistPINVOKE.MeshCollisionStructureFactoryBullet_create(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(node));
    // The wrapper owns the returned structure, so disposing it deletes the native object.
    CollisionStructureBullet ret = (cPtr == IntPtr.Zero) ? null : new CollisionStructureBullet(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
