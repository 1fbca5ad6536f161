/*
 * Wraps a native subscriber object behind a handle; handleRelativeTranslationSignal forwards to
 * the native callback, and Dispose releases the native object when this wrapper owns it.
 */
namespace LANDALIA.klib.kgrid {
using System;
using System.Runtime.InteropServices;

/**
 * \brief Callback in case a relative travel signal is sent.
 */
public class IRelativeTranslationSignalSubscriber : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object on disposal.
  /// </summary>
  private bool swigCMemOwnBase;

  internal IRelativeTranslationSignalSubscriber(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IRelativeTranslationSignalSubscriber obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock (this) {
      // A zeroed handle makes later Dispose calls, including the finalizer's, do nothing.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          // Cleared before deletion so this wrapper deletes the native object at most once.
          swigCMemOwnBase = false;
          kgridPINVOKE.delete_IRelativeTranslationSignalSubscriber(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  ~IRelativeTranslationSignalSubscriber() {
    Dispose(false);
  }

  /**
   * \brief Callback which is called in case of an emitted signal.
   */
  public virtual void handleRelativeTranslationSignal() {
    kgridPINVOKE.IRelativeTranslationSignalSubscriber_handleRelativeTranslationSignal(swigCPtr);
    // Rethrows any exception the native call left pending.
    if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
  }
}
}
