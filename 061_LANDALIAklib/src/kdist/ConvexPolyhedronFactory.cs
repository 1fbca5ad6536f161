/*
 * Builds ConvexPolyhedron proximity structures through a native factory, either from a single
 * GeometricNode or from a RigidBodyVector with an absolute transform and a name. Both overloads
 * hand back an owning ConvexPolyhedron, or null when the native call returns zero. This class is a
 * root wrapper with its own finalizer and Dispose pair. The ConvexVsConvexDistCalculator
 * constructor and createRef accept two of these factories.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

public class ConvexPolyhedronFactory : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ConvexPolyhedronFactory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ConvexPolyhedronFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Reached only when Dispose() was skipped, since Dispose() calls GC.SuppressFinalize after
  /// releasing.
  /// </summary>
  ~ConvexPolyhedronFactory() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// lock(this) serializes explicit disposal with the finalizer's call; ownership is dropped before
  /// the native delete, so at most one delete is issued per pointer.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kdistPINVOKE.delete_ConvexPolyhedronFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The pending-exception check runs after the wrapper has taken ownership of the new native
  /// pointer.
  /// </summary>
  public
    ConvexPolyhedronFactory() : this(kdistPINVOKE.new_ConvexPolyhedronFactory(), true) {
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
  }

  public static ConvexPolyhedronFactory createRef() {
    IntPtr cPtr = kdistPINVOKE.ConvexPolyhedronFactory_createRef();
    ConvexPolyhedronFactory ret = (cPtr == IntPtr.Zero) ? null : new ConvexPolyhedronFactory(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null gNode is passed as a zero pointer through GeometricNode.getCPtr.
  /// </summary>
  public ConvexPolyhedron createProximityStructure(LANDALIA.klib.kgeo.GeometricNode gNode) {
    IntPtr cPtr = kdistPINVOKE.ConvexPolyhedronFactory_createProximityStructure__SWIG_0(swigCPtr, LANDALIA.klib.kgeo.GeometricNode.getCPtr(gNode));
    ConvexPolyhedron ret = (cPtr == IntPtr.Zero) ? null : new ConvexPolyhedron(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The rigid bodies and transform go as handles, and name is passed as a managed string; a zero
  /// native result becomes null.
  /// </summary>
  public ConvexPolyhedron createProximityStructure(LANDALIA.klib.kgeo.RigidBodyVector rigidBodies, LANDALIA.klib.kcore.HMatrix absTransform, string name) {
    IntPtr cPtr = kdistPINVOKE.ConvexPolyhedronFactory_createProximityStructure__SWIG_1(swigCPtr, LANDALIA.klib.kgeo.RigidBodyVector.getCPtr(rigidBodies), LANDALIA.klib.kcore.HMatrix.getCPtr(absTransform), name);
    ConvexPolyhedron ret = (cPtr == IntPtr.Zero) ? null : new ConvexPolyhedron(cPtr, true);
    if (kdistPINVOKE.SWIGPendingException.Pending) throw kdistPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
