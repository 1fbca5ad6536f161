/*
 * Wraps a native segment object built from a GeometricNodeVector, optionally with a Joint, and
 * exposes its joint, base node, node list and inertia as new managed wrappers. Each instance keeps
 * a HandleRef plus an owns-memory flag, tears down through a locked Dispose that runs at most
 * once, and falls back to the finalizer. After every native call, any pending native exception is
 * rethrown before the result is returned.
 */
namespace LANDALIA.klib.kkin {
  using System;
  using System.Runtime.InteropServices;
  
  public class Segment : IDisposable {
    private HandleRef swigCPtr;
    /// <summary>
    /// Set from the constructor argument; when true, Dispose calls delete_Segment. It is cleared
    /// first so deletion happens only once.
    /// </summary>
    private bool swigCMemOwnBase;
    
    /// <summary>
    /// Used by the getters and createRef to adopt a pointer; a cMemoryOwn of true makes this
    /// wrapper responsible for freeing it.
    /// </summary>
    internal Segment(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwnBase = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }
    
    /// <summary>
    /// Lets other wrappers such as SegmentRefVector pass a Segment to native code; null becomes a
    /// zero handle.
    /// </summary>
    internal static HandleRef getCPtr(Segment obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
    
    ~Segment() {
      Dispose(false);
    }
    
    public void Dispose() {
      Dispose(true);
      global::System.GC.SuppressFinalize(this);
    }
    
    /// <summary>
    /// The lock plus the zero-handle check make repeated Dispose calls and the finalizer harmless.
    /// Only an owning wrapper calls delete_Segment, and any wrapper ends with a zero handle.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwnBase) {
            swigCMemOwnBase = false;
            kkinPINVOKE.delete_Segment(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }
    
    public Segment() : this(kkinPINVOKE.new_Segment__SWIG_0(), true) {
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    /// <summary>
    /// The node vector is passed by handle; this wrapper owns the returned segment without checking
    /// for a zero pointer.
    /// </summary>
    public Segment(LANDALIA.klib.kgeo.GeometricNodeVector geometricNodes) : this(kkinPINVOKE.new_Segment__SWIG_1(LANDALIA.klib.kgeo.GeometricNodeVector.getCPtr(geometricNodes)), true) {
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    public Segment(Joint joint, LANDALIA.klib.kgeo.GeometricNodeVector geometricNodes) : this(kkinPINVOKE.new_Segment__SWIG_2(Joint.getCPtr(joint), LANDALIA.klib.kgeo.GeometricNodeVector.getCPtr(geometricNodes)), true) {
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    /// <summary>
    /// The createRef overloads return null when native code returns a zero pointer, whereas the
    /// constructors wrap whatever they get.
    /// </summary>
    public static Segment createRef(LANDALIA.klib.kgeo.GeometricNodeVector geometricNodes) {
      IntPtr cPtr = kkinPINVOKE.Segment_createRef__SWIG_0(LANDALIA.klib.kgeo.GeometricNodeVector.getCPtr(geometricNodes));
      Segment ret = (cPtr == IntPtr.Zero) ? null : new Segment(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    public static Segment createRef(Joint joint, LANDALIA.klib.kgeo.GeometricNodeVector geometricNodes) {
      IntPtr cPtr = kkinPINVOKE.Segment_createRef__SWIG_1(Joint.getCPtr(joint), LANDALIA.klib.kgeo.GeometricNodeVector.getCPtr(geometricNodes));
      Segment ret = (cPtr == IntPtr.Zero) ? null : new Segment(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    /// <summary>
    /// Each getter wraps its result with ownership set, so disposing the returned Joint,
    /// GeometricNode or Inertia frees that native object, independently of this Segment.
    /// </summary>
    public Joint getJoint() {
      IntPtr cPtr = kkinPINVOKE.Segment_getJoint(swigCPtr);
      Joint ret = (cPtr == IntPtr.Zero) ? null : new Joint(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    public LANDALIA.klib.kgeo.GeometricNode getBase() {
      IntPtr cPtr = kkinPINVOKE.Segment_getBase(swigCPtr);
      LANDALIA.klib.kgeo.GeometricNode ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.GeometricNode(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    public LANDALIA.klib.kgeo.GeometricNodeVector getGeometricNodes() {
      // Unlike the other getters there is no zero-pointer check here, so the vector wrapper is
      // always created, and it owns the returned native vector.
      LANDALIA.klib.kgeo.GeometricNodeVector ret = new LANDALIA.klib.kgeo.GeometricNodeVector(kkinPINVOKE.Segment_getGeometricNodes(swigCPtr), true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    public LANDALIA.klib.kgeo.Inertia getInertia() {
      IntPtr cPtr = kkinPINVOKE.Segment_getInertia(swigCPtr);
      LANDALIA.klib.kgeo.Inertia ret = (cPtr == IntPtr.Zero) ? null : new LANDALIA.klib.kgeo.Inertia(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
  }

}
