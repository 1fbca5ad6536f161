/*
 * Wraps a native inertia value made of a mass, a centre of mass and an inertia tensor. Objects
 * come from two sources. The public constructors own the native result and rethrow native errors.
 * The static createRef and createCopy factories may return null. Getters hand back new owning
 * Vector3 and Matrix3x3 wrappers from the core namespace. huygensSteiner returns a matrix computed
 * from a change of basis and, in one overload, a translation. scale acts on this object and
 * returns nothing.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class Inertia : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal Inertia(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Inertia obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Inertia() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_Inertia(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Chains to the internal constructor with ownership true, so this wrapper deletes the native
  /// object on Dispose. The pending check runs only after the chain finishes.
  /// </summary>
  public Inertia() : this(kgeoPINVOKE.new_Inertia__SWIG_0(), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passing null for i sends a zero handle to the native copy call.
  /// </summary>
  public Inertia(Inertia i) : this(kgeoPINVOKE.new_Inertia__SWIG_1(Inertia.getCPtr(i)), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The mass goes by value; the vector and the matrix go by handle.
  /// </summary>
  public Inertia(double mass, global::LANDALIA.klib.kcore.Vector3 centerOfMass, global::LANDALIA.klib.kcore.Matrix3x3 inertiaTensor) : this(kgeoPINVOKE.new_Inertia__SWIG_2(mass, global::LANDALIA.klib.kcore.Vector3.getCPtr(centerOfMass), global::LANDALIA.klib.kcore.Matrix3x3.getCPtr(inertiaTensor)), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike the constructors, the factories check for a zero pointer and return null instead of a
  /// wrapper.
  /// </summary>
  public static Inertia createRef() {
    IntPtr cPtr = kgeoPINVOKE.Inertia_createRef__SWIG_0();
    Inertia ret = (cPtr == IntPtr.Zero) ? null : new Inertia(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Inertia createCopy(Inertia original) {
    IntPtr cPtr = kgeoPINVOKE.Inertia_createCopy(Inertia.getCPtr(original));
    Inertia ret = (cPtr == IntPtr.Zero) ? null : new Inertia(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Inertia createRef(double mass, global::LANDALIA.klib.kcore.Vector3 centerOfMass, global::LANDALIA.klib.kcore.Matrix3x3 inertiaTensor) {
    IntPtr cPtr = kgeoPINVOKE.Inertia_createRef__SWIG_1(mass, global::LANDALIA.klib.kcore.Vector3.getCPtr(centerOfMass), global::LANDALIA.klib.kcore.Matrix3x3.getCPtr(inertiaTensor));
    Inertia ret = (cPtr == IntPtr.Zero) ? null : new Inertia(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getMass() {
    double ret = kgeoPINVOKE.Inertia_getMass(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public global::LANDALIA.klib.kcore.Vector3 getCenterOfMass() {
    // The Vector3 wrapper is marked as owning, so the returned object needs its own Dispose apart
    // from this Inertia.
    global::LANDALIA.klib.kcore.Vector3 ret = new global::LANDALIA.klib.kcore.Vector3(kgeoPINVOKE.Inertia_getCenterOfMass(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public global::LANDALIA.klib.kcore.Matrix3x3 getInertiaTensor() {
    global::LANDALIA.klib.kcore.Matrix3x3 ret = new global::LANDALIA.klib.kcore.Matrix3x3(kgeoPINVOKE.Inertia_getInertiaTensor(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Both arguments are passed as handles, and the result is wrapped as a new owning Matrix3x3.
  /// </summary>
  public global::LANDALIA.klib.kcore.Matrix3x3 huygensSteiner(global::LANDALIA.klib.kcore.Matrix3x3 changeOfBasis, global::LANDALIA.klib.kcore.Vector3 translation) {
    global::LANDALIA.klib.kcore.Matrix3x3 ret = new global::LANDALIA.klib.kcore.Matrix3x3(kgeoPINVOKE.Inertia_huygensSteiner__SWIG_0(swigCPtr, global::LANDALIA.klib.kcore.Matrix3x3.getCPtr(changeOfBasis), global::LANDALIA.klib.kcore.Vector3.getCPtr(translation)), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same as the overload above, but no translation is passed to the native side.
  /// </summary>
  public global::LANDALIA.klib.kcore.Matrix3x3 huygensSteiner(global::LANDALIA.klib.kcore.Matrix3x3 changeOfBasis) {
    global::LANDALIA.klib.kcore.Matrix3x3 ret = new global::LANDALIA.klib.kcore.Matrix3x3(kgeoPINVOKE.Inertia_huygensSteiner__SWIG_1(swigCPtr, global::LANDALIA.klib.kcore.Matrix3x3.getCPtr(changeOfBasis)), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns nothing; both factors are passed to the native call for this object with no check
  /// here.
  /// </summary>
  public void scale(double massScale, double dimScale) {
    kgeoPINVOKE.Inertia_scale(swigCPtr, massScale, dimScale);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
