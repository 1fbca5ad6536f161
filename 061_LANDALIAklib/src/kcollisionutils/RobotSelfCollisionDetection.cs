/*
 * Wraps a native robot self-collision checker in an IDisposable object. The constructors and the
 * createRef factories ask kcollisionutilsPINVOKE to build the native object from a
 * KinematicsStructure and, optionally, a tool GeometricNode. The wrapper records whether it owns
 * that object. determineSelfCollisionState forwards through the stored handle, and each native
 * call is followed by a check that rethrows any exception the native layer left pending.
 */
namespace LANDALIA.klib.kcollisionutils {

using System;
using System.Runtime.InteropServices;

public class RobotSelfCollisionDetection : IDisposable {
  /// <summary>
  /// Holding the pointer in a HandleRef keeps this wrapper alive until a native call that received
  /// it returns.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper must delete the native object; it is cleared before the delete, so the
  /// delete runs at most once.
  /// </summary>
  private bool swigCMemOwnBase;

  internal RobotSelfCollisionDetection(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so the native side receives a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(RobotSelfCollisionDetection obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~RobotSelfCollisionDetection() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock serialises concurrent disposal. Once the handle is zero, later calls do nothing. A
  /// non-owning wrapper only drops its pointer and does not delete the object.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kcollisionutilsPINVOKE.delete_RobotSelfCollisionDetection(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Both constructors pass true, so the wrapper owns the new object. A pending native error is
  /// thrown after the wrapper already holds the pointer.
  /// </summary>
  public RobotSelfCollisionDetection(LANDALIA.klib.kkin.KinematicsStructure kinematic, LANDALIA.klib.kgeo.GeometricNode tool) : this(kcollisionutilsPINVOKE.new_RobotSelfCollisionDetection__SWIG_0(LANDALIA.klib.kkin.KinematicsStructure.getCPtr(kinematic), LANDALIA.klib.kgeo.GeometricNode.getCPtr(tool)), true) {
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This overload takes no tool node.
  /// </summary>
  public RobotSelfCollisionDetection(LANDALIA.klib.kkin.KinematicsStructure kinematic) : this(kcollisionutilsPINVOKE.new_RobotSelfCollisionDetection__SWIG_1(LANDALIA.klib.kkin.KinematicsStructure.getCPtr(kinematic)), true) {
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
  }

  public static RobotSelfCollisionDetection createRef(LANDALIA.klib.kkin.KinematicsStructure kinematic, LANDALIA.klib.kgeo.GeometricNode tool) {
    IntPtr cPtr = kcollisionutilsPINVOKE.RobotSelfCollisionDetection_createRef__SWIG_0(LANDALIA.klib.kkin.KinematicsStructure.getCPtr(kinematic), LANDALIA.klib.kgeo.GeometricNode.getCPtr(tool));
    // A zero pointer from the native factory yields null instead of a wrapper.
    RobotSelfCollisionDetection ret = (cPtr == IntPtr.Zero) ? null : new RobotSelfCollisionDetection(cPtr, true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static RobotSelfCollisionDetection createRef(LANDALIA.klib.kkin.KinematicsStructure kinematic) {
    IntPtr cPtr = kcollisionutilsPINVOKE.RobotSelfCollisionDetection_createRef__SWIG_1(LANDALIA.klib.kkin.KinematicsStructure.getCPtr(kinematic));
    RobotSelfCollisionDetection ret = (cPtr == IntPtr.Zero) ? null : new RobotSelfCollisionDetection(cPtr, true);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool determineSelfCollisionState() {
    bool ret = kcollisionutilsPINVOKE.RobotSelfCollisionDetection_determineSelfCollisionState(swigCPtr);
    if (kcollisionutilsPINVOKE.SWIGPendingException.Pending) throw kcollisionutilsPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
