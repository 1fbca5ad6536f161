/*
 * Wraps a native point-cloud collision factory whose create turns a GeometricNode into a
 * CollisionStructureBullet. The wrapper holds a derived pointer while the
 * ICollisionStructureFactoryBullet base holds an upcast pointer to the same object. Both
 * construction paths, the constructor and createRef, pass through the internal constructor with
 * ownership set. Each call checks afterward for a native error and rethrows it, and disposal runs
 * derived-first and then base.
 */
namespace LANDALIA.klib.kdist {
using System;
using System.Runtime.InteropServices;

/**
 * <classsynopsis language="csharp">
 *  <ooclass>
 *	<classname>PointCloudCollisionStructureFactoryBullet</classname>
 *	<modifier role="inherits">public</modifier>
 *	<superclassname>LANDALIA.klib.kdist.ICollisionStructureFactoryBullet</superclassname>
 *  </ooclass>
 * </classsynopsis>
 *
 */
public class PointCloudCollisionStructureFactoryBullet : ICollisionStructureFactoryBullet {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The upcast pointer goes to the base with ownership true, whatever cMemoryOwn says; cMemoryOwn
  /// governs only this class's pointer.
  /// </summary>
  internal PointCloudCollisionStructureFactoryBullet(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.PointCloudCollisionStructureFactoryBullet_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PointCloudCollisionStructureFactoryBullet obj) {
    // A null wrapper maps to a zero handle, which native calls receive as no object.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // Serializes disposal; clearing the flag before the delete and zeroing the handle after it
    // make repeat calls harmless.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_PointCloudCollisionStructureFactoryBullet(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public PointCloudCollisionStructureFactoryBullet() : this(kdistPINVOKE.new_PointCloudCollisionStructureFactoryBullet(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public static PointCloudCollisionStructureFactoryBullet createRef() {
    IntPtr cPtr = kdistPINVOKE.PointCloudCollisionStructureFactoryBullet_createRef();
    // A zero pointer from native code becomes null.
    PointCloudCollisionStructureFactoryBullet ret = (cPtr == IntPtr.Zero) ? null : new PointCloudCollisionStructureFactoryBullet(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override CollisionStructureBullet create(LANDALIA.klib.kgeo.GeometricNode node) {
    IntPtr cPtr = kdistPINVOKE.PointCloudCollisionStructureFactoryBullet_create(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(node));
    // The new structure wrapper owns its native object.
    CollisionStructureBullet ret = (cPtr == IntPtr.Zero) ? null : new CollisionStructureBullet(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
