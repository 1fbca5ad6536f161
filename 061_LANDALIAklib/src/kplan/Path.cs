/*
 * Wraps a native path made of via points, plus result fields written onto the path: cost, elapsed
 * time and a result code. Each via point has a configuration, a time and optional blend points.
 * Points are added with addViaPoint, pushFront or pushBack and read back by index with
 * getConfigForVia, getTimeForVia and getBlendPointsForVia. The path can be sampled at a time t or
 * measured, optionally with a Metric. Every member forwards to kplanPINVOKE with this object's
 * handle and then rethrows an exception left pending on the native side.
 */
using System;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class Path : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  /// <summary>
  /// Internal, so only wrappers in this library can adopt a raw pointer. cMemoryOwn decides whether
  /// Dispose frees that pointer.
  /// </summary>
  internal Path(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Path obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Path() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Clearing swigCMemOwnBase before delete_Path, and zeroing the handle afterwards, keep a later
  /// call such as the finalizer after an explicit Dispose from deleting twice.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kplanPINVOKE.delete_Path(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public Path() : this(kplanPINVOKE.new_Path__SWIG_0(), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Copies through the native copy constructor. A null rhs is passed as a zero handle.
  /// </summary>
  public Path(Path rhs) : this(kplanPINVOKE.new_Path__SWIG_1(Path.getCPtr(rhs)), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null rather than a wrapper when the native factory gives a zero pointer. Otherwise the
  /// wrapper owns the new path.
  /// </summary>
  public static Path createRef() {
    IntPtr cPtr = kplanPINVOKE.Path_createRef__SWIG_0();
    Path ret = (cPtr == IntPtr.Zero) ? null : new Path(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Path createRef(Path rhs) {
    IntPtr cPtr = kplanPINVOKE.Path_createRef__SWIG_1(Path.getCPtr(rhs));
    Path ret = (cPtr == IntPtr.Zero) ? null : new Path(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Writes the result into the caller's config rather than returning a new object. This overload
  /// names the interpolator to use; the next one leaves that choice to the native side.
  /// </summary>
  public void sample(double t, Config config, Interpolator interp) {
    kplanPINVOKE.Path_sample__SWIG_0(swigCPtr, t, Config.getCPtr(config), Interpolator.getCPtr(interp));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void sample(double t, Config config) {
    kplanPINVOKE.Path_sample__SWIG_1(swigCPtr, t, Config.getCPtr(config));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint getNumViaPoints() {
    uint ret = kplanPINVOKE.Path_getNumViaPoints(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isEmpty() {
    bool ret = kplanPINVOKE.Path_isEmpty(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The bool comes straight from the native call. Unlike pushFront and pushBack, the caller
  /// supplies the time t here.
  /// </summary>
  public bool addViaPoint(double t, Config config) {
    bool ret = kplanPINVOKE.Path_addViaPoint(swigCPtr, t, Config.getCPtr(config));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool pushFront(Config config) {
    bool ret = kplanPINVOKE.Path_pushFront(swigCPtr, Config.getCPtr(config));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool pushBack(Config config) {
    bool ret = kplanPINVOKE.Path_pushBack(swigCPtr, Config.getCPtr(config));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Measures with the given Metric, for example a Manhattan. The overload without one leaves the
  /// measure to the native side.
  /// </summary>
  public double getLength(LANDALIA.klib.kplan.Metric m) {
    double ret = kplanPINVOKE.Path_getLength__SWIG_0(swigCPtr, Metric.getCPtr(m));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getLength() {
    double ret = kplanPINVOKE.Path_getLength__SWIG_1(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Indexes are unsigned, so negative values cannot be passed; which indexes are valid is decided
  /// natively.
  /// </summary>
  public void deleteViaPoint(uint n) {
    kplanPINVOKE.Path_deleteViaPoint(swigCPtr, n);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clear() {
    kplanPINVOKE.Path_clear(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call returns a new Config wrapper that owns the returned pointer, so disposing it frees
  /// that native object.
  /// </summary>
  public Config getConfigForVia(uint n) {
    Config ret = new Config(kplanPINVOKE.Path_getConfigForVia(swigCPtr, n), true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ConfigVector getBlendPointsForVia(uint n) {
    // Wrapped with ownership true, unlike the vector returned by OMPLAdapter.getGoals.
    ConfigVector ret = new ConfigVector(kplanPINVOKE.Path_getBlendPointsForVia(swigCPtr, n), true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Pairs with getBlendPointsForVia for the same index n.
  /// </summary>
  public void addBlendPointsForVia(uint n, ConfigVector blendPoints) {
    kplanPINVOKE.Path_addBlendPointsForVia(swigCPtr, n, ConfigVector.getCPtr(blendPoints));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public double getTimeForVia(uint n) {
    double ret = kplanPINVOKE.Path_getTimeForVia(swigCPtr, n);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void append(Path path) {
    kplanPINVOKE.Path_append(swigCPtr, Path.getCPtr(path));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each get or set goes straight to the native field, so no managed copy is kept that could drift
  /// out of step.
  /// </summary>
  public double costValue {
    set {
      kplanPINVOKE.Path_costValue_set(swigCPtr, value);
      if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = kplanPINVOKE.Path_costValue_get(swigCPtr);
      if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double elapsedTime {
    set {
      kplanPINVOKE.Path_elapsedTime_set(swigCPtr, value);
      if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = kplanPINVOKE.Path_elapsedTime_get(swigCPtr);
      if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Holds the raw code as an int; getResultString asks the native side for its text.
  /// </summary>
  public int resultCode {
    set {
      kplanPINVOKE.Path_resultCode_set(swigCPtr, value);
      if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = kplanPINVOKE.Path_resultCode_get(swigCPtr);
      if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string getResultString() {
    string ret = kplanPINVOKE.Path_getResultString(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
