/*
 * Wraps a native subscriber to transformation signals. handleTransformationSignal forwards a
 * geometric node's pointer to the native handler, then rethrows any exception the native side left
 * pending.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class ITransformationSignalSubscriber : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native object; with false, this wrapper never
  /// frees it.
  /// </summary>
  internal ITransformationSignalSubscriber(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ITransformationSignalSubscriber obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ITransformationSignalSubscriber() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_ITransformationSignalSubscriber(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual void handleTransformationSignal(GeometricNode gNode) {
    // A null gNode is passed as a zero handle, since getCPtr maps null to IntPtr.Zero.
    kgeoPINVOKE.ITransformationSignalSubscriber_handleTransformationSignal(swigCPtr, GeometricNode.getCPtr(gNode));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
