/*
 * Wraps a native TCP configuration that pairs a frame, given as an HMatrix, with a
 * RedundancyParameterRefVector. Instances come from the constructors or the static createRef
 * overloads, and can be duplicated with the copy constructor or createCopy. The frame and the
 * parameters are read and written through getter and setter pairs that forward to kkinPINVOKE.
 * Each native call is followed by a check that rethrows any pending native exception, and a locked
 * Dispose, or the finalizer, frees the native object once if this wrapper owns it.
 */
namespace LANDALIA.klib.kkin {
  using System;
  using System.Runtime.InteropServices;
  
  public class TCPConfiguration : IDisposable {
    /// <summary>
    /// Zero after Dispose. HandleRef keeps this wrapper reachable for the length of each native
    /// call.
    /// </summary>
    private HandleRef swigCPtr;
    /// <summary>
    /// When true, Dispose calls delete_TCPConfiguration. The flag is cleared first so a later
    /// Dispose or the finalizer cannot delete again.
    /// </summary>
    private bool swigCMemOwnBase;
    
    internal TCPConfiguration(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwnBase = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }
    
    /// <summary>
    /// Lets other wrappers pass a configuration to native code; null becomes a zero handle.
    /// </summary>
    internal static HandleRef getCPtr(TCPConfiguration obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
    
    ~TCPConfiguration() {
      Dispose(false);
    }
    
    public void Dispose() {
      Dispose(true);
      global::System.GC.SuppressFinalize(this);
    }
    
    /// <summary>
    /// The lock and the zero-handle check make this run its release at most once; a non-owning
    /// wrapper only drops its handle.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwnBase) {
            swigCMemOwnBase = false;
            kkinPINVOKE.delete_TCPConfiguration(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }
    
    /// <summary>
    /// The constructor overloads differ only in which native constructor they call. All of them
    /// take ownership of the result without a zero-pointer check.
    /// </summary>
    public TCPConfiguration() : this(kkinPINVOKE.new_TCPConfiguration__SWIG_0(), true) {
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    public TCPConfiguration(LANDALIA.klib.kcore.HMatrix tcpFrame) : this(kkinPINVOKE.new_TCPConfiguration__SWIG_1(LANDALIA.klib.kcore.HMatrix.getCPtr(tcpFrame)), true) {
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    /// <summary>
    /// The frame and the parameter vector are passed by handle; their managed wrappers keep their
    /// own ownership flags.
    /// </summary>
    public TCPConfiguration(LANDALIA.klib.kcore.HMatrix tcpFrame, RedundancyParameterRefVector redundancyParameters) : this(kkinPINVOKE.new_TCPConfiguration__SWIG_2(LANDALIA.klib.kcore.HMatrix.getCPtr(tcpFrame), RedundancyParameterRefVector.getCPtr(redundancyParameters)), true) {
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    /// <summary>
    /// Takes ownership of the pointer the native constructor returns for rhs's handle, separately
    /// from rhs's own ownership flag. A null rhs becomes a zero handle.
    /// </summary>
    public TCPConfiguration(TCPConfiguration rhs) : this(kkinPINVOKE.new_TCPConfiguration__SWIG_3(TCPConfiguration.getCPtr(rhs)), true) {
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    /// <summary>
    /// The createRef overloads mirror the constructors but return null instead of a wrapper when
    /// the native call yields a zero pointer.
    /// </summary>
    public static TCPConfiguration createRef() {
      IntPtr cPtr = kkinPINVOKE.TCPConfiguration_createRef__SWIG_0();
      TCPConfiguration ret = (cPtr == IntPtr.Zero) ? null : new TCPConfiguration(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    public static TCPConfiguration createRef(LANDALIA.klib.kcore.HMatrix frame) {
      IntPtr cPtr = kkinPINVOKE.TCPConfiguration_createRef__SWIG_1(LANDALIA.klib.kcore.HMatrix.getCPtr(frame));
      TCPConfiguration ret = (cPtr == IntPtr.Zero) ? null : new TCPConfiguration(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    public static TCPConfiguration createRef(LANDALIA.klib.kcore.HMatrix frame, RedundancyParameterRefVector redundancyParameters) {
      IntPtr cPtr = kkinPINVOKE.TCPConfiguration_createRef__SWIG_2(LANDALIA.klib.kcore.HMatrix.getCPtr(frame), RedundancyParameterRefVector.getCPtr(redundancyParameters));
      TCPConfiguration ret = (cPtr == IntPtr.Zero) ? null : new TCPConfiguration(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    /// <summary>
    /// Virtual so a subclass can override it. The base version wraps the native copy as owned, or
    /// returns null for a zero pointer.
    /// </summary>
    public virtual TCPConfiguration createCopy() {
      IntPtr cPtr = kkinPINVOKE.TCPConfiguration_createCopy(swigCPtr);
      TCPConfiguration ret = (cPtr == IntPtr.Zero) ? null : new TCPConfiguration(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    /// <summary>
    /// Returns a new owning HMatrix wrapper on each call, created without a zero-pointer check.
    /// </summary>
    public LANDALIA.klib.kcore.HMatrix getTcpFrame() {
      LANDALIA.klib.kcore.HMatrix ret = new LANDALIA.klib.kcore.HMatrix(kkinPINVOKE.TCPConfiguration_getTcpFrame(swigCPtr), true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    /// <summary>
    /// Passes the frame's handle; a null frame becomes a zero handle through getCPtr.
    /// </summary>
    public void setTcpFrame(LANDALIA.klib.kcore.HMatrix frame) {
      kkinPINVOKE.TCPConfiguration_setTcpFrame(swigCPtr, LANDALIA.klib.kcore.HMatrix.getCPtr(frame));
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    public RedundancyParameterRefVector getRedundancyParameters() {
      // Like getTcpFrame, this always creates a new owning wrapper, with no zero-pointer check.
      RedundancyParameterRefVector ret = new RedundancyParameterRefVector(kkinPINVOKE.TCPConfiguration_getRedundancyParameters(swigCPtr), true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    public void setRedundancyParameters(RedundancyParameterRefVector redundancyParameters) {
      // Passes the vector's handle to native code. The managed argument keeps its own ownership
      // flag, which nothing here changes.
      kkinPINVOKE.TCPConfiguration_setRedundancyParameters(swigCPtr, RedundancyParameterRefVector.getCPtr(redundancyParameters));
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
  }

}
