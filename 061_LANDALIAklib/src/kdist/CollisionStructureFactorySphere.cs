/*
 * Exposes a native sphere collision-structure factory to managed code. The constructor and
 * createRef obtain the native object, and create passes a GeometricNode's handle to it and wraps
 * the result. The wrapper releases its own pointer on Dispose and then defers to the base class
 * for the upcast pointer it was given.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class CollisionStructureFactorySphere : BaseCollisionStructureFactory {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal CollisionStructureFactorySphere(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.CollisionStructureFactorySphere_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a HandleRef around IntPtr.Zero, so callers pass a zero pointer to
  /// native code instead of hitting a NullReferenceException here.
  /// </summary>
  internal static HandleRef getCPtr(CollisionStructureFactorySphere obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Under lock(this), ownership is cleared before the native delete and the handle is zeroed
  /// afterwards, so a second Dispose finds IntPtr.Zero and deletes nothing; base.Dispose runs
  /// whether or not this object owned the pointer.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_CollisionStructureFactorySphere(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public CollisionStructureFactorySphere() : this(kdistPINVOKE.new_CollisionStructureFactorySphere(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public static CollisionStructureFactorySphere createRef() {
    IntPtr cPtr = kdistPINVOKE.CollisionStructureFactorySphere_createRef();
    CollisionStructureFactorySphere ret = (cPtr == IntPtr.Zero) ? null : new CollisionStructureFactorySphere(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null node reaches native code as a zero pointer via getCPtr.
  /// </summary>
  public override SWIGTYPE_p_std__shared_ptrT_void_t create(LANDALIA.klib.kgeo.GeometricNode node) {
    SWIGTYPE_p_std__shared_ptrT_void_t ret = new SWIGTYPE_p_std__shared_ptrT_void_t(kdistPINVOKE.CollisionStructureFactorySphere_create(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(node)), true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
