/*
 * Wraps a native safety constraint that keeps four kinds of entries: spheres tied to geometric
 * joint nodes, workspaces, protected spaces and cells. Each kind has add and indexed update,
 * remove and node-lookup calls, a remove-all call and a call returning all its nodes as a vector;
 * sphere positions can also be refreshed in one call. Every public member forwards to kplanPINVOKE
 * with the native handle, then rethrows any exception the native side left pending. The object
 * holds two handles, its own pointer here and an upcast one in BinaryConstraint, and Dispose
 * releases this one before the base's.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class SafetyConstraint : BinaryConstraint {
  /// <summary>
  /// Pointer to the native SafetyConstraint itself; the base class keeps a separate upcast pointer
  /// made from this one.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Whether this wrapper must delete the pointer above; kept apart from the base's own flag, which
  /// the constructor always sets to true.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base receives SafetyConstraint_SWIGSmartPtrUpcast(cPtr) with ownership true whatever
  /// cMemoryOwn is, so the base always releases its upcast handle, while deleting this derived
  /// handle follows cMemoryOwn alone.
  /// </summary>
  internal SafetyConstraint(IntPtr cPtr, bool cMemoryOwn) : base(kplanPINVOKE.SafetyConstraint_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Turns a null wrapper into a zero handle, so a missing object reaches native code as a null
  /// pointer instead of throwing here.
  /// </summary>
  internal static HandleRef getCPtr(SafetyConstraint obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Locked so two callers cannot both see a nonzero handle and delete twice. The flag is cleared
  /// before delete_SafetyConstraint and the handle zeroed after, so a second call finds a zero
  /// handle and goes straight to base.Dispose. The derived pointer is released first, then the base
  /// disposes its upcast pointer; on a wrapper that does not own memory only the handle is cleared.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          kplanPINVOKE.delete_SafetyConstraint(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Creates a native constraint for the given robots and owns it; a native error is thrown only
  /// after the wrapper has been built around the returned pointer.
  /// </summary>
  public SafetyConstraint(LANDALIA.klib.kkin.KinematicsStructureRefVector robots) : this(kplanPINVOKE.new_SafetyConstraint__SWIG_0(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots)), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds a new owned native object from src; a null src is passed on as a zero handle rather
  /// than rejected here.
  /// </summary>
  public SafetyConstraint(SafetyConstraint src) : this(kplanPINVOKE.new_SafetyConstraint__SWIG_1(SafetyConstraint.getCPtr(src)), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The three createRef overloads differ only in the source they pass; a zero pointer from native
  /// code gives null instead of a wrapper, and a pending exception is thrown only after that step.
  /// </summary>
  public static SafetyConstraint createRef(LANDALIA.klib.kkin.KinematicsStructureRefVector robots) {
    IntPtr cPtr = kplanPINVOKE.SafetyConstraint_createRef__SWIG_0(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots));
    SafetyConstraint ret = (cPtr == IntPtr.Zero) ? null : new SafetyConstraint(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Single-robot overload, taking one KinematicsStructure instead of a vector of them.
  /// </summary>
  public static SafetyConstraint createRef(LANDALIA.klib.kkin.KinematicsStructure robot) {
    IntPtr cPtr = kplanPINVOKE.SafetyConstraint_createRef__SWIG_1(LANDALIA.klib.kkin.KinematicsStructure.getCPtr(robot));
    SafetyConstraint ret = (cPtr == IntPtr.Zero) ? null : new SafetyConstraint(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static SafetyConstraint createRef(SafetyConstraint src) {
    IntPtr cPtr = kplanPINVOKE.SafetyConstraint_createRef__SWIG_2(SafetyConstraint.getCPtr(src));
    SafetyConstraint ret = (cPtr == IntPtr.Zero) ? null : new SafetyConstraint(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Three ways to add a sphere on a joint node: with only a radius, with a center as an absolute
  /// Vector3, or with one relative to the node; all values pass through untouched, so a zero or
  /// negative radius is not rejected here.
  /// </summary>
  public void addSphere(LANDALIA.klib.kgeo.GeometricNode jointNode, double radius) {
    kplanPINVOKE.SafetyConstraint_addSphere(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(jointNode), radius);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void addSphereAbsolute(LANDALIA.klib.kgeo.GeometricNode jointNode, LANDALIA.klib.kcore.Vector3 absoluteCenter, double radius) {
    kplanPINVOKE.SafetyConstraint_addSphereAbsolute(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(jointNode), LANDALIA.klib.kcore.Vector3.getCPtr(absoluteCenter), radius);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void addSphereRelative(LANDALIA.klib.kgeo.GeometricNode jointNode, LANDALIA.klib.kcore.Vector3 relativeCenter, double radius) {
    kplanPINVOKE.SafetyConstraint_addSphereRelative(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(jointNode), LANDALIA.klib.kcore.Vector3.getCPtr(relativeCenter), radius);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The pose is six separate doubles, three translations and three rotations named in radians,
  /// with edge lengths as a Vector3; none of them is validated on this side.
  /// </summary>
  public void addWorkspace(double tx, double ty, double tz, double rxRad, double ryRad, double rzRad, LANDALIA.klib.kcore.Vector3 edgeLength) {
    kplanPINVOKE.SafetyConstraint_addWorkspace(swigCPtr, tx, ty, tz, rxRad, ryRad, rzRad, LANDALIA.klib.kcore.Vector3.getCPtr(edgeLength));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same argument layout as addWorkspace, stored through the protected-space native call instead.
  /// </summary>
  public void addProtectedSpace(double tx, double ty, double tz, double rxRad, double ryRad, double rzRad, LANDALIA.klib.kcore.Vector3 edgeLength) {
    kplanPINVOKE.SafetyConstraint_addProtectedSpace(swigCPtr, tx, ty, tz, rxRad, ryRad, rzRad, LANDALIA.klib.kcore.Vector3.getCPtr(edgeLength));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The corner list is an opaque native vector with no managed accessors, so its corners must be
  /// filled on the native side; zMin and zMax are forwarded unchecked, so zMin greater than zMax is
  /// not caught here.
  /// </summary>
  public void addCell(SWIGTYPE_p_std__vectorT_Eigen__MatrixT_double_2_1_Eigen__DontAlign_t_t corners, double zMin, double zMax) {
    kplanPINVOKE.SafetyConstraint_addCell(swigCPtr, SWIGTYPE_p_std__vectorT_Eigen__MatrixT_double_2_1_Eigen__DontAlign_t_t.getCPtr(corners), zMin, zMax);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Update calls take the index of an existing entry first, then the same arguments as the
  /// matching add call. The index is uint, so a negative cannot be passed; (uint)-1 in an unchecked
  /// context reaches native code as 4294967295. No bounds check happens here.
  /// </summary>
  public void updateSphere(uint index, LANDALIA.klib.kgeo.GeometricNode jointNode, double radius) {
    kplanPINVOKE.SafetyConstraint_updateSphere(swigCPtr, index, LANDALIA.klib.kgeo.GeometricNode.getCPtr(jointNode), radius);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void updateSphereAbsolute(uint index, LANDALIA.klib.kgeo.GeometricNode jointNode, LANDALIA.klib.kcore.Vector3 absoluteCenter, double radius) {
    kplanPINVOKE.SafetyConstraint_updateSphereAbsolute(swigCPtr, index, LANDALIA.klib.kgeo.GeometricNode.getCPtr(jointNode), LANDALIA.klib.kcore.Vector3.getCPtr(absoluteCenter), radius);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void updateSphereRelative(uint index, LANDALIA.klib.kgeo.GeometricNode jointNode, LANDALIA.klib.kcore.Vector3 relativeCenter, double radius) {
    kplanPINVOKE.SafetyConstraint_updateSphereRelative(swigCPtr, index, LANDALIA.klib.kgeo.GeometricNode.getCPtr(jointNode), LANDALIA.klib.kcore.Vector3.getCPtr(relativeCenter), radius);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void updateWorkspace(uint index, double tx, double ty, double tz, double rxRad, double ryRad, double rzRad, LANDALIA.klib.kcore.Vector3 edgeLength) {
    kplanPINVOKE.SafetyConstraint_updateWorkspace(swigCPtr, index, tx, ty, tz, rxRad, ryRad, rzRad, LANDALIA.klib.kcore.Vector3.getCPtr(edgeLength));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void updateProtectedSpace(uint index, double tx, double ty, double tz, double rxRad, double ryRad, double rzRad, LANDALIA.klib.kcore.Vector3 edgeLength) {
    kplanPINVOKE.SafetyConstraint_updateProtectedSpace(swigCPtr, index, tx, ty, tz, rxRad, ryRad, rzRad, LANDALIA.klib.kcore.Vector3.getCPtr(edgeLength));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void updateCell(uint index, SWIGTYPE_p_std__vectorT_Eigen__MatrixT_double_2_1_Eigen__DontAlign_t_t corners, double zMin, double zMax) {
    kplanPINVOKE.SafetyConstraint_updateCell(swigCPtr, index, SWIGTYPE_p_std__vectorT_Eigen__MatrixT_double_2_1_Eigen__DontAlign_t_t.getCPtr(corners), zMin, zMax);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Removes one entry by index; the index is forwarded unchecked, and any failure the native side
  /// reports comes back as the rethrown pending exception.
  /// </summary>
  public void removeSphere(uint index) {
    kplanPINVOKE.SafetyConstraint_removeSphere(swigCPtr, index);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeWorkspace(uint index) {
    kplanPINVOKE.SafetyConstraint_removeWorkspace(swigCPtr, index);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeProtectedSpace(uint index) {
    kplanPINVOKE.SafetyConstraint_removeProtectedSpace(swigCPtr, index);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeCell(uint index) {
    kplanPINVOKE.SafetyConstraint_removeCell(swigCPtr, index);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Refreshes all spheres in one native call rather than per index, so it needs no argument.
  /// </summary>
  public void updateSpheresLocations() {
    kplanPINVOKE.SafetyConstraint_updateSpheresLocations(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Clears all spheres at once, unlike removeSphere, which needs an index.
  /// </summary>
  public void removeSpheres() {
    kplanPINVOKE.SafetyConstraint_removeSpheres(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeWorkspaces() {
    kplanPINVOKE.SafetyConstraint_removeWorkspaces(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeProtectedSpaces() {
    kplanPINVOKE.SafetyConstraint_removeProtectedSpaces(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeCells() {
    kplanPINVOKE.SafetyConstraint_removeCells(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call builds a fresh GeometricNode wrapper with ownership true around the returned
  /// pointer, so two calls give two distinct managed objects; a zero pointer yields null.
  /// </summary>
  public LANDALIA.klib.kgeo.GeometricNode getSafetyRootNode() {
    IntPtr cPtr = kplanPINVOKE.SafetyConstraint_getSafetyRootNode(swigCPtr);
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same pattern per index: the index goes unchecked to native code, and a zero pointer back
  /// becomes null.
  /// </summary>
  public LANDALIA.klib.kgeo.GeometricNode getSphereNode(uint index) {
    IntPtr cPtr = kplanPINVOKE.SafetyConstraint_getSphereNode(swigCPtr, index);
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The returned vector is always wrapped and owned by a new GeometricNodeVector, so this result
  /// itself is never null.
  /// </summary>
  public LANDALIA.klib.kgeo.GeometricNodeVector getSphereNodes() {
    LANDALIA.klib.kgeo.GeometricNodeVector ret = new LANDALIA.klib.kgeo.GeometricNodeVector(kplanPINVOKE.SafetyConstraint_getSphereNodes(swigCPtr), true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kgeo.GeometricNode getWorkspaceNode(uint index) {
    IntPtr cPtr = kplanPINVOKE.SafetyConstraint_getWorkspaceNode(swigCPtr, index);
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kgeo.GeometricNodeVector getWorkspaceNodes() {
    LANDALIA.klib.kgeo.GeometricNodeVector ret = new LANDALIA.klib.kgeo.GeometricNodeVector(kplanPINVOKE.SafetyConstraint_getWorkspaceNodes(swigCPtr), true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kgeo.GeometricNode getProtectedSpaceNode(uint index) {
    IntPtr cPtr = kplanPINVOKE.SafetyConstraint_getProtectedSpaceNode(swigCPtr, index);
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kgeo.GeometricNodeVector getProtectedSpaceNodes() {
    LANDALIA.klib.kgeo.GeometricNodeVector ret = new LANDALIA.klib.kgeo.GeometricNodeVector(kplanPINVOKE.SafetyConstraint_getProtectedSpaceNodes(swigCPtr), true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kgeo.GeometricNode getCellNode(uint index) {
    IntPtr cPtr = kplanPINVOKE.SafetyConstraint_getCellNode(swigCPtr, index);
    LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LANDALIA.klib.kgeo.GeometricNodeVector getCellNodes() {
    LANDALIA.klib.kgeo.GeometricNodeVector ret = new LANDALIA.klib.kgeo.GeometricNodeVector(kplanPINVOKE.SafetyConstraint_getCellNodes(swigCPtr), true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
