/*
 * Wraps a native member function callback that is run with a scope, a receiver value and a list of
 * argument values, returning a new value. It holds its own pointer plus an upcast pointer given to
 * MemberFunctionCallbackObject, and disposal releases them in that order.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public class PropertyLength : MemberFunctionCallbackObject {
	private HandleRef swigCPtr;
	private bool swigCMemOwnDerived;

	/// <summary>
	/// The base always gets ownership of the upcast pointer, while this wrapper's own flag follows
	/// cMemoryOwn.
	/// </summary>
	internal PropertyLength(IntPtr cPtr, bool cMemoryOwn) : base(klib.kkin.kkinPINVOKE.PropertyLength_SWIGSmartPtrUpcast(cPtr), true) {
		swigCMemOwnDerived = cMemoryOwn;
		swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef getCPtr(PropertyLength obj) {
		return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	}

	protected override void Dispose(bool disposing) {
		lock(this) {
			if (swigCPtr.Handle != IntPtr.Zero) {
				if (swigCMemOwnDerived) {
					swigCMemOwnDerived = false;
					klib.kkin.kkinPINVOKE.delete_PropertyLength(swigCPtr);
				}
				swigCPtr = new HandleRef(null, IntPtr.Zero);
			}
			base.Dispose(disposing);
		}
	}

  public PropertyLength() : this(klib.kkin.kkinPINVOKE.new_PropertyLength(), true) {
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static PropertyLength createRef() {
    IntPtr cPtr = klib.kkin.kkinPINVOKE.PropertyLength_createRef();
    PropertyLength ret = (cPtr == IntPtr.Zero) ? null : new PropertyLength(cPtr, true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Self and values go to the native callback as raw handles, with null becoming a zero handle. A
  /// zero result returns null.
  /// </summary>
  public override Value execute(Scope scope, Value self, ValueRefVector values) {
    IntPtr cPtr = klib.kkin.kkinPINVOKE.PropertyLength_execute(swigCPtr, Scope.getCPtr(scope), Value.getCPtr(self), ValueRefVector.getCPtr(values));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
