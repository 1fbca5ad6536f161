/*
 * Wraps a native grid filter that is built from a cell length, takes 3-D points and answers
 * whether the cell at a point is occupied. isCellOccupied and addPoint each have one overload
 * taking x, y and z doubles and one taking a kcore Vector3, and each overload calls its own native
 * entry point. Every call checks SWIGPendingException afterwards and throws if the native side
 * reported a failure. Dispose, or the finalizer if Dispose is skipped, deletes the native object
 * only when this wrapper owns it.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class GridFilter : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper must delete the native grid; it is cleared before the delete so the
  /// delete runs at most once.
  /// </summary>
  private bool swigCMemOwnBase;

  internal GridFilter(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(GridFilter obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~GridFilter() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_GridFilter(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// cellLength is not checked here; zero or negative values go straight to the native constructor.
  /// </summary>
  public GridFilter(double cellLength) : this(kdistPINVOKE.new_GridFilter(cellLength), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same as the constructor except that a zero pointer from the native side yields null instead of
  /// a wrapper.
  /// </summary>
  public static GridFilter createRef(double cellLength) {
    IntPtr cPtr = kdistPINVOKE.GridFilter_createRef(cellLength);
    GridFilter ret = (cPtr == IntPtr.Zero) ? null : new GridFilter(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isCellOccupied(double x, double y, double z) {
    bool ret = kdistPINVOKE.GridFilter_isCellOccupied__SWIG_0(swigCPtr, x, y, z);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isCellOccupied(LANDALIA.klib.kcore.Vector3 point) {
    bool ret = kdistPINVOKE.GridFilter_isCellOccupied__SWIG_1(swigCPtr, LANDALIA.klib.kcore.Vector3.getCPtr(point));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void addPoint(double x, double y, double z) {
    kdistPINVOKE.GridFilter_addPoint__SWIG_0(swigCPtr, x, y, z);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public void addPoint(LANDALIA.klib.kcore.Vector3 point) {
    kdistPINVOKE.GridFilter_addPoint__SWIG_1(swigCPtr, LANDALIA.klib.kcore.Vector3.getCPtr(point));
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The count comes back as a uint, so it can never be negative on the managed side.
  /// </summary>
  public uint getNumCells() {
    uint ret = kdistPINVOKE.GridFilter_getNumCells(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void clear() {
    kdistPINVOKE.GridFilter_clear(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
