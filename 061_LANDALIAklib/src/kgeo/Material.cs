/*
 * Wraps a native material that combines a Phong colour effect, drawing parameters and a physics
 * material. Instances come from the two constructors or from static factories. These are createRef
 * overloads taking nothing, a Color, a Phong, a PhysicsMaterial or both, plus preset red, green,
 * blue and orange materials with an optional alpha. Every factory and getter wraps a non-zero
 * native pointer in an owning managed object and returns null for a zero pointer, then rethrows
 * any exception kgeoPINVOKE left pending. Unlike Line and LineSet it has no managed base class, so
 * it has its own finalizer and a single handle to free.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

public class Material : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Set from the constructor argument; Dispose deletes the native material only while this is
  /// true.
  /// </summary>
  private bool swigCMemOwnBase;

  internal Material(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null Material becomes a zero handle, which is also what isEqual passes for a null argument.
  /// </summary>
  internal static HandleRef getCPtr(Material obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs Dispose(false) only for objects that were never disposed explicitly, since Dispose()
  /// suppresses it.
  /// </summary>
  ~Material() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Holds the instance lock so concurrent callers cannot both reach delete_Material. The flag is
  /// cleared before the call and the handle is zeroed afterwards.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_Material(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public Material() : this(kgeoPINVOKE.new_Material__SWIG_0(), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Both arguments are passed by handle; a null argument becomes a zero handle.
  /// </summary>
  public Material(Phong colorEffect, PhysicsMaterial physicsMaterial) : this(kgeoPINVOKE.new_Material__SWIG_1(Phong.getCPtr(colorEffect), PhysicsMaterial.getCPtr(physicsMaterial)), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The parameterless constructor and this overload both give an owning wrapper, but only
  /// createRef can return null, for a zero pointer.
  /// </summary>
  public static Material createRef() {
    IntPtr cPtr = kgeoPINVOKE.Material_createRef__SWIG_0();
    Material ret = (cPtr == IntPtr.Zero) ? null : new Material(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Material createRef(Color color) {
    IntPtr cPtr = kgeoPINVOKE.Material_createRef__SWIG_1(Color.getCPtr(color));
    Material ret = (cPtr == IntPtr.Zero) ? null : new Material(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Material createRef(Phong colorEffect) {
    IntPtr cPtr = kgeoPINVOKE.Material_createRef__SWIG_2(Phong.getCPtr(colorEffect));
    Material ret = (cPtr == IntPtr.Zero) ? null : new Material(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Material createRef(Phong colorEffect, PhysicsMaterial physicsMaterial) {
    IntPtr cPtr = kgeoPINVOKE.Material_createRef__SWIG_3(Phong.getCPtr(colorEffect), PhysicsMaterial.getCPtr(physicsMaterial));
    Material ret = (cPtr == IntPtr.Zero) ? null : new Material(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Material createRef(PhysicsMaterial physicsMaterial) {
    IntPtr cPtr = kgeoPINVOKE.Material_createRef__SWIG_4(PhysicsMaterial.getCPtr(physicsMaterial));
    Material ret = (cPtr == IntPtr.Zero) ? null : new Material(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The alpha value is passed straight through. The overload without it calls a separate native
  /// function that takes no alpha at all.
  /// </summary>
  public static Material red(double alpha) {
    IntPtr cPtr = kgeoPINVOKE.Material_red__SWIG_0(alpha);
    Material ret = (cPtr == IntPtr.Zero) ? null : new Material(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Material red() {
    IntPtr cPtr = kgeoPINVOKE.Material_red__SWIG_1();
    Material ret = (cPtr == IntPtr.Zero) ? null : new Material(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Material green(double alpha) {
    IntPtr cPtr = kgeoPINVOKE.Material_green__SWIG_0(alpha);
    Material ret = (cPtr == IntPtr.Zero) ? null : new Material(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Material green() {
    IntPtr cPtr = kgeoPINVOKE.Material_green__SWIG_1();
    Material ret = (cPtr == IntPtr.Zero) ? null : new Material(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Material blue(double alpha) {
    IntPtr cPtr = kgeoPINVOKE.Material_blue__SWIG_0(alpha);
    Material ret = (cPtr == IntPtr.Zero) ? null : new Material(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Material blue() {
    IntPtr cPtr = kgeoPINVOKE.Material_blue__SWIG_1();
    Material ret = (cPtr == IntPtr.Zero) ? null : new Material(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Material orange(double alpha) {
    IntPtr cPtr = kgeoPINVOKE.Material_orange__SWIG_0(alpha);
    Material ret = (cPtr == IntPtr.Zero) ? null : new Material(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Material orange() {
    IntPtr cPtr = kgeoPINVOKE.Material_orange__SWIG_1();
    Material ret = (cPtr == IntPtr.Zero) ? null : new Material(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The returned pointer is wrapped with ownership set, the same as the factory results; null
  /// stands for a zero pointer.
  /// </summary>
  public Phong getColorEffect() {
    IntPtr cPtr = kgeoPINVOKE.Material_getColorEffect(swigCPtr);
    Phong ret = (cPtr == IntPtr.Zero) ? null : new Phong(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null colorEffect reaches the native setter as a zero handle.
  /// </summary>
  public void setColorEffect(Phong colorEffect) {
    kgeoPINVOKE.Material_setColorEffect(swigCPtr, Phong.getCPtr(colorEffect));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns an owning DrawingParameters wrapper, or null when the native getter gives back a zero
  /// pointer.
  /// </summary>
  public DrawingParameters getDrawingParameters() {
    IntPtr cPtr = kgeoPINVOKE.Material_getDrawingParameters(swigCPtr);
    DrawingParameters ret = (cPtr == IntPtr.Zero) ? null : new DrawingParameters(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null drawingParameters is passed as a zero handle.
  /// </summary>
  public void setDrawingParameters(DrawingParameters drawingParameters) {
    kgeoPINVOKE.Material_setDrawingParameters(swigCPtr, DrawingParameters.getCPtr(drawingParameters));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// There is no matching setter here; the physics material is set only through a constructor or a
  /// createRef overload.
  /// </summary>
  public PhysicsMaterial getPhysicsMaterial() {
    IntPtr cPtr = kgeoPINVOKE.Material_getPhysicsMaterial(swigCPtr);
    PhysicsMaterial ret = (cPtr == IntPtr.Zero) ? null : new PhysicsMaterial(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isEqual(Material material) {
    // The comparison itself is done natively; only the two handles cross over.
    bool ret = kgeoPINVOKE.Material_isEqual(swigCPtr, getCPtr(material));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
}
