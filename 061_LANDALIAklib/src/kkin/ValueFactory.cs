/*
 * Wraps a native factory object in a HandleRef and offers static methods that each ask kkinPINVOKE
 * for a new native value. Each method wraps the returned pointer in a Value that owns it, or
 * returns null for a zero pointer. Any exception the native side left pending is rethrown only
 * after that wrapper is built. The static methods need no instance; an instance only owns its own
 * native object, which Dispose or the finalizer frees.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class ValueFactory : global::System.IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper must delete the native object; Dispose clears it before deleting, so a
  /// second call or the finalizer never deletes twice.
  /// </summary>
  protected bool swigCMemOwn;

  internal ValueFactory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ValueFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands native ownership to the caller. It throws if this wrapper doesn't own the object;
  /// otherwise it clears the flag before Dispose, so Dispose only zeroes the handle and the
  /// returned HandleRef still points at live memory. A null argument yields a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(ValueFactory obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new global::System.ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~ValueFactory() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Runs under a lock on this object so explicit Dispose and the finalizer can't both delete; once
  /// the handle is zero, later calls do nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kkinPINVOKE.delete_ValueFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public static Value null_() {
    global::System.IntPtr cPtr = kkinPINVOKE.ValueFactory_null_();
    Value ret = (cPtr == global::System.IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overloads are chosen by static type: from(true) goes here, from(3.0) to the double overload,
  /// from(3) to the int one and from("a") to the string one.
  /// </summary>
  public static Value from(bool value) {
    global::System.IntPtr cPtr = kkinPINVOKE.ValueFactory_from__SWIG_0(value);
    Value ret = (cPtr == global::System.IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Value from(double value) {
    global::System.IntPtr cPtr = kkinPINVOKE.ValueFactory_from__SWIG_1(value);
    Value ret = (cPtr == global::System.IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Value from(string value) {
    global::System.IntPtr cPtr = kkinPINVOKE.ValueFactory_from__SWIG_2(value);
    Value ret = (cPtr == global::System.IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Value from(int value) {
    global::System.IntPtr cPtr = kkinPINVOKE.ValueFactory_from__SWIG_3(value);
    Value ret = (cPtr == global::System.IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Value vector(global::LANDALIA.klib.kgeo.DoubleVector value) {
    global::System.IntPtr cPtr = kkinPINVOKE.ValueFactory_vector(global::LANDALIA.klib.kgeo.DoubleVector.getCPtr(value));
    Value ret = (cPtr == global::System.IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Chains to the internal constructor as owner, then checks for a native exception raised while
  /// creating the object.
  /// </summary>
  public ValueFactory() : this(kkinPINVOKE.new_ValueFactory(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
