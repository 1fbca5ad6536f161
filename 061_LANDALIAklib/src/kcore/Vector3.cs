/*
 * Wraps a native three-component vector reached through swigCPtr. Coordinates are read and written
 * through getX, setX and the like, and every arithmetic method passes this pointer to
 * kcorePINVOKE, together with the other operand's pointer from getCPtr where there is one. Each
 * method that yields a vector wraps the returned pointer in a new Vector3 that owns it, so results
 * are separate objects that the caller should Dispose. After every native call, any pending
 * exception recorded by kcorePINVOKE is rethrown before the result is returned.
 */
namespace LANDALIA.klib.kcore {
using System;
using System.Runtime.InteropServices;

public class Vector3 : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native vector. Every wrapper built here from a
  /// returned pointer passes true.
  /// </summary>
  internal Vector3(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Vector3 obj) {
    // A null Vector3 maps to a zero handle, so passing null to add, cross or dot hands the native
    // side a zero pointer instead of throwing here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Vector3() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // Ownership is cleared before delete_Vector3, so if Dispose runs again, from the finalizer
      // or a second call, nothing is deleted twice. The handle is zeroed even for wrappers that do
      // not own their vector.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kcorePINVOKE.delete_Vector3(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public Vector3() : this(kcorePINVOKE.new_Vector3__SWIG_0(), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds a native vector from the three values. The default constructor calls a different native
  /// entry, new_Vector3__SWIG_0.
  /// </summary>
  public Vector3(double x, double y, double z) : this(kcorePINVOKE.new_Vector3__SWIG_1(x, y, z), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public string toString() {
    string ret = kcorePINVOKE.Vector3_toString(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getX() {
    double ret = kcorePINVOKE.Vector3_getX(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getY() {
    double ret = kcorePINVOKE.Vector3_getY(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getZ() {
    double ret = kcorePINVOKE.Vector3_getZ(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setX(double x) {
    kcorePINVOKE.Vector3_setX(swigCPtr, x);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setY(double y) {
    kcorePINVOKE.Vector3_setY(swigCPtr, y);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setZ(double z) {
    kcorePINVOKE.Vector3_setZ(swigCPtr, z);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public Vector3 add(Vector3 v) {
    // v's pointer is read at call time, so a v that is already disposed passes a zero handle.
    Vector3 ret = new Vector3(kcorePINVOKE.Vector3_add(swigCPtr, Vector3.getCPtr(v)), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector3 subtract(Vector3 v) {
    Vector3 ret = new Vector3(kcorePINVOKE.Vector3_subtract(swigCPtr, Vector3.getCPtr(v)), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector3 scale(double s) {
    Vector3 ret = new Vector3(kcorePINVOKE.Vector3_scale(swigCPtr, s), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double norm() {
    double ret = kcorePINVOKE.Vector3_norm(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector3 cross(Vector3 v) {
    Vector3 ret = new Vector3(kcorePINVOKE.Vector3_cross(swigCPtr, Vector3.getCPtr(v)), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double dot(Vector3 v) {
    double ret = kcorePINVOKE.Vector3_dot(swigCPtr, Vector3.getCPtr(v));
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector3 negate() {
    // Like the other vector results, the negation comes back as a new owning wrapper, and this
    // object keeps its own pointer.
    Vector3 ret = new Vector3(kcorePINVOKE.Vector3_negate(swigCPtr), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector3 normalize() {
    Vector3 ret = new Vector3(kcorePINVOKE.Vector3_normalize(swigCPtr), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector3 multiply(double factor) {
    Vector3 ret = new Vector3(kcorePINVOKE.Vector3_multiply(swigCPtr, factor), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
}
