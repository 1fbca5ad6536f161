/*
 * Specialises BinaryConstraint for collision checks between robots using a BaseDistanceCalculator,
 * optionally capped by a thread count. The constructors accept only a KinematicsStructureRefVector
 * or a source constraint, while the createRef factories also accept a single KinematicsStructure.
 * Like the other derived wrappers, it keeps its own native handle and gives the base an upcast
 * pointer that the base always owns. Its Dispose releases both handles under one lock.
 */
namespace LANDALIA.klib.kplan {

using System;
using System.Runtime.InteropServices;

public class CollisionConstraint : BinaryConstraint {
  /// <summary>
  /// This handle is used for calls declared here and is kept apart from the base's upcast handle.
  /// </summary>
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base receives ownership of the upcast pointer unconditionally; cMemoryOwn governs only the
  /// derived handle.
  /// </summary>
  internal CollisionConstraint(IntPtr cPtr, bool cMemoryOwn) : base(kplanPINVOKE.CollisionConstraint_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CollisionConstraint obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The derived pointer is deleted before base.Dispose runs. A repeat call sees zero handles at
  /// both levels and deletes nothing.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kplanPINVOKE.delete_CollisionConstraint(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// maxThreadsNum is forwarded as given; it is unsigned, so it cannot be negative.
  /// </summary>
  public CollisionConstraint(LANDALIA.klib.kkin.KinematicsStructureRefVector robots, LANDALIA.klib.kdist.BaseDistanceCalculator distChecker, uint maxThreadsNum) : this(kplanPINVOKE.new_CollisionConstraint__SWIG_0(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distChecker), maxThreadsNum), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same as the previous constructor but with no thread cap passed to the native side.
  /// </summary>
  public CollisionConstraint(LANDALIA.klib.kkin.KinematicsStructureRefVector robots, LANDALIA.klib.kdist.BaseDistanceCalculator distChecker) : this(kplanPINVOKE.new_CollisionConstraint__SWIG_1(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distChecker)), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds a new owned native object from src. A null src reaches the native side as a zero
  /// pointer.
  /// </summary>
  public CollisionConstraint(CollisionConstraint src) : this(kplanPINVOKE.new_CollisionConstraint__SWIG_2(CollisionConstraint.getCPtr(src)), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This factory and the next take one robot rather than a vector; the constructors offer no such
  /// form.
  /// </summary>
  public static CollisionConstraint createRef(LANDALIA.klib.kkin.KinematicsStructure robot, LANDALIA.klib.kdist.BaseDistanceCalculator distChecker, uint maxThreadsNum) {
    IntPtr cPtr = kplanPINVOKE.CollisionConstraint_createRef__SWIG_0(LANDALIA.klib.kkin.KinematicsStructure.getCPtr(robot), LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distChecker), maxThreadsNum);
    CollisionConstraint ret = (cPtr == IntPtr.Zero) ? null : new CollisionConstraint(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static CollisionConstraint createRef(LANDALIA.klib.kkin.KinematicsStructure robot, LANDALIA.klib.kdist.BaseDistanceCalculator distChecker) {
    IntPtr cPtr = kplanPINVOKE.CollisionConstraint_createRef__SWIG_1(LANDALIA.klib.kkin.KinematicsStructure.getCPtr(robot), LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distChecker));
    CollisionConstraint ret = (cPtr == IntPtr.Zero) ? null : new CollisionConstraint(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each createRef returns null for a zero native pointer. The pending-exception check runs after
  /// the wrapper is built.
  /// </summary>
  public static CollisionConstraint createRef(LANDALIA.klib.kkin.KinematicsStructureRefVector robots, LANDALIA.klib.kdist.BaseDistanceCalculator distChecker, uint maxThreadsNum) {
    IntPtr cPtr = kplanPINVOKE.CollisionConstraint_createRef__SWIG_2(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distChecker), maxThreadsNum);
    CollisionConstraint ret = (cPtr == IntPtr.Zero) ? null : new CollisionConstraint(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static CollisionConstraint createRef(LANDALIA.klib.kkin.KinematicsStructureRefVector robots, LANDALIA.klib.kdist.BaseDistanceCalculator distChecker) {
    IntPtr cPtr = kplanPINVOKE.CollisionConstraint_createRef__SWIG_3(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distChecker));
    CollisionConstraint ret = (cPtr == IntPtr.Zero) ? null : new CollisionConstraint(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This factory mirrors the copy constructor but may return null.
  /// </summary>
  public static CollisionConstraint createRef(CollisionConstraint src) {
    IntPtr cPtr = kplanPINVOKE.CollisionConstraint_createRef__SWIG_4(CollisionConstraint.getCPtr(src));
    CollisionConstraint ret = (cPtr == IntPtr.Zero) ? null : new CollisionConstraint(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
