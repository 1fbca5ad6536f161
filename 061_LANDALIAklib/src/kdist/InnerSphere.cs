/*
 * Wraps a native record that holds a voxel index and a distance, plus a separate newest distance,
 * a removal flag and an updated flag. Each getter and setter is one native call followed by a
 * check that throws any exception queued by the native side. The removal flag has only a setter
 * with no argument, setRemove, and a reader, toRemove; nothing here clears it. The updated flag
 * can be set to either value.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class InnerSphere : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Cleared before the delete, so the native record is deleted at most once.
  /// </summary>
  private bool swigCMemOwnBase;

  internal InnerSphere(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(InnerSphere obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~InnerSphere() {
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
          kdistPINVOKE.delete_InnerSphere(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Both values go straight to the native constructor without checks; a zero pointer result is
  /// wrapped as is.
  /// </summary>
  public InnerSphere(uint voxelIndex, double distance) : this(kdistPINVOKE.new_InnerSphere(voxelIndex, distance), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same arguments as the constructor, but a zero pointer from the native side gives null.
  /// </summary>
  public static InnerSphere createRef(uint voxelIndex, double distance) {
    IntPtr cPtr = kdistPINVOKE.InnerSphere_createRef(voxelIndex, distance);
    InnerSphere ret = (cPtr == IntPtr.Zero) ? null : new InnerSphere(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint getVoxelIndex() {
    uint ret = kdistPINVOKE.InnerSphere_getVoxelIndex(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Reads the distance kept by the native object, through a different entry point from
  /// getNewestDistance.
  /// </summary>
  public double getDistance() {
    double ret = kdistPINVOKE.InnerSphere_getDistance(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Reads the value written by setNewestDistance, through its own entry point.
  /// </summary>
  public double getNewestDistance() {
    double ret = kdistPINVOKE.InnerSphere_getNewestDistance(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes no argument, so the flag can be set here but not cleared.
  /// </summary>
  public void setRemove() {
    kdistPINVOKE.InnerSphere_setRemove(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool toRemove() {
    bool ret = kdistPINVOKE.InnerSphere_toRemove(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isUpdated() {
    bool ret = kdistPINVOKE.InnerSphere_isUpdated(swigCPtr);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike the removal flag, this one can be set to true or false.
  /// </summary>
  public void setUpdated(bool updated) {
    kdistPINVOKE.InnerSphere_setUpdated(swigCPtr, updated);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setNewestDistance(double distance) {
    kdistPINVOKE.InnerSphere_setNewestDistance(swigCPtr, distance);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
