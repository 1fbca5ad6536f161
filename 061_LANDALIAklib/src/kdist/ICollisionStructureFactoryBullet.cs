/*
 * Wraps a native factory that builds a CollisionStructureBullet from a kgeo GeometricNode,
 * following the same ownership and dispose rules as ICollisionStructureFactory. The returned
 * structures are CollisionStructureBullet wrappers, not CollisionStructure.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class ICollisionStructureFactoryBullet : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Cleared before the delete, so the native factory is deleted once at most.
  /// </summary>
  private bool swigCMemOwnBase;

  internal ICollisionStructureFactoryBullet(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICollisionStructureFactoryBullet obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICollisionStructureFactoryBullet() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// A zero handle marks the wrapper as already released, so this becomes a no-op.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_ICollisionStructureFactoryBullet(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Virtual; a zero pointer result yields null, and any other result owns its native structure.
  /// </summary>
  public virtual CollisionStructureBullet create(LANDALIA.klib.kgeo.GeometricNode node) {
    IntPtr cPtr = kdistPINVOKE.ICollisionStructureFactoryBullet_create(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(node));
    CollisionStructureBullet ret = (cPtr == IntPtr.Zero) ? null : new CollisionStructureBullet(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
