/*
 * Wraps a native member getter callback whose execute takes a scope and a receiver value, with no
 * argument list, and returns a value. Its own pointer and an upcast pointer held by
 * MemberGetterCallbackObject refer to the native object. Disposal deletes through its own pointer
 * first, then lets the base release its handle.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public class PropertyW : MemberGetterCallbackObject {
	private HandleRef swigCPtr;
	private bool swigCMemOwnDerived;

	internal PropertyW(IntPtr cPtr, bool cMemoryOwn) : base(klib.kkin.kkinPINVOKE.PropertyW_SWIGSmartPtrUpcast(cPtr), true) {
		swigCMemOwnDerived = cMemoryOwn;
		swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef getCPtr(PropertyW obj) {
		return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	}

	protected override void Dispose(bool disposing) {
		lock(this) {
			if (swigCPtr.Handle != IntPtr.Zero) {
				if (swigCMemOwnDerived) {
					swigCMemOwnDerived = false;
					klib.kkin.kkinPINVOKE.delete_PropertyW(swigCPtr);
				}
				swigCPtr = new HandleRef(null, IntPtr.Zero);
			}
			base.Dispose(disposing);
		}
	}

  public PropertyW() : this(klib.kkin.kkinPINVOKE.new_PropertyW(), true) {
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static PropertyW createRef() {
    IntPtr cPtr = klib.kkin.kkinPINVOKE.PropertyW_createRef();
    PropertyW ret = (cPtr == IntPtr.Zero) ? null : new PropertyW(cPtr, true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null scope or self is sent as a zero handle, and a zero result comes back as null. A pending
  /// native exception is thrown before the value is returned.
  /// </summary>
  public override Value execute(Scope scope, Value self) {
    IntPtr cPtr = klib.kkin.kkinPINVOKE.PropertyW_execute(swigCPtr, Scope.getCPtr(scope), Value.getCPtr(self));
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
