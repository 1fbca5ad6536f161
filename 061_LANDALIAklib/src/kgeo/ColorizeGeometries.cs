/*
 * ColorizeGeometries wraps a native handler built from a Material and a root GeometricNode.
 * restoreMaterials and setMaterial forward through its handle. The object holds two handles: its
 * own pointer, and a converted pointer given to the base wrapper. Dispose frees its own pointer
 * before handing over to the base.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kgeo {

public class ColorizeGeometries : INodeHandler {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base wrapper gets the pointer converted by ColorizeGeometries_SWIGSmartPtrUpcast with
  /// ownership always true. cMemoryOwn governs only the derived pointer.
  /// </summary>
  internal ColorizeGeometries(IntPtr cPtr, bool cMemoryOwn) : base(kgeoPINVOKE.ColorizeGeometries_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ColorizeGeometries obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// This deletes the derived native object first, then calls base.Dispose while still inside the
  /// lock so the base can release its own handle. On a repeat call the zero check skips the delete.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kgeoPINVOKE.delete_ColorizeGeometries(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public ColorizeGeometries(Material material, GeometricNode rootNode) : this(kgeoPINVOKE.new_ColorizeGeometries(Material.getCPtr(material), GeometricNode.getCPtr(rootNode)), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This returns null when the native side gives back a zero pointer.
  /// </summary>
  public static ColorizeGeometries createRef(Material material, GeometricNode rootNode) {
    IntPtr cPtr = kgeoPINVOKE.ColorizeGeometries_createRef(Material.getCPtr(material), GeometricNode.getCPtr(rootNode));
    ColorizeGeometries ret = (cPtr == IntPtr.Zero) ? null : new ColorizeGeometries(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void restoreMaterials() {
    kgeoPINVOKE.ColorizeGeometries_restoreMaterials(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setMaterial(Material newMaterial) {
    kgeoPINVOKE.ColorizeGeometries_setMaterial(swigCPtr, Material.getCPtr(newMaterial));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
