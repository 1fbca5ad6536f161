/*
 * Builds collision structures for convex shapes from geometric nodes by forwarding to a native
 * factory. The wrapper keeps its own native pointer and ownership flag, and passes an upcast
 * pointer to the ICollisionStructureFactory base. The create override wraps the native result in
 * an owning CollisionStructure, returning null when nothing comes back.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class ConvexCollisionStructureFactory : ICollisionStructureFactory {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal ConvexCollisionStructureFactory(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.ConvexCollisionStructureFactory_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ConvexCollisionStructureFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_ConvexCollisionStructureFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The native object is created, the wrapping constructor runs, and only then is the
  /// pending-exception flag checked, so an error raised during native construction surfaces as an
  /// exception from new.
  /// </summary>
  public ConvexCollisionStructureFactory() : this(kdistPINVOKE.new_ConvexCollisionStructureFactory(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public static ConvexCollisionStructureFactory createRef() {
    IntPtr cPtr = kdistPINVOKE.ConvexCollisionStructureFactory_createRef();
    ConvexCollisionStructureFactory ret = (cPtr == IntPtr.Zero) ? null : new ConvexCollisionStructureFactory(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A zero native pointer gives null; otherwise the CollisionStructure is marked as owning the
  /// pointer it receives.
  /// </summary>
  public override CollisionStructure create(LANDALIA.klib.kgeo.GeometricNode node) {
    IntPtr cPtr = kdistPINVOKE.ConvexCollisionStructureFactory_create(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(node));
    CollisionStructure ret = (cPtr == IntPtr.Zero) ? null : new CollisionStructure(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
