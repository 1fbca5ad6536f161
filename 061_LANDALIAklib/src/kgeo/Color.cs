/*
 * Color wraps a native color object reached through a handle, and every operation on it is a call
 * into kgeoPINVOKE. Constructors and static factories ask the native side for a new color, wrap
 * the returned pointer as owned, and then rethrow any native error left in SWIGPendingException.
 * Getters and comparisons pass swigCPtr back to native code. Dispose or the finalizer deletes the
 * native color at most once and then zeroes the handle.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kgeo {

public class Color : IDisposable {
  /// <summary>
  /// This is the native pointer, wrapped with this object so the wrapper stays reachable while each
  /// native call runs. It is zeroed on dispose, and that zero value is what marks the wrapper as
  /// released.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// This is true when this wrapper must delete the native color. It is cleared before the delete
  /// so that a later Dispose or the finalizer cannot delete the object a second time.
  /// </summary>
  private bool swigCMemOwnBase;

  /// <summary>
  /// This adopts an existing native pointer, and cMemoryOwn decides whether Dispose frees it. A
  /// zero pointer makes the wrapper start out released, so Dispose skips it.
  /// </summary>
  internal Color(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// For a null Color this gives a zero handle, so native calls receive a null pointer and the code
  /// never dereferences a null wrapper.
  /// </summary>
  internal static HandleRef getCPtr(Color obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// This runs only when Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~Color() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock stops two callers from both passing the zero check. The handle is reset even when the
  /// object is not owned, so later calls pass a zero pointer and never reach a freed object.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_Color(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Each public constructor creates the native color, adopts it as owned through the internal
  /// constructor, and only then checks for a pending native error. If there is one, the exception
  /// is thrown after the wrapper already holds the pointer.
  /// </summary>
  public Color() : this(kgeoPINVOKE.new_Color__SWIG_0(), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// rgbAlpha is passed by its handle, and no length check happens on this side.
  /// </summary>
  public Color(DoubleVector rgbAlpha) : this(kgeoPINVOKE.new_Color__SWIG_1(DoubleVector.getCPtr(rgbAlpha)), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public Color(double red, double green, double blue, double alpha) : this(kgeoPINVOKE.new_Color__SWIG_2(red, green, blue, alpha), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each createRef overload returns null when the native call yields a zero pointer. Otherwise it
  /// returns an owning wrapper, just as the constructors do.
  /// </summary>
  public static Color createRef() {
    IntPtr cPtr = kgeoPINVOKE.Color_createRef__SWIG_0();
    Color ret = (cPtr == IntPtr.Zero) ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Color createRef(double red, double green, double blue, double alpha) {
    IntPtr cPtr = kgeoPINVOKE.Color_createRef__SWIG_1(red, green, blue, alpha);
    Color ret = (cPtr == IntPtr.Zero) ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Color createRef(double red, double green, double blue) {
    IntPtr cPtr = kgeoPINVOKE.Color_createRef__SWIG_2(red, green, blue);
    Color ret = (cPtr == IntPtr.Zero) ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Color createRef(DoubleVector rgbAlpha) {
    IntPtr cPtr = kgeoPINVOKE.Color_createRef__SWIG_3(DoubleVector.getCPtr(rgbAlpha));
    Color ret = (cPtr == IntPtr.Zero) ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The named colors come in pairs, and each pair uses two native entry points. One takes alpha,
  /// and the other takes no arguments at all.
  /// </summary>
  public static Color red(double alpha) {
    IntPtr cPtr = kgeoPINVOKE.Color_red__SWIG_0(alpha);
    Color ret = (cPtr == IntPtr.Zero) ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Color red() {
    IntPtr cPtr = kgeoPINVOKE.Color_red__SWIG_1();
    Color ret = (cPtr == IntPtr.Zero) ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Color green(double alpha) {
    IntPtr cPtr = kgeoPINVOKE.Color_green__SWIG_0(alpha);
    Color ret = (cPtr == IntPtr.Zero) ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Color green() {
    IntPtr cPtr = kgeoPINVOKE.Color_green__SWIG_1();
    Color ret = (cPtr == IntPtr.Zero) ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Color blue(double alpha) {
    IntPtr cPtr = kgeoPINVOKE.Color_blue__SWIG_0(alpha);
    Color ret = (cPtr == IntPtr.Zero) ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Color blue() {
    IntPtr cPtr = kgeoPINVOKE.Color_blue__SWIG_1();
    Color ret = (cPtr == IntPtr.Zero) ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Color orange(double alpha) {
    IntPtr cPtr = kgeoPINVOKE.Color_orange__SWIG_0(alpha);
    Color ret = (cPtr == IntPtr.Zero) ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Color orange() {
    IntPtr cPtr = kgeoPINVOKE.Color_orange__SWIG_1();
    Color ret = (cPtr == IntPtr.Zero) ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// value, min and max reach native code as given, with no range or order check here. For example,
  /// min 10 and max 0 are forwarded unchanged.
  /// </summary>
  public static Color mapValue2RainbowColor(double value, double min, double max, double alpha) {
    IntPtr cPtr = kgeoPINVOKE.Color_mapValue2RainbowColor__SWIG_0(value, min, max, alpha);
    Color ret = (cPtr == IntPtr.Zero) ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This overload omits alpha and calls its own native entry point, not the four-argument one.
  /// </summary>
  public static Color mapValue2RainbowColor(double value, double min, double max) {
    IntPtr cPtr = kgeoPINVOKE.Color_mapValue2RainbowColor__SWIG_1(value, min, max);
    Color ret = (cPtr == IntPtr.Zero) ? null : new Color(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The component getters read through swigCPtr. After Dispose that handle is zero, and native
  /// code receives the zero pointer.
  /// </summary>
  public double getRed() {
    double ret = kgeoPINVOKE.Color_getRed(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getGreen() {
    double ret = kgeoPINVOKE.Color_getGreen(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getBlue() {
    double ret = kgeoPINVOKE.Color_getBlue(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getAlpha() {
    double ret = kgeoPINVOKE.Color_getAlpha(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null color is sent as a zero handle by way of getCPtr.
  /// </summary>
  public bool isEqual(Color color) {
    bool ret = kgeoPINVOKE.Color_isEqual(swigCPtr, Color.getCPtr(color));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The returned Vector3i is built with ownership true, so disposing it frees the native result.
  /// </summary>
  public klib.kcore.Vector3i getPclRgb() {
    klib.kcore.Vector3i ret = new klib.kcore.Vector3i(kgeoPINVOKE.Color_getPclRgb(swigCPtr), true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This vector is wrapped with ownership false, so disposing the returned DoubleVector does not
  /// delete the native vector it points to.
  /// </summary>
  public DoubleVector getRGBAlpha() {
    DoubleVector ret = new DoubleVector(kgeoPINVOKE.Color_getRGBAlpha(swigCPtr), false);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
