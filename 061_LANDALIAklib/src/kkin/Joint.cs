/*
 * Holds Joint's own native handle beside the upcast handle its base class keeps, so a Joint can be
 * passed where an IRenderAsGeometricNode is expected.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public partial class Joint : klib.kgeo.IRenderAsGeometricNode {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal Joint(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.Joint_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Joint obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Releases the Joint pointer, then calls the base Dispose so the upcast pointer is freed.
  /// Subclasses call this in turn after freeing their own pointer.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kkinPINVOKE.delete_Joint(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

}

}
