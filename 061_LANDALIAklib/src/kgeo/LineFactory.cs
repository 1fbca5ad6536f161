/*
 * Static helpers that build a GeometricNode holding one line, or a set of lines, from begin and
 * end points, a Material and an optional width. Each helper passes the handles of its arguments to
 * kgeoPINVOKE and wraps a non-zero result in an owning GeometricNode. It returns null for a zero
 * result and rethrows any exception the native call left pending. The instance side only manages
 * the lifetime of a native factory object through Dispose, the finalizer and swigRelease.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class LineFactory : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal LineFactory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so callers can pass null straight into native calls.
  /// </summary>
  internal static HandleRef getCPtr(LineFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands the native pointer over to the caller. Ownership is cleared before Dispose, so Dispose
  /// only zeroes the handle and does not delete the object. Releasing a wrapper that does not own
  /// its pointer throws.
  /// </summary>
  internal static HandleRef swigRelease(LineFactory obj) {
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

  ~LineFactory() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // After an explicit Dispose the finalizer is skipped, so it cannot run Dispose(false) a second
    // time.
    System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kgeoPINVOKE.delete_LineFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public static GeometricNode createLine(LANDALIA.klib.kcore.Vector3 begin, LANDALIA.klib.kcore.Vector3 end, Material material, double lineWidth) {
    IntPtr cPtr = kgeoPINVOKE.LineFactory_createLine__SWIG_0(LANDALIA.klib.kcore.Vector3.getCPtr(begin), LANDALIA.klib.kcore.Vector3.getCPtr(end), Material.getCPtr(material), lineWidth);
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static GeometricNode createLine(LANDALIA.klib.kcore.Vector3 begin, LANDALIA.klib.kcore.Vector3 end, Material material) {
    IntPtr cPtr = kgeoPINVOKE.LineFactory_createLine__SWIG_1(LANDALIA.klib.kcore.Vector3.getCPtr(begin), LANDALIA.klib.kcore.Vector3.getCPtr(end), Material.getCPtr(material));
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Both lists are passed to the native call unchanged; nothing here checks that begins and ends
  /// have the same length.
  /// </summary>
  public static GeometricNode createLines(LANDALIA.klib.kcore.Vector3s begins, LANDALIA.klib.kcore.Vector3s ends, Material material, double lineWidth) {
    IntPtr cPtr = kgeoPINVOKE.LineFactory_createLines__SWIG_0(LANDALIA.klib.kcore.Vector3s.getCPtr(begins), LANDALIA.klib.kcore.Vector3s.getCPtr(ends), Material.getCPtr(material), lineWidth);
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static GeometricNode createLines(LANDALIA.klib.kcore.Vector3s begins, LANDALIA.klib.kcore.Vector3s ends, Material material) {
    IntPtr cPtr = kgeoPINVOKE.LineFactory_createLines__SWIG_1(LANDALIA.klib.kcore.Vector3s.getCPtr(begins), LANDALIA.klib.kcore.Vector3s.getCPtr(ends), Material.getCPtr(material));
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}
}
