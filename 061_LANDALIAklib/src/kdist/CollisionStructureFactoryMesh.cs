/*
 * Wraps a native mesh collision-structure factory so managed code can turn a GeometricNode into a
 * collision structure. Each instance keeps its own native pointer in swigCPtr with an ownership
 * flag, while the base class is handed an upcast pointer to manage separately. Every native call
 * is followed by a check of kdistPINVOKE.SWIGPendingException, so an error recorded on the native
 * side is rethrown as a managed exception before the result is returned.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class CollisionStructureFactoryMesh : BaseCollisionStructureFactory {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base gets the upcast pointer with ownership true, while this layer keeps the original
  /// pointer and the caller's flag, so each layer releases only its own handle.
  /// </summary>
  internal CollisionStructureFactoryMesh(IntPtr cPtr, bool cMemoryOwn) : base(kdistPINVOKE.CollisionStructureFactoryMesh_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CollisionStructureFactoryMesh obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kdistPINVOKE.delete_CollisionStructureFactoryMesh(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public CollisionStructureFactoryMesh() : this(kdistPINVOKE.new_CollisionStructureFactoryMesh(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike the constructor, a zero native pointer yields null here instead of a wrapper around
  /// IntPtr.Zero.
  /// </summary>
  public static CollisionStructureFactoryMesh createRef() {
    IntPtr cPtr = kdistPINVOKE.CollisionStructureFactoryMesh_createRef();
    CollisionStructureFactoryMesh ret = (cPtr == IntPtr.Zero) ? null : new CollisionStructureFactoryMesh(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The result is wrapped with ownership true and no zero-pointer check, so the caller gets a
  /// wrapper object even when the native side returns zero, unless a pending exception is thrown
  /// first.
  /// </summary>
  public override SWIGTYPE_p_std__shared_ptrT_void_t create(LANDALIA.klib.kgeo.GeometricNode node) {
    SWIGTYPE_p_std__shared_ptrT_void_t ret = new SWIGTYPE_p_std__shared_ptrT_void_t(kdistPINVOKE.CollisionStructureFactoryMesh_create(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(node)), true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
