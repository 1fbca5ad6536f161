/*
 * Supplies the native handle and ownership flag used by every RigidBody member, and deletes the
 * native body on disposal when owned.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public partial class RigidBody : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal RigidBody(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    // The factories and accessors of this class pass true, so the bodies they return are deleted
    // when disposed.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(RigidBody obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~RigidBody() {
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
          kgeoPINVOKE.delete_RigidBody(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

}

}
