/*
 * CylinderSliceFactory wraps a native factory whose one static builder makes a GeometricNode from
 * phi, r and z bounds, a phi_discretization value and a Material. The instance handle follows the
 * same scheme as the other wrappers: an ownership flag, a single delete on dispose, and
 * swigRelease to hand the pointer over.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kgeo {

public class CylinderSliceFactory : IDisposable {
  private HandleRef swigCPtr;

  protected bool swigCMemOwn;

  internal CylinderSliceFactory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CylinderSliceFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// This throws when the wrapper does not own its memory. Otherwise it clears ownership, disposes
  /// without deleting, and returns the saved handle.
  /// </summary>
  internal static HandleRef swigRelease(CylinderSliceFactory obj) {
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

  ~CylinderSliceFactory() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock and the zero check make repeated Dispose calls harmless.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kgeoPINVOKE.delete_CylinderSliceFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// All eight values reach native code unchanged. Nothing here checks that each minimum is below
  /// its maximum. A zero native result gives null.
  /// </summary>
  public static GeometricNode create(double phi_min, double phi_max, double phi_discretization, double r_min, double r_max, double z_min, double z_max, Material material) {
    IntPtr cPtr = kgeoPINVOKE.CylinderSliceFactory_create(phi_min, phi_max, phi_discretization, r_min, r_max, z_min, z_max, Material.getCPtr(material));
    GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new GeometricNode(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
