/*
 * Wraps a native object that can produce a geometric node. renderAsGeometricNode passes a scale
 * and a material's pointer across, and the managed result owns whatever native node comes back.
 * Ownership and disposal follow the same pattern as the other wrappers here.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class IRenderAsGeometricNode : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IRenderAsGeometricNode(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IRenderAsGeometricNode obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IRenderAsGeometricNode() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Runs under a lock. The ownership flag is cleared before the native delete and the handle is
  /// zeroed afterwards, so a second call from code or the finalizer finds a zero handle and does
  /// nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_IRenderAsGeometricNode(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual GeometricNode renderAsGeometricNode(double scale, Material material) {
    IntPtr cPtr = kgeoPINVOKE.IRenderAsGeometricNode_renderAsGeometricNode(swigCPtr, scale, Material.getCPtr(material));
    // A zero pointer from the native side becomes null; otherwise the new GeometricNode takes
    // ownership.
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
