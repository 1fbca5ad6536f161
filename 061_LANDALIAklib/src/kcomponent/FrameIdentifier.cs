/*
 * Wraps a native identifier that pairs a name with a geometric frame node. Instances come only
 * from the internal constructor around an existing native pointer. getName and setName pass
 * strings across to native code. getFrame returns an owning kgeo GeometricNode wrapper, or null
 * for a zero pointer. Each call rethrows any error the native side left pending.
 */
namespace LANDALIA.klib.kcomponent {

using System;
using System.Runtime.InteropServices;

public class FrameIdentifier : IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose deletes the native object. There is no swigRelease here, so C# code cannot
  /// hand ownership on.
  /// </summary>
  private bool swigCMemOwnBase;

  internal FrameIdentifier(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(FrameIdentifier obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~FrameIdentifier() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock, zero-handle test and flag reset ensure at most one native delete across Dispose
    // and the finalizer.
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kcomponentPINVOKE.delete_FrameIdentifier(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
    }
  }

  public string getName() {
    string ret = kcomponentPINVOKE.FrameIdentifier_getName(swigCPtr);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setName(string name) {
    kcomponentPINVOKE.FrameIdentifier_setName(swigCPtr, name);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public LANDALIA.klib.kgeo.GeometricNode getFrame() {
    // Each call builds a separate GeometricNode wrapper with the ownership flag set, so two calls
    // give two distinct C# objects.
    global::System.IntPtr cPtr = kcomponentPINVOKE.FrameIdentifier_getFrame(swigCPtr);
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == global::System.IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
