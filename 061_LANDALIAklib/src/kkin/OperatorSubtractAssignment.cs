/*
 * Wraps a native operator callback so managed code can create it, hand it to native calls and run
 * its execute step. Two handles refer to the one native object: this class's own pointer and an
 * upcast pointer held by OperatorCallbackObject. Disposal releases this class's handle first and
 * then the base handle.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public class OperatorSubtractAssignment : OperatorCallbackObject {
	private HandleRef swigCPtr;
	private bool swigCMemOwnDerived;

	/// <summary>
	/// The base class always receives the upcast pointer with ownership set, while this class
	/// records the caller's ownership flag for its own pointer.
	/// </summary>
	internal OperatorSubtractAssignment(IntPtr cPtr, bool cMemoryOwn) : base(klib.kkin.kkinPINVOKE.OperatorSubtractAssignment_SWIGSmartPtrUpcast(cPtr), true) {
		swigCMemOwnDerived = cMemoryOwn;
		swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef getCPtr(OperatorSubtractAssignment obj) {
		return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	}

	protected override void Dispose(bool disposing) {
		lock(this) {
			// The flag is cleared before the native delete and the handle is zeroed after it, so a
			// second Dispose is a no-op. The handle check fails, and nothing is deleted twice.
			if (swigCPtr.Handle != IntPtr.Zero) {
				if (swigCMemOwnDerived) {
					swigCMemOwnDerived = false;
					klib.kkin.kkinPINVOKE.delete_OperatorSubtractAssignment(swigCPtr);
				}
				swigCPtr = new HandleRef(null, IntPtr.Zero);
			}
			base.Dispose(disposing);
		}
	}

  public OperatorSubtractAssignment() : this(klib.kkin.kkinPINVOKE.new_OperatorSubtractAssignment(), true) {
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static OperatorSubtractAssignment createRef() {
    IntPtr cPtr = klib.kkin.kkinPINVOKE.OperatorSubtractAssignment_createRef();
    OperatorSubtractAssignment ret = (cPtr == IntPtr.Zero) ? null : new OperatorSubtractAssignment(cPtr, true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Expression execute(Scope scope, ExpressionRefVector values) {
    IntPtr cPtr = klib.kkin.kkinPINVOKE.OperatorSubtractAssignment_execute(swigCPtr, Scope.getCPtr(scope), ExpressionRefVector.getCPtr(values));
    // A zero pointer from the native call becomes null rather than a wrapper, so callers must
    // check the result.
    Expression ret = (cPtr == IntPtr.Zero) ? null : new Expression(cPtr, true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
