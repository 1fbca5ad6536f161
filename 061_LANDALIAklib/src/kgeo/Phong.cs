/*
 * Wraps a native Phong object behind a managed IDisposable class that holds a handle to it and
 * forwards construction, property reads and comparison to kgeoPINVOKE calls. Constructors and
 * createRef overloads create a native instance and take ownership of it. The getters read
 * emission, ambient, diffuse, reflective, specular and transparent colors plus scalar factors, and
 * isEqual compares two native instances. After a native call, a pending exception recorded by
 * kgeoPINVOKE is retrieved and thrown. The ownership flag decides whether Dispose or the finalizer
 * deletes the native object.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class Phong : IDisposable {
  /// <summary>
  /// Handle to the native object; HandleRef keeps this wrapper alive for the duration of a native
  /// call that receives it. It is reset to a zero handle once the wrapper is disposed.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper is responsible for deleting the native object. It is cleared before the
  /// delete, so the delete runs at most once.
  /// </summary>
  private bool swigCMemOwnBase;

  /// <summary>
  /// Wraps an existing native pointer. With cMemoryOwn false, Dispose only drops the handle and
  /// does not delete the native object.
  /// </summary>
  internal Phong(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets other wrappers pass this object to native calls. A null Phong becomes a zero handle, so
  /// isEqual(null) hands the native side a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(Phong obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Covers wrappers that are never disposed explicitly, releasing the native object through the
  /// same logic as Dispose.
  /// </summary>
  ~Phong() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // The native object is gone after Dispose(true), so the finalizer no longer needs to run.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Serializes concurrent Dispose calls on the same wrapper so the native delete cannot race
    // with itself.
    lock(this) {
      // A zero handle means the wrapper is already disposed, so repeated Dispose calls do nothing.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          // Cleared before deleting so that any later call sees no ownership.
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_Phong(swigCPtr);
        }
        // The handle is zeroed whether or not the object was owned, so later native calls through
        // this wrapper receive a null pointer.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The native instance is created in the constructor initializer, before the pending-exception
  /// check runs, and the wrapper owns it.
  /// </summary>
  public Phong() : this(kgeoPINVOKE.new_Phong__SWIG_0(), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public Phong(LANDALIA.klib.kgeo.Color color) : this(kgeoPINVOKE.new_Phong__SWIG_1(LANDALIA.klib.kgeo.Color.getCPtr(color)), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Color arguments are passed by their native handles and the scalars by value.
  /// </summary>
  public Phong(LANDALIA.klib.kgeo.Color emission, LANDALIA.klib.kgeo.Color ambient, LANDALIA.klib.kgeo.Color diffuse, LANDALIA.klib.kgeo.Color reflective, double reflectivity, LANDALIA.klib.kgeo.Color specular, double shininess, LANDALIA.klib.kgeo.Color transparent, double transparency, double indexOfRefraction) : this(kgeoPINVOKE.new_Phong__SWIG_2(LANDALIA.klib.kgeo.Color.getCPtr(emission), LANDALIA.klib.kgeo.Color.getCPtr(ambient), LANDALIA.klib.kgeo.Color.getCPtr(diffuse), LANDALIA.klib.kgeo.Color.getCPtr(reflective), reflectivity, LANDALIA.klib.kgeo.Color.getCPtr(specular), shininess, LANDALIA.klib.kgeo.Color.getCPtr(transparent), transparency, indexOfRefraction), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike the constructors, createRef returns null instead of a wrapper when the native call
  /// yields a zero pointer.
  /// </summary>
  public static Phong createRef() {
    IntPtr cPtr = kgeoPINVOKE.Phong_createRef__SWIG_0();
    Phong ret = cPtr == IntPtr.Zero ? null : new Phong(cPtr, true);
    // The check follows wrapper construction, so on a pending exception the new wrapper is not
    // returned and is left to its finalizer.
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Phong createRef(LANDALIA.klib.kgeo.Color color) {
    IntPtr cPtr = kgeoPINVOKE.Phong_createRef__SWIG_1(LANDALIA.klib.kgeo.Color.getCPtr(color));
    Phong ret = cPtr == IntPtr.Zero ? null : new Phong(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Phong createRef(LANDALIA.klib.kgeo.Color emission, LANDALIA.klib.kgeo.Color ambient, LANDALIA.klib.kgeo.Color diffuse, LANDALIA.klib.kgeo.Color reflective, double reflectivity, LANDALIA.klib.kgeo.Color specular, double shininess, LANDALIA.klib.kgeo.Color transparent, double transparency, double indexOfRefraction) {
    IntPtr cPtr = kgeoPINVOKE.Phong_createRef__SWIG_2(LANDALIA.klib.kgeo.Color.getCPtr(emission), LANDALIA.klib.kgeo.Color.getCPtr(ambient), LANDALIA.klib.kgeo.Color.getCPtr(diffuse), LANDALIA.klib.kgeo.Color.getCPtr(reflective), reflectivity, LANDALIA.klib.kgeo.Color.getCPtr(specular), shininess, LANDALIA.klib.kgeo.Color.getCPtr(transparent), transparency, indexOfRefraction);
    Phong ret = cPtr == IntPtr.Zero ? null : new Phong(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each call builds a new Color wrapper, constructed with ownership true, around the pointer the
  /// native getter returns, or returns null for a zero pointer.
  /// </summary>
  public Color getColor() {
    IntPtr cPtr = kgeoPINVOKE.Phong_getColor(swigCPtr);
    Color ret = cPtr == IntPtr.Zero ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Color getEmissionColor() {
    IntPtr cPtr = kgeoPINVOKE.Phong_getEmissionColor(swigCPtr);
    Color ret = cPtr == IntPtr.Zero ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Color getAmbientColor() {
    IntPtr cPtr = kgeoPINVOKE.Phong_getAmbientColor(swigCPtr);
    Color ret = cPtr == IntPtr.Zero ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Color getDiffuseColor() {
    IntPtr cPtr = kgeoPINVOKE.Phong_getDiffuseColor(swigCPtr);
    Color ret = cPtr == IntPtr.Zero ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Color getReflectiveColor() {
    IntPtr cPtr = kgeoPINVOKE.Phong_getReflectiveColor(swigCPtr);
    Color ret = cPtr == IntPtr.Zero ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Scalar getters return the native double directly, and no wrapper is built.
  /// </summary>
  public double getReflectivity() {
    double ret = kgeoPINVOKE.Phong_getReflectivity(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Color getSpecularColor() {
    IntPtr cPtr = kgeoPINVOKE.Phong_getSpecularColor(swigCPtr);
    Color ret = cPtr == IntPtr.Zero ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getShininess() {
    double ret = kgeoPINVOKE.Phong_getShininess(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Color getTransparentColor() {
    IntPtr cPtr = kgeoPINVOKE.Phong_getTransparentColor(swigCPtr);
    Color ret = cPtr == IntPtr.Zero ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getTransparency() {
    double ret = kgeoPINVOKE.Phong_getTransparency(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getIndexOfRefraction() {
    double ret = kgeoPINVOKE.Phong_getIndexOfRefraction(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The comparison is done natively; passing null sends a zero handle.
  /// </summary>
  public bool isEqual(Phong phong) {
    bool ret = kgeoPINVOKE.Phong_isEqual(swigCPtr, Phong.getCPtr(phong));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
