/*
 * Exposes a static native routine that builds a prism node from a point list, a height direction
 * and a material.
 */
namespace LANDALIA.klib.kgeo {
  using System;
  using System.Runtime.InteropServices;
  using LANDALIA.klib.kcore;

public class PrismFactory : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal PrismFactory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PrismFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Transfers ownership: it throws if the object is not owned, clears the flag so that Dispose
  /// zeroes the handle without deleting, and returns the old handle.
  /// </summary>
  internal static HandleRef swigRelease(PrismFactory obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~PrismFactory() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kgeoPINVOKE.delete_PrismFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Returns an owning GeometricNode wrapper, or null when native code yields a zero pointer; null
  /// arguments become zero pointers.
  /// </summary>
  public static GeometricNode create(Vector3s points, Vector3 heightDirection, Material material) {
    IntPtr cPtr = kgeoPINVOKE.PrismFactory_create(Vector3s.getCPtr(points), Vector3.getCPtr(heightDirection), Material.getCPtr(material));
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
}
