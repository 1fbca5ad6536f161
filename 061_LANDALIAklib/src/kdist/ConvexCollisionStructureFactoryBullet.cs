/*
 * Forwards geometric nodes to a native convex collision-structure factory and returns
 * CollisionStructureBullet wrappers. Its pointer handling matches the other factories: swigCPtr
 * and swigCMemOwnDerived cover this layer, the ICollisionStructureFactoryBullet base receives an
 * upcast pointer, and each native call is followed by a pending-exception check.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class ConvexCollisionStructureFactoryBullet : ICollisionStructureFactoryBullet {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The caller's cMemoryOwn applies only to this layer; the base is always told it owns the upcast
  /// pointer.
  /// </summary>
  internal ConvexCollisionStructureFactoryBullet(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.ConvexCollisionStructureFactoryBullet_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ConvexCollisionStructureFactoryBullet obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The flag is reset before the native delete, so a repeated call cannot free the same pointer
  /// twice; the handle is zeroed even when it was not owned.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_ConvexCollisionStructureFactoryBullet(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public ConvexCollisionStructureFactoryBullet() : this(kdistPINVOKE.new_ConvexCollisionStructureFactoryBullet(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public static ConvexCollisionStructureFactoryBullet createRef() {
    IntPtr cPtr = kdistPINVOKE.ConvexCollisionStructureFactoryBullet_createRef();
    ConvexCollisionStructureFactoryBullet ret = (cPtr == IntPtr.Zero) ? null : new ConvexCollisionStructureFactoryBullet(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns null for a zero native pointer; otherwise the new CollisionStructureBullet is
  /// constructed with ownership true.
  /// </summary>
  public override CollisionStructureBullet create(LANDALIA.klib.kgeo.GeometricNode node) {
    IntPtr cPtr = kdistPINVOKE.ConvexCollisionStructureFactoryBullet_create(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(node));
    CollisionStructureBullet ret = (cPtr == IntPtr.Zero) ? null : new CollisionStructureBullet(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
