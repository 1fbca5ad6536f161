namespace LANDALIA.klib.kgrid {
using System;
using System.Runtime.InteropServices;

/**
 * \brief Callback in case a voxel state signal is sent. 
 */
public class IVoxelStateSignalSubscriber : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  /// <summary>
  /// Holds the native subscriber; it is deleted on Dispose only when this wrapper owns it.
  /// </summary>
  internal IVoxelStateSignalSubscriber(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IVoxelStateSignalSubscriber obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Only the first call to Dispose deletes the native subscriber; later calls find the zero handle
  /// and return.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock (this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgridPINVOKE.delete_IVoxelStateSignalSubscriber(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  ~IVoxelStateSignalSubscriber() {
    Dispose(false);
  }

  /**
   * \brief Callback which is called in case of an emitted signal.
   *
   * \param i Index of the VoxelState triggering the callback.
   */
  public virtual void handleVoxelStateSignal(int i) {
    // i is passed through unchanged as the index of the voxel state that raised the signal.
    kgridPINVOKE.IVoxelStateSignalSubscriber_handleVoxelStateSignal(swigCPtr, i);
    if (kgridPINVOKE.SWIGPendingException.Pending) throw kgridPINVOKE.SWIGPendingException.Retrieve();
  }
}
}
