/*
 * Wraps native function objects as .NET classes, one per native function, each deriving from
 * FunctionCallbackObject except FunctionLength, which derives from MemberFunctionCallbackObject.
 * Each wrapper keeps a HandleRef to its own native object and a flag saying whether it owns it,
 * while the base class is handed an upcast pointer to the same object. Instances come from the
 * public constructor or from createRef, and both go through kkinPINVOKE entry points. execute
 * passes the scope and argument vector to the native implementation and wraps any non-null result
 * in an owning Value. After every native call a pending native exception is rethrown, and Dispose
 * deletes an owned native object once before letting the base class clean up.
 */
namespace LANDALIA.klib.kkin
{
	using global::System;
	using global::System.Runtime.InteropServices;

	
	/// <summary>
	/// Every call on this class goes straight to the kkinPINVOKE entry points named
	/// FunctionCreateSyMatrix_*, and it keeps no managed state beyond the pointer and the ownership
	/// flag.
	/// </summary>
	public class FunctionCreateSyMatrix : FunctionCallbackObject
{
	/// <summary>
	/// Pointer to the derived native object, kept apart from the upcast pointer the base class
	/// holds; Dispose sets it to IntPtr.Zero, and that is how a later Dispose knows there is
	/// nothing left to delete.
	/// </summary>
	private HandleRef swigCPtr;
	/// <summary>
	/// True only while this wrapper is responsible for freeing the native object; Dispose clears it
	/// before deleting so that a repeated Dispose cannot delete the object twice.
	/// </summary>
	private bool swigCMemOwnDerived;

	/// <summary>
	/// The base is always given true as its ownership argument whatever cMemoryOwn says, so only
	/// the derived flag varies; pairing cPtr with this in the HandleRef keeps the wrapper from
	/// being collected while a native call that uses the handle is still running.
	/// </summary>
	internal FunctionCreateSyMatrix(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionCreateSyMatrix_SWIGSmartPtrUpcast(cPtr), true) {
		swigCMemOwnDerived = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
	}

	/// <summary>
	/// A null wrapper becomes a zero handle, so native code receives a null pointer instead of the
	/// call failing on the managed side.
	/// </summary>
	internal static HandleRef getCPtr(FunctionCreateSyMatrix obj)
      {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
      }

  protected override void Dispose(bool disposing)
  {
    // The lock makes concurrent Dispose calls, such as a finalizer racing an explicit Dispose, run
    // one after another, so the test of the handle and the delete cannot interleave.
    lock(this)
		{
        // Worked case: on the first Dispose of an owned wrapper the handle is non-zero and the
        // flag true, so the flag goes false, the native delete runs and the handle is zeroed; a
        // second Dispose finds the handle zero and skips straight to base.Dispose.
        if(swigCPtr.Handle != IntPtr.Zero) {
          // A wrapper built with cMemoryOwn false only drops its handle here and leaves the native
          // object alive for its owner.
          if (swigCMemOwnDerived) {
            swigCMemOwnDerived = false;
            kkinPINVOKE.delete_FunctionCreateSyMatrix(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        // The base class cleanup runs on every Dispose, including repeats, and it runs while the
        // lock is still held.
        base.Dispose(disposing);
      }
  }

  /// <summary>
  /// The native object is created first and wrapped as owned, and only then is the pending
  /// exception checked, so the wrapper exists before a native failure is reported.
  /// </summary>
  public FunctionCreateSyMatrix() : this(kkinPINVOKE.new_FunctionCreateSyMatrix(), true) {
    // Native code cannot throw across the interop boundary, so failures are recorded as pending
    // and rethrown here as a .NET exception once the call has returned.
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Gets the object from a separate native factory instead of new_FunctionCreateSyMatrix; a zero
  /// pointer gives null, and any other pointer gives a wrapper that owns the object.
  /// </summary>
  public static FunctionCreateSyMatrix createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionCreateSyMatrix_createRef();
    FunctionCreateSyMatrix ret = (cPtr == IntPtr.Zero) ? null : new FunctionCreateSyMatrix(cPtr, true);
    // The check follows the wrapping, so when a native error is pending the wrapper just built is
    // never returned to the caller.
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes this object's handle together with the handles of scope and values; a null scope or
  /// values reaches native code as a zero pointer through getCPtr.
  /// </summary>
  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionCreateSyMatrix_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    // A zero result pointer gives null rather than an empty Value; any other result is wrapped as
    // owned, so disposing the returned Value is what releases the native result.
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

 }

 

	
	/// <summary>
	/// Built the same way as FunctionCreateSyMatrix, but every call goes to the
	/// FunctionCreateSzMatrix_* entry points.
	/// </summary>
	public class FunctionCreateSzMatrix : FunctionCallbackObject
{
	private HandleRef swigCPtr;
	private bool swigCMemOwnDerived;

	/// <summary>
	/// The upcast entry point gives the base class its view of the same native object, while cPtr
	/// itself stays in swigCPtr for the derived calls.
	/// </summary>
	internal FunctionCreateSzMatrix(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionCreateSzMatrix_SWIGSmartPtrUpcast(cPtr), true) {
		swigCMemOwnDerived = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef getCPtr(FunctionCreateSzMatrix obj)
      {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
      }

  protected override void Dispose(bool disposing)
  {
    lock(this)
		{
        // The same zero-handle test protects against a second delete here as in the other
        // wrappers.
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwnDerived) {
            swigCMemOwnDerived = false;
            kkinPINVOKE.delete_FunctionCreateSzMatrix(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        base.Dispose(disposing);
      }
  }

  public FunctionCreateSzMatrix() : this(kkinPINVOKE.new_FunctionCreateSzMatrix(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionCreateSzMatrix createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionCreateSzMatrix_createRef();
    // A zero pointer from the factory produces null, so callers must check the result before
    // calling execute.
    FunctionCreateSzMatrix ret = (cPtr == IntPtr.Zero) ? null : new FunctionCreateSzMatrix(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    // The native call takes swigCPtr, not the upcast base pointer, so it must not be made after
    // Dispose has zeroed the handle.
    IntPtr cPtr = kkinPINVOKE.FunctionCreateSzMatrix_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

 }

 

	
	/// <summary>
	/// Follows the same ownership and exception pattern, calling the FunctionCreateTxMatrix_* entry
	/// points.
	/// </summary>
	public class FunctionCreateTxMatrix : FunctionCallbackObject
{
	private HandleRef swigCPtr;
	private bool swigCMemOwnDerived;

	internal FunctionCreateTxMatrix(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionCreateTxMatrix_SWIGSmartPtrUpcast(cPtr), true) {
		swigCMemOwnDerived = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef getCPtr(FunctionCreateTxMatrix obj)
      {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
      }

  protected override void Dispose(bool disposing)
  {
    lock(this)
		{
        if(swigCPtr.Handle != IntPtr.Zero) {
          // Only an owning wrapper deletes; one built internally with cMemoryOwn false just
          // forgets its pointer.
          if (swigCMemOwnDerived) {
            swigCMemOwnDerived = false;
            kkinPINVOKE.delete_FunctionCreateTxMatrix(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        base.Dispose(disposing);
      }
  }

  public FunctionCreateTxMatrix() : this(kkinPINVOKE.new_FunctionCreateTxMatrix(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionCreateTxMatrix createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionCreateTxMatrix_createRef();
    // Wrapped with ownership true, so the native object from createRef is released when this
    // wrapper is disposed.
    FunctionCreateTxMatrix ret = (cPtr == IntPtr.Zero) ? null : new FunctionCreateTxMatrix(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionCreateTxMatrix_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    // The returned Value owns its native result regardless of which scope or arguments produced
    // it.
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

 }

 

	
	/// <summary>
	/// Follows the same pattern, calling the FunctionCreateTyMatrix_* entry points.
	/// </summary>
	public class FunctionCreateTyMatrix : FunctionCallbackObject
{
	private HandleRef swigCPtr;
	private bool swigCMemOwnDerived;

	internal FunctionCreateTyMatrix(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionCreateTyMatrix_SWIGSmartPtrUpcast(cPtr), true) {
		swigCMemOwnDerived = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef getCPtr(FunctionCreateTyMatrix obj)
      {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
      }

  protected override void Dispose(bool disposing)
  {
    lock(this)
		{
        if(swigCPtr.Handle != IntPtr.Zero) {
          // Clearing the flag before the native delete means that even if the delete call fails, a
          // later Dispose will not try to delete again.
          if (swigCMemOwnDerived) {
            swigCMemOwnDerived = false;
            kkinPINVOKE.delete_FunctionCreateTyMatrix(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        base.Dispose(disposing);
      }
  }

  public FunctionCreateTyMatrix() : this(kkinPINVOKE.new_FunctionCreateTyMatrix(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionCreateTyMatrix createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionCreateTyMatrix_createRef();
    FunctionCreateTyMatrix ret = (cPtr == IntPtr.Zero) ? null : new FunctionCreateTyMatrix(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    // Both arguments are turned into raw pointers with their own getCPtr helpers before the call,
    // so ownership of scope and values stays with the caller.
    IntPtr cPtr = kkinPINVOKE.FunctionCreateTyMatrix_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

 }

 

	
	/// <summary>
	/// Follows the same pattern, calling the FunctionCreateTzMatrix_* entry points.
	/// </summary>
	public class FunctionCreateTzMatrix : FunctionCallbackObject
{
	private HandleRef swigCPtr;
	private bool swigCMemOwnDerived;

	internal FunctionCreateTzMatrix(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionCreateTzMatrix_SWIGSmartPtrUpcast(cPtr), true) {
		swigCMemOwnDerived = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef getCPtr(FunctionCreateTzMatrix obj)
      {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
      }

  protected override void Dispose(bool disposing)
  {
    lock(this)
		{
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwnDerived) {
            swigCMemOwnDerived = false;
            kkinPINVOKE.delete_FunctionCreateTzMatrix(swigCPtr);
          }
          // After this the HandleRef no longer refers to the wrapper, so the wrapper can be
          // collected.
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        base.Dispose(disposing);
      }
  }

  public FunctionCreateTzMatrix() : this(kkinPINVOKE.new_FunctionCreateTzMatrix(), true) {
    // The exception check runs after the this(...) chain has finished, because a constructor body
    // only runs once its chained constructor has returned.
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionCreateTzMatrix createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionCreateTzMatrix_createRef();
    FunctionCreateTzMatrix ret = (cPtr == IntPtr.Zero) ? null : new FunctionCreateTzMatrix(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionCreateTzMatrix_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

 }

 

	
	/// <summary>
	/// Follows the same pattern, calling the FunctionCreateVector_* entry points.
	/// </summary>
	public class FunctionCreateVector : FunctionCallbackObject
{
	private HandleRef swigCPtr;
	private bool swigCMemOwnDerived;

	internal FunctionCreateVector(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionCreateVector_SWIGSmartPtrUpcast(cPtr), true) {
		swigCMemOwnDerived = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef getCPtr(FunctionCreateVector obj)
      {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
      }

  protected override void Dispose(bool disposing)
  {
    lock(this)
		{
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwnDerived) {
            swigCMemOwnDerived = false;
            kkinPINVOKE.delete_FunctionCreateVector(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        base.Dispose(disposing);
      }
  }

  public FunctionCreateVector() : this(kkinPINVOKE.new_FunctionCreateVector(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionCreateVector createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionCreateVector_createRef();
    // Gives null for a zero pointer, like the other createRef methods, instead of a wrapper around
    // a null handle.
    FunctionCreateVector ret = (cPtr == IntPtr.Zero) ? null : new FunctionCreateVector(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionCreateVector_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    // A zero result pointer comes back as null.
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

 }

 

	
	/// <summary>
	/// Follows the same pattern, calling the FunctionDegree_* entry points.
	/// </summary>
	public class FunctionDegree : FunctionCallbackObject
{
	private HandleRef swigCPtr;
	private bool swigCMemOwnDerived;

	internal FunctionDegree(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionDegree_SWIGSmartPtrUpcast(cPtr), true) {
		swigCMemOwnDerived = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef getCPtr(FunctionDegree obj)
      {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
      }

  protected override void Dispose(bool disposing)
  {
    // The lock is taken on the wrapper itself, so other code that locks the same instance will
    // wait for Dispose.
    lock(this)
		{
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwnDerived) {
            swigCMemOwnDerived = false;
            kkinPINVOKE.delete_FunctionDegree(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        base.Dispose(disposing);
      }
  }

  public FunctionDegree() : this(kkinPINVOKE.new_FunctionDegree(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionDegree createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionDegree_createRef();
    FunctionDegree ret = (cPtr == IntPtr.Zero) ? null : new FunctionDegree(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    // What the call computes is decided entirely on the native side; this method only marshals
    // handles and wraps the result.
    IntPtr cPtr = kkinPINVOKE.FunctionDegree_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

 }

 

	
	/// <summary>
	/// Follows the same pattern, calling the FunctionExp_* entry points.
	/// </summary>
	public class FunctionExp : FunctionCallbackObject
{
	private HandleRef swigCPtr;
	private bool swigCMemOwnDerived;

	internal FunctionExp(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionExp_SWIGSmartPtrUpcast(cPtr), true) {
		swigCMemOwnDerived = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef getCPtr(FunctionExp obj)
      {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
      }

  protected override void Dispose(bool disposing)
  {
    lock(this)
		{
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwnDerived) {
            swigCMemOwnDerived = false;
            kkinPINVOKE.delete_FunctionExp(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        base.Dispose(disposing);
      }
  }

  public FunctionExp() : this(kkinPINVOKE.new_FunctionExp(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionExp createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionExp_createRef();
    // As in the other wrappers, the native reference is owned once wrapped.
    FunctionExp ret = (cPtr == IntPtr.Zero) ? null : new FunctionExp(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionExp_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

 }

 

	
	/// <summary>
	/// Follows the same pattern, calling the FunctionInRange_* entry points.
	/// </summary>
	public class FunctionInRange : FunctionCallbackObject
{
	private HandleRef swigCPtr;
	private bool swigCMemOwnDerived;

	internal FunctionInRange(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionInRange_SWIGSmartPtrUpcast(cPtr), true) {
		swigCMemOwnDerived = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef getCPtr(FunctionInRange obj)
      {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
      }

  protected override void Dispose(bool disposing)
  {
    lock(this)
		{
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwnDerived) {
            swigCMemOwnDerived = false;
            kkinPINVOKE.delete_FunctionInRange(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        base.Dispose(disposing);
      }
  }

  public FunctionInRange() : this(kkinPINVOKE.new_FunctionInRange(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionInRange createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionInRange_createRef();
    FunctionInRange ret = (cPtr == IntPtr.Zero) ? null : new FunctionInRange(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    // The argument vector is passed by handle, so the native side sees the same vector object and
    // not a copy made here.
    IntPtr cPtr = kkinPINVOKE.FunctionInRange_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

 }

 

	
	/// <summary>
	/// The only wrapper in this set built on MemberFunctionCallbackObject; its execute takes an
	/// extra self value that the others lack.
	/// </summary>
	public class FunctionLength : MemberFunctionCallbackObject
{
	private HandleRef swigCPtr;
	private bool swigCMemOwnDerived;

	/// <summary>
	/// The upcast here yields a pointer to the member-function base type, which is what its base
	/// constructor expects.
	/// </summary>
	internal FunctionLength(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionLength_SWIGSmartPtrUpcast(cPtr), true) {
		swigCMemOwnDerived = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef getCPtr(FunctionLength obj)
      {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
      }

  protected override void Dispose(bool disposing)
  {
    lock(this)
		{
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwnDerived) {
            swigCMemOwnDerived = false;
            kkinPINVOKE.delete_FunctionLength(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        base.Dispose(disposing);
      }
  }

  public FunctionLength() : this(kkinPINVOKE.new_FunctionLength(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionLength createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionLength_createRef();
    FunctionLength ret = (cPtr == IntPtr.Zero) ? null : new FunctionLength(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overrides the three-argument member form; self is passed to native code as a raw pointer
  /// through Value.getCPtr, so a null self arrives as a zero pointer.
  /// </summary>
  public override Value execute(Scope scope, Value self, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionLength_execute(swigCPtr, Scope.getCPtr(scope), Value.getCPtr(self), ValueRefVector.getCPtr(values));
    // Result handling matches the other wrappers: a zero pointer gives null, and anything else
    // becomes an owning Value.
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

 }

 

	
	/// <summary>
	/// Follows the same pattern, calling the FunctionLog_* entry points.
	/// </summary>
	public class FunctionLog : FunctionCallbackObject
{
	private HandleRef swigCPtr;
	private bool swigCMemOwnDerived;

	internal FunctionLog(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionLog_SWIGSmartPtrUpcast(cPtr), true) {
		swigCMemOwnDerived = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef getCPtr(FunctionLog obj)
      {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
      }

  protected override void Dispose(bool disposing)
  {
    lock(this)
		{
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwnDerived) {
            swigCMemOwnDerived = false;
            kkinPINVOKE.delete_FunctionLog(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        base.Dispose(disposing);
      }
  }

  public FunctionLog() : this(kkinPINVOKE.new_FunctionLog(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionLog createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionLog_createRef();
    FunctionLog ret = (cPtr == IntPtr.Zero) ? null : new FunctionLog(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    // Uses FunctionLog_execute; FunctionLog10 below has its own entry points and native object
    // despite the similar name.
    IntPtr cPtr = kkinPINVOKE.FunctionLog_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

 }

 

	
	/// <summary>
	/// Follows the same pattern, calling the FunctionLog10_* entry points.
	/// </summary>
	public class FunctionLog10 : FunctionCallbackObject
{
	private HandleRef swigCPtr;
	private bool swigCMemOwnDerived;

	internal FunctionLog10(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionLog10_SWIGSmartPtrUpcast(cPtr), true) {
		swigCMemOwnDerived = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef getCPtr(FunctionLog10 obj)
      {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
      }

  protected override void Dispose(bool disposing)
  {
    lock(this)
		{
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwnDerived) {
            swigCMemOwnDerived = false;
            kkinPINVOKE.delete_FunctionLog10(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        base.Dispose(disposing);
      }
  }

  public FunctionLog10() : this(kkinPINVOKE.new_FunctionLog10(), true) {
    // A native construction failure surfaces here as the rethrown pending exception.
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionLog10 createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionLog10_createRef();
    FunctionLog10 ret = (cPtr == IntPtr.Zero) ? null : new FunctionLog10(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    IntPtr cPtr = kkinPINVOKE.FunctionLog10_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

 }

 

	
	/// <summary>
	/// Follows the same pattern, calling the FunctionMax_* entry points.
	/// </summary>
	public class FunctionMax : FunctionCallbackObject
{
	private HandleRef swigCPtr;
	private bool swigCMemOwnDerived;

	internal FunctionMax(IntPtr cPtr, bool cMemoryOwn) : base(kkinPINVOKE.FunctionMax_SWIGSmartPtrUpcast(cPtr), true) {
		swigCMemOwnDerived = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef getCPtr(FunctionMax obj)
      {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
      }

  protected override void Dispose(bool disposing)
  {
    lock(this)
		{
        if(swigCPtr.Handle != IntPtr.Zero) {
          // Ownership is given up before the native delete, matching every other Dispose here.
          if (swigCMemOwnDerived) {
            swigCMemOwnDerived = false;
            kkinPINVOKE.delete_FunctionMax(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        base.Dispose(disposing);
      }
  }

  public FunctionMax() : this(kkinPINVOKE.new_FunctionMax(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static FunctionMax createRef() {
    IntPtr cPtr = kkinPINVOKE.FunctionMax_createRef();
    FunctionMax ret = (cPtr == IntPtr.Zero) ? null : new FunctionMax(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Value execute(Scope scope, ValueRefVector values) {
    // How many arguments are accepted and what is done with them is decided in native code; values
    // is only passed through.
    IntPtr cPtr = kkinPINVOKE.FunctionMax_execute(swigCPtr, Scope.getCPtr(scope), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

 }
}
