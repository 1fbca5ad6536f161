/*
 * Wraps one native value and answers kind queries and conversions by passing its handle to
 * kkinPINVOKE, rethrowing any pending native exception after each call. No accessor checks the
 * kind on this side; which xValue call is valid is decided by the native object, and the isX
 * methods and getKind report its kind. Unlike ValueFactory and ValueRefVector, this wrapper has no
 * swigRelease, and its ownership flag is private. All instance methods are virtual.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

public class Value : global::System.IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Whether Dispose deletes the native value; ValueFactory and ValueRefVector create their
  /// wrappers with true.
  /// </summary>
  private bool swigCMemOwnBase;

  internal Value(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Value obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Value() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Locked so explicit Dispose and the finalizer can't both delete; the flag is cleared before the
  /// delete and the handle zeroed after, making later calls no-ops.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kkinPINVOKE.delete_Value(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// isNumber pairs with numberValue, as each later isX method pairs with its xValue accessor.
  /// </summary>
  public virtual bool isNumber() {
    bool ret = kkinPINVOKE.Value_isNumber(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double numberValue() {
    double ret = kkinPINVOKE.Value_numberValue(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool isBool() {
    bool ret = kkinPINVOKE.Value_isBool(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool boolValue() {
    bool ret = kkinPINVOKE.Value_boolValue(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool isString() {
    bool ret = kkinPINVOKE.Value_isString(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual string stringValue() {
    string ret = kkinPINVOKE.Value_stringValue(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool isInt() {
    bool ret = kkinPINVOKE.Value_isInt(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int intValue() {
    int ret = kkinPINVOKE.Value_intValue(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool isMatrix() {
    bool ret = kkinPINVOKE.Value_isMatrix(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Wraps the returned pointer in a new HMatrix marked as owner without the zero-pointer check the
  /// factory methods make, so the caller should dispose the result.
  /// </summary>
  public virtual global::LANDALIA.klib.kcore.HMatrix matrixValue() {
    global::LANDALIA.klib.kcore.HMatrix ret = new global::LANDALIA.klib.kcore.HMatrix(kkinPINVOKE.Value_matrixValue(swigCPtr), true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool isVector() {
    bool ret = kkinPINVOKE.Value_isVector(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Like matrixValue, always returns a new owning DoubleVector wrapper with no zero-pointer check.
  /// </summary>
  public virtual global::LANDALIA.klib.kgeo.DoubleVector vectorValue() {
    global::LANDALIA.klib.kgeo.DoubleVector ret = new global::LANDALIA.klib.kgeo.DoubleVector(kkinPINVOKE.Value_vectorValue(swigCPtr), true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Casts the native integer straight to ValueKind; a number outside 0 to 6 becomes an unnamed
  /// enum value instead of throwing.
  /// </summary>
  public virtual ValueKind getKind() {
    ValueKind ret = (ValueKind)kkinPINVOKE.Value_getKind(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Static; the kind crosses as its integer, so ValueKind.Double is sent as 2.
  /// </summary>
  public static string mapValueKindToString(ValueKind kind) {
    string ret = kkinPINVOKE.Value_mapValueKindToString((int)kind);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
