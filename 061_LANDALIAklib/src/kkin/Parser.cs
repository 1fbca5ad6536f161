/*
 * Holds a native parser built from a context and turns expression strings into native expression
 * objects, each wrapped in a managed object that owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kkin {

public class Parser : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal Parser(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Parser obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Parser() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Runs from Dispose with true and from the finalizer with false. The native parser is deleted
  /// only when this wrapper owns it, and the zeroed handle stops a later call from deleting it
  /// again.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          klib.kkin.kkinPINVOKE.delete_Parser(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public Parser(Context context) : this(klib.kkin.kkinPINVOKE.new_Parser(Context.getCPtr(context)), true) {
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public Expression parse(string expression) {
    IntPtr cPtr = klib.kkin.kkinPINVOKE.Parser_parse(swigCPtr, expression);
    // A zero pointer from the native parser becomes null, so callers must check the result before
    // use.
    Expression ret = (cPtr == IntPtr.Zero) ? null : new Expression(cPtr, true);
    if (klib.kkin.kkinPINVOKE.SWIGPendingException.Pending) throw klib.kkin.kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
