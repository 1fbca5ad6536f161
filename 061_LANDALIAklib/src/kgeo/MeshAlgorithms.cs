/*
 * Static checks and a conversion on RigidBody meshes: whether a mesh is convex, whether it is
 * watertight, and a call that returns a RigidBody from makeCounterClockMesh. Each method passes
 * the geometry's handle to kgeoPINVOKE and rethrows any exception left pending. The instance side,
 * with its constructor, finalizer and swigRelease, only manages the lifetime of a native
 * MeshAlgorithms object and holds no state that the static methods use.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class MeshAlgorithms : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal MeshAlgorithms(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(MeshAlgorithms obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(MeshAlgorithms obj) {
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

  ~MeshAlgorithms() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kgeoPINVOKE.delete_MeshAlgorithms(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public static bool isMeshConvex(RigidBody geometry) {
    // A null geometry is passed as a zero handle; no check is made before the native call.
    bool ret = kgeoPINVOKE.MeshAlgorithms_isMeshConvex(RigidBody.getCPtr(geometry));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool isMeshWatertight(RigidBody geometry) {
    bool ret = kgeoPINVOKE.MeshAlgorithms_isMeshWatertight(RigidBody.getCPtr(geometry));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static RigidBody makeCounterClockMesh(RigidBody geometry) {
    // The result is wrapped as a new owning RigidBody, or null when the native call returns a zero
    // pointer; the input wrapper is left as it is.
    IntPtr cPtr = kgeoPINVOKE.MeshAlgorithms_makeCounterClockMesh(RigidBody.getCPtr(geometry));
    RigidBody ret = (cPtr == IntPtr.Zero) ? null : new RigidBody(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public MeshAlgorithms() : this(kgeoPINVOKE.new_MeshAlgorithms(), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

}
}
