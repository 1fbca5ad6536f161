/*
 * Wraps a native logger, 3x3 matrix, int/double pair and quaternion in managed classes that each
 * hold a HandleRef to a native instance and a flag saying whether the wrapper owns it. Every
 * public constructor, method and property accessor forwards to a kcorePINVOKE entry point with
 * that handle, then checks kcorePINVOKE.SWIGPendingException and rethrows any exception recorded
 * during the native call. Native objects that come back as results are wrapped with ownership
 * true, so each returned Matrix3x3, Vector3 or Quaterniond frees its native memory when disposed
 * or finalized. Disposal deletes the native object only when the wrapper owns it, then zeroes the
 * handle. Logger is obtained through getInstance and configured by passing an Options wrapper to
 * the static init.
 */
namespace LANDALIA.klib.kcore {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Handle to a native logger; unlike the other wrappers here it has no swigRelease, so its
/// ownership cannot be handed back to native code through this class.
/// </summary>
public class Logger : IDisposable {
  /// <summary>
  /// HandleRef keeps this wrapper reachable for the duration of each native call that uses the
  /// pointer, so the finalizer cannot delete the native object mid-call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose calls delete_Logger on the native object; when false, disposal only forgets
  /// the pointer and leaves the native logger alive.
  /// </summary>
  private bool swigCMemOwnBase;

  /// <summary>
  /// Internal, so only this assembly can wrap a raw pointer; cMemoryOwn decides whether this
  /// wrapper is responsible for freeing it.
  /// </summary>
  internal Logger(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Used when a Logger must be passed to native code; a null Logger becomes a zero handle instead
  /// of throwing a NullReferenceException.
  /// </summary>
  internal static HandleRef getCPtr(Logger obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was never called, because Dispose suppresses finalization; it performs
  /// the same release.
  /// </summary>
  ~Logger() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Suppressing finalization after the release keeps the finalizer from running Dispose on an
    // already cleared handle.
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The disposing argument is not read, so explicit and finalizer disposal follow the same path.
  /// Clearing the flag before delete_Logger and zeroing the handle afterwards make a repeated call
  /// a no-op: it finds IntPtr.Zero and skips the delete.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    // Locking on the wrapper serializes concurrent Dispose calls on one instance, so the
    // check-and-clear of the handle lets the native delete run at most once.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kcorePINVOKE.delete_Logger(swigCPtr);
        }
        // Zeroed even when the wrapper is not an owner, so later method calls pass a null native
        // pointer rather than one that may have been freed.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// A zero pointer from native code yields null; any other pointer is wrapped with ownership true,
  /// so disposing the returned Logger calls delete_Logger on it.
  /// </summary>
  public static Logger getInstance() {
    IntPtr cPtr = kcorePINVOKE.Logger_getInstance();
    Logger ret = (cPtr == IntPtr.Zero) ? null : new Logger(cPtr, true);
    // The pending check comes after the wrapper is built; when it throws, that wrapper is never
    // returned and only its finalizer releases it.
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Static configuration step; a null options argument is passed as a zero handle, and the native
  /// boolean result is returned unchanged.
  /// </summary>
  public static bool init(Logger.Options options) {
    bool ret = kcorePINVOKE.Logger_init(Logger.Options.getCPtr(options));
    // Native failures are only recorded in SWIGPendingException during the call; without this
    // check the caller would get whatever value the call returned and never see the error.
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each of these string queries asks the native logger at call time; the wrapper caches nothing,
  /// so results follow any change made natively.
  /// </summary>
  public string getLoggingDirectory() {
    string ret = kcorePINVOKE.Logger_getLoggingDirectory(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getLogChannelName() {
    string ret = kcorePINVOKE.Logger_getLogChannelName(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The path is passed to native code and its answer returned; the conversion to a file name
  /// happens entirely on the native side.
  /// </summary>
  public string pathToFilename(string path) {
    string ret = kcorePINVOKE.Logger_pathToFilename(swigCPtr, path);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getFullPathFilename() {
    string ret = kcorePINVOKE.Logger_getFullPathFilename(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getLogFilename() {
    string ret = kcorePINVOKE.Logger_getLogFilename(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Integer overload: name and value go to native code in one call, and the int it returns is the
  /// only result exposed.
  /// </summary>
  public int setGetAttribute(string name, int value) {
    int ret = kcorePINVOKE.Logger_setGetAttribute__SWIG_0(swigCPtr, name, value);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// String overload; C# picks between the two by the static type of value, so "5" goes here while
  /// 5 goes to the int version.
  /// </summary>
  public string setGetAttribute(string name, string value) {
    string ret = kcorePINVOKE.Logger_setGetAttribute__SWIG_1(swigCPtr, name, value);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The level crosses the boundary as its underlying int, e.g. LogLevel.warning is sent as 3.
  /// </summary>
  public void setMinSeverityLevel(LogLevel minSeverityLevel) {
    kcorePINVOKE.Logger_setMinSeverityLevel(swigCPtr, (int)minSeverityLevel);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public LogLevel getMinSeverityLevel() {
    // Casting the returned int to LogLevel does not validate it: a native value of 7 would give a
    // LogLevel that matches no named member.
    LogLevel ret = (LogLevel)kcorePINVOKE.Logger_getMinSeverityLevel(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Native options record handed to Logger.init; each property reads or writes the native field
  /// directly, so there is no managed copy to keep in sync.
  /// </summary>
  public class Options : IDisposable {
    private HandleRef swigCPtr;
    /// <summary>
    /// True when Dispose must call delete_Logger_Options; swigRelease clears it when the native
    /// object is handed off.
    /// </summary>
    protected bool swigCMemOwn;

    internal Options(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(Logger.Options obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    /// <summary>
    /// Hands the native object off: throws ApplicationException when this wrapper is not the owner,
    /// otherwise clears the flag so the following Dispose only zeroes the handle without deleting,
    /// and returns the original pointer. The wrapper cannot be used afterwards. A null argument
    /// yields a zero handle.
    /// </summary>
    internal static HandleRef swigRelease(Logger.Options obj) {
      if (obj != null) {
        if (!obj.swigCMemOwn)
          throw new ApplicationException("Cannot release ownership as memory is not owned");
        // Captured before Dispose, because Dispose replaces swigCPtr with a zero handle.
        HandleRef ptr = obj.swigCPtr;
        obj.swigCMemOwn = false;
        obj.Dispose();
        return ptr;
      } else {
        return new HandleRef(null, IntPtr.Zero);
      }
    }

    ~Options() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Same release sequence as Logger.Dispose, deleting through delete_Logger_Options only when
    /// owned.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if (swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            kcorePINVOKE.delete_Logger_Options(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    /// <summary>
    /// Each setter writes into the native record and each getter reads it back; both check for a
    /// pending native exception before returning.
    /// </summary>
    public bool useConsoleOutput {
      set {
        kcorePINVOKE.Logger_Options_useConsoleOutput_set(swigCPtr, value);
        if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        bool ret = kcorePINVOKE.Logger_Options_useConsoleOutput_get(swigCPtr);
        if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    public bool useFileOutput {
      set {
        kcorePINVOKE.Logger_Options_useFileOutput_set(swigCPtr, value);
        if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        bool ret = kcorePINVOKE.Logger_Options_useFileOutput_get(swigCPtr);
        if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    public bool useFileRotation {
      set {
        kcorePINVOKE.Logger_Options_useFileRotation_set(swigCPtr, value);
        if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        bool ret = kcorePINVOKE.Logger_Options_useFileRotation_get(swigCPtr);
        if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Typed uint, so negative values cannot be expressed from C#; the unit and limits are decided
    /// natively.
    /// </summary>
    public uint maxFileSize {
      set {
        kcorePINVOKE.Logger_Options_maxFileSize_set(swigCPtr, value);
        if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        uint ret = kcorePINVOKE.Logger_Options_maxFileSize_get(swigCPtr);
        if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Also uint; the wrapper accepts zero or any other value without checks and leaves its meaning
    /// to native code.
    /// </summary>
    public uint maxNumFiles {
      set {
        kcorePINVOKE.Logger_Options_maxNumFiles_set(swigCPtr, value);
        if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        uint ret = kcorePINVOKE.Logger_Options_maxNumFiles_get(swigCPtr);
        if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// The string is sent to or fetched from the native field on every access; the wrapper stores
    /// nothing itself.
    /// </summary>
    public string logDir {
      set {
        kcorePINVOKE.Logger_Options_logDir_set(swigCPtr, value);
        if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        string ret = kcorePINVOKE.Logger_Options_logDir_get(swigCPtr);
        if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    public string logHistoryDir {
      set {
        kcorePINVOKE.Logger_Options_logHistoryDir_set(swigCPtr, value);
        if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        string ret = kcorePINVOKE.Logger_Options_logHistoryDir_get(swigCPtr);
        if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Kept natively as an int, e.g. LogLevel.error as 4; the getter casts back with no range
    /// check.
    /// </summary>
    public LogLevel minSeverityLevel {
      set {
        kcorePINVOKE.Logger_Options_minSeverityLevel_set(swigCPtr, (int)value);
        if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        LogLevel ret = (LogLevel)kcorePINVOKE.Logger_Options_minSeverityLevel_get(swigCPtr);
        if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Creates a native options record and wraps it as owner, so it lives until this wrapper is
    /// disposed or finalized; the pending check runs after the chained constructor has stored the
    /// pointer.
    /// </summary>
    public Options() : this(kcorePINVOKE.new_Logger_Options(), true) {
      if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    }

  }

  /// <summary>
  /// Values are explicit because they cross the native boundary as ints: renumbering them would
  /// change which level native code receives.
  /// </summary>
  public enum LogLevel {
    trace = 0,
    debug = 1,
    info = 2,
    warning = 3,
    error = 4,
    fatal = 5
  }

}

}
namespace LANDALIA.klib.kcore {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Owned or borrowed handle to a native 3x3 matrix of doubles; element access, row and column
/// extraction, inversion and vector multiplication all run natively.
/// </summary>
public class Matrix3x3 : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Matrix3x3(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Matrix3x3 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Same ownership hand-off as Options.swigRelease: throws when not owned, otherwise returns the
  /// pointer and leaves this wrapper with a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(Matrix3x3 obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~Matrix3x3() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Deletes through delete_Matrix3x3 only when owned, then zeroes the handle so a repeated call
  /// does nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kcorePINVOKE.delete_Matrix3x3(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Default construction; the starting element values are decided by native code.
  /// </summary>
  public Matrix3x3() : this(kcorePINVOKE.new_Matrix3x3__SWIG_0(), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Converts a quaternion natively; a null quat is passed as a zero handle.
  /// </summary>
  public Matrix3x3(Quaterniond quat) : this(kcorePINVOKE.new_Matrix3x3__SWIG_1(Quaterniond.getCPtr(quat)), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The nine values are passed in parameter order r11 to r33 and can be read back with the
  /// matching getR accessors.
  /// </summary>
  public Matrix3x3(double r11, double r12, double r13, double r21, double r22, double r23, double r31, double r32, double r33) : this(kcorePINVOKE.new_Matrix3x3__SWIG_2(r11, r12, r13, r21, r22, r23, r31, r32, r33), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The three vectors are passed by handle; whether they become rows or columns is decided
  /// natively.
  /// </summary>
  public Matrix3x3(Vector3 vec_x, Vector3 vec_y, Vector3 vec_z) : this(kcorePINVOKE.new_Matrix3x3__SWIG_3(Vector3.getCPtr(vec_x), Vector3.getCPtr(vec_y), Vector3.getCPtr(vec_z)), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Lower-case toString does not override Object.ToString, so string interpolation or ToString on
  /// a Matrix3x3 does not call it.
  /// </summary>
  public string toString() {
    string ret = kcorePINVOKE.Matrix3x3_toString(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each getR/setR pair reads or writes one element of the native matrix directly; the wrapper
  /// keeps no copy.
  /// </summary>
  public double getR11() {
    double ret = kcorePINVOKE.Matrix3x3_getR11(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setR11(double r11) {
    kcorePINVOKE.Matrix3x3_setR11(swigCPtr, r11);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public double getR12() {
    double ret = kcorePINVOKE.Matrix3x3_getR12(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setR12(double r12) {
    kcorePINVOKE.Matrix3x3_setR12(swigCPtr, r12);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public double getR13() {
    double ret = kcorePINVOKE.Matrix3x3_getR13(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setR13(double r13) {
    kcorePINVOKE.Matrix3x3_setR13(swigCPtr, r13);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public double getR21() {
    double ret = kcorePINVOKE.Matrix3x3_getR21(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setR21(double r21) {
    kcorePINVOKE.Matrix3x3_setR21(swigCPtr, r21);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public double getR22() {
    double ret = kcorePINVOKE.Matrix3x3_getR22(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setR22(double r22) {
    kcorePINVOKE.Matrix3x3_setR22(swigCPtr, r22);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public double getR23() {
    double ret = kcorePINVOKE.Matrix3x3_getR23(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setR23(double r23) {
    kcorePINVOKE.Matrix3x3_setR23(swigCPtr, r23);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public double getR31() {
    double ret = kcorePINVOKE.Matrix3x3_getR31(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setR31(double r31) {
    kcorePINVOKE.Matrix3x3_setR31(swigCPtr, r31);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public double getR32() {
    double ret = kcorePINVOKE.Matrix3x3_getR32(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setR32(double r32) {
    kcorePINVOKE.Matrix3x3_setR32(swigCPtr, r32);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public double getR33() {
    double ret = kcorePINVOKE.Matrix3x3_getR33(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setR33(double r33) {
    kcorePINVOKE.Matrix3x3_setR33(swigCPtr, r33);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Wraps the returned pointer with ownership true, so disposing the Vector3 deletes that native
  /// vector; the valid range of i is decided by native code.
  /// </summary>
  public Vector3 col(int i) {
    Vector3 ret = new Vector3(kcorePINVOKE.Matrix3x3_col(swigCPtr, i), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same as col but for a row; i is passed through without checks.
  /// </summary>
  public Vector3 row(int i) {
    Vector3 ret = new Vector3(kcorePINVOKE.Matrix3x3_row(swigCPtr, i), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a new owned Matrix3x3 holding the native result; the wrapper adds no handling of its
  /// own for a matrix that has no inverse.
  /// </summary>
  public Matrix3x3 inverse() {
    Matrix3x3 ret = new Matrix3x3(kcorePINVOKE.Matrix3x3_inverse(swigCPtr), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Multiplies this matrix by factor natively and returns an owned Vector3; a null factor is
  /// passed as a zero handle.
  /// </summary>
  public Vector3 multiply(Vector3 factor) {
    Vector3 ret = new Vector3(kcorePINVOKE.Matrix3x3_multiply(swigCPtr, Vector3.getCPtr(factor)), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
namespace LANDALIA.klib.kcore {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Native pair of an int and a double, exposed through first and second properties that act on the
/// native fields.
/// </summary>
public class PairAxisValue : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal PairAxisValue(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PairAxisValue obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(PairAxisValue obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~PairAxisValue() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Release follows the same rule as the other wrappers, using delete_PairAxisValue.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kcorePINVOKE.delete_PairAxisValue(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public PairAxisValue() : this(kcorePINVOKE.new_PairAxisValue__SWIG_0(), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds the native pair directly from the two values.
  /// </summary>
  public PairAxisValue(int first, double second) : this(kcorePINVOKE.new_PairAxisValue__SWIG_1(first, second), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Copy constructor: native code builds a new pair from other's handle, and this wrapper owns
  /// that result.
  /// </summary>
  public PairAxisValue(PairAxisValue other) : this(kcorePINVOKE.new_PairAxisValue__SWIG_2(PairAxisValue.getCPtr(other)), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Read and written on the native pair at each access.
  /// </summary>
  public int first {
    set {
      kcorePINVOKE.PairAxisValue_first_set(swigCPtr, value);
      if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = kcorePINVOKE.PairAxisValue_first_get(swigCPtr);
      if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double second {
    set {
      kcorePINVOKE.PairAxisValue_second_set(swigCPtr, value);
      if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = kcorePINVOKE.PairAxisValue_second_get(swigCPtr);
      if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
namespace LANDALIA.klib.kcore {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Native quaternion with double components, convertible to and from Matrix3x3.
/// </summary>
public class Quaterniond : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Quaterniond(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Quaterniond obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(Quaterniond obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~Quaterniond() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Deletes through delete_Quaterniond only when owned, then zeroes the handle so a repeated call
  /// does nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kcorePINVOKE.delete_Quaterniond(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public Quaterniond() : this(kcorePINVOKE.new_Quaterniond__SWIG_0(), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Component order is w first, then x, y and z.
  /// </summary>
  public Quaterniond(double w, double x, double y, double z) : this(kcorePINVOKE.new_Quaterniond__SWIG_1(w, x, y, z), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Converts a rotation matrix natively; Matrix3x3(Quaterniond) goes the other way.
  /// </summary>
  public Quaterniond(Matrix3x3 rotMat) : this(kcorePINVOKE.new_Quaterniond__SWIG_2(Matrix3x3.getCPtr(rotMat)), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each setter changes one native component; the wrapper does no arithmetic afterwards, so any
  /// constraint across components is left to native code.
  /// </summary>
  public void setW(double w) {
    kcorePINVOKE.Quaterniond_setW(swigCPtr, w);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public double getW() {
    double ret = kcorePINVOKE.Quaterniond_getW(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setX(double x) {
    kcorePINVOKE.Quaterniond_setX(swigCPtr, x);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public double getX() {
    double ret = kcorePINVOKE.Quaterniond_getX(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setY(double y) {
    kcorePINVOKE.Quaterniond_setY(swigCPtr, y);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public double getY() {
    double ret = kcorePINVOKE.Quaterniond_getY(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setZ(double z) {
    kcorePINVOKE.Quaterniond_setZ(swigCPtr, z);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public double getZ() {
    double ret = kcorePINVOKE.Quaterniond_getZ(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Like Matrix3x3.toString, this lower-case method is separate from Object.ToString.
  /// </summary>
  public string toString() {
    string ret = kcorePINVOKE.Quaterniond_toString(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The result is wrapped with ownership true, so the caller should dispose the returned
  /// Quaterniond to free its native object.
  /// </summary>
  public Quaterniond inverse() {
    Quaterniond ret = new Quaterniond(kcorePINVOKE.Quaterniond_inverse(swigCPtr), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
