/*
 * Wraps a native kkin scope object in a managed class that holds a handle to native memory and a
 * flag saying whether it must free that memory. Every public method forwards to a kkinPINVOKE
 * entry point, then rethrows any exception the native side left pending. Lookups pass a name, plus
 * the ValueKind as an int for member lookups, and either wrap the returned pointer in a new owning
 * object or return null for a zero pointer. Dispose, or the finalizer as a fallback, releases
 * owned memory once.
 */
namespace LANDALIA.klib.kkin {
  using System;
  using System.Runtime.InteropServices;
  
  public class Scope : IDisposable {
    /// <summary>
    /// HandleRef ties the native pointer to this wrapper, so the wrapper is not collected while a
    /// native call using it is still running. It is replaced by a zero handle on disposal.
    /// </summary>
    private HandleRef swigCPtr;
    /// <summary>
    /// True when this wrapper must free the native object. It is cleared before deletion so that a
    /// second Dispose or the finalizer cannot delete twice.
    /// </summary>
    private bool swigCMemOwnBase;
    
    internal Scope(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwnBase = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }
    
    /// <summary>
    /// Lets other wrappers pass a Scope to native calls; a null Scope maps to a zero handle instead
    /// of throwing.
    /// </summary>
    internal static HandleRef getCPtr(Scope obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
    
    ~Scope() {
      Dispose(false);
    }
    
    public void Dispose() {
      Dispose(true);
      global::System.GC.SuppressFinalize(this);
    }
    
    /// <summary>
    /// Locked so an explicit Dispose and the finalizer cannot both delete. After the first run the
    /// handle is zero, so later calls do nothing. A non-owning wrapper only drops its handle and
    /// frees nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwnBase) {
            swigCMemOwnBase = false;
            kkinPINVOKE.delete_Scope(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }
    
    public Scope() : this(kkinPINVOKE.new_Scope__SWIG_0(), true) {
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    public Scope(Context context) : this(kkinPINVOKE.new_Scope__SWIG_1(Context.getCPtr(context)), true) {
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    /// <summary>
    /// The wrapper is built before the pending-exception check. If the native call reported an
    /// error but still returned a pointer, the owning wrapper becomes garbage and its finalizer
    /// deletes that pointer.
    /// </summary>
    public static Scope createRef(Context context) {
      IntPtr cPtr = kkinPINVOKE.Scope_createRef(Context.getCPtr(context));
      Scope ret = (cPtr == IntPtr.Zero) ? null : new Scope(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    public void defineVariable(string nameSpace, string name, Value value) {
      kkinPINVOKE.Scope_defineVariable__SWIG_0(swigCPtr, nameSpace, name, Value.getCPtr(value));
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    public void defineVariable(string name, Value value) {
      kkinPINVOKE.Scope_defineVariable__SWIG_1(swigCPtr, name, Value.getCPtr(value));
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    public Value getVariable(string name) {
      IntPtr cPtr = kkinPINVOKE.Scope_getVariable(swigCPtr, name);
      Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    public FunctionCallbackObject getFunction(string name) {
      IntPtr cPtr = kkinPINVOKE.Scope_getFunction(swigCPtr, name);
      FunctionCallbackObject ret = (cPtr == IntPtr.Zero) ? null : new FunctionCallbackObject(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    /// <summary>
    /// The enum is passed as its int value; as in the other lookups, a zero pointer from native
    /// code yields null.
    /// </summary>
    public MemberFunctionCallbackObject getMemberFunction(ValueKind type, string name) {
      IntPtr cPtr = kkinPINVOKE.Scope_getMemberFunction(swigCPtr, (int)type, name);
      MemberFunctionCallbackObject ret = (cPtr == IntPtr.Zero) ? null : new MemberFunctionCallbackObject(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    public MemberGetterCallbackObject getMemberGetter(ValueKind type, string name) {
      IntPtr cPtr = kkinPINVOKE.Scope_getMemberGetter(swigCPtr, (int)type, name);
      MemberGetterCallbackObject ret = (cPtr == IntPtr.Zero) ? null : new MemberGetterCallbackObject(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
  }

}
