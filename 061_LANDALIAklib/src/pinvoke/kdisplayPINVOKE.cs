/*
 * Declares the managed entry points into the native kdisplay library and installs the callbacks
 * that native code uses to hand back errors and strings. When kdisplayPINVOKE initializes, the two
 * helper instances run static constructors that pass delegates to native registration functions.
 * After that, a native error inside any call becomes an exception stored for the calling thread in
 * SWIGPendingException. The wrapper that made the call must retrieve that exception and throw it
 * once the extern returns. Display objects go in as HandleRef and come out as raw IntPtr for the
 * caller to wrap, and delete_Display releases them.
 */
namespace LANDALIA.klib.kdisplay {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Entry points of the native kdisplay library. Native code reports C++ exceptions through the
/// registered callbacks; they are held as pending and rethrown by the wrapper after the call returns.
/// </summary>
internal class kdisplayPINVOKE {

  /// <summary>
  /// Holds one delegate per managed exception type and registers them with native code. When a
  /// native call fails, native code calls the matching delegate with a message, plus a parameter
  /// name for argument errors.
  /// </summary>
  protected class SWIGExceptionHelper {

    /// <summary>
    /// Signature for errors that carry only a message; the native text is marshalled into a managed
    /// string on each call.
    /// </summary>
    public delegate void ExceptionDelegate(string message);
    public delegate void ExceptionArgumentDelegate(string message, string paramName);

    /// <summary>
    /// Static fields keep these delegates reachable for the life of the AppDomain. Native code
    /// keeps only the raw function pointers it was given at registration, so a delegate the garbage
    /// collector reclaimed would leave native code calling into released memory.
    /// </summary>
    static ExceptionDelegate applicationDelegate = SetPendingApplicationException;
    static ExceptionDelegate arithmeticDelegate = SetPendingArithmeticException;
    static ExceptionDelegate divideByZeroDelegate = SetPendingDivideByZeroException;
    static ExceptionDelegate indexOutOfRangeDelegate = SetPendingIndexOutOfRangeException;
    static ExceptionDelegate invalidCastDelegate = SetPendingInvalidCastException;
    static ExceptionDelegate invalidOperationDelegate = SetPendingInvalidOperationException;
    static ExceptionDelegate ioDelegate = SetPendingIOException;
    static ExceptionDelegate nullReferenceDelegate = SetPendingNullReferenceException;
    static ExceptionDelegate outOfMemoryDelegate = SetPendingOutOfMemoryException;
    static ExceptionDelegate overflowDelegate = SetPendingOverflowException;
    static ExceptionDelegate systemDelegate = SetPendingSystemException;

    /// <summary>
    /// Argument errors use the two-string signature so that the name of the failing parameter
    /// reaches the managed exception.
    /// </summary>
    static ExceptionArgumentDelegate argumentDelegate = SetPendingArgumentException;
    static ExceptionArgumentDelegate argumentNullDelegate = SetPendingArgumentNullException;
    static ExceptionArgumentDelegate argumentOutOfRangeDelegate = SetPendingArgumentOutOfRangeException;

    /// <summary>
    /// Arguments are matched by position, not by name, so the static constructor must pass the
    /// delegates in exactly this order; swapping two would make native errors surface as the wrong
    /// exception type.
    /// </summary>
    [DllImport("kdisplay", EntryPoint="SWIGRegisterExceptionCallbacks_kdisplay")]
    public static extern void SWIGRegisterExceptionCallbacks_kdisplay(
                                ExceptionDelegate applicationDelegate,
                                ExceptionDelegate arithmeticDelegate,
                                ExceptionDelegate divideByZeroDelegate,
                                ExceptionDelegate indexOutOfRangeDelegate,
                                ExceptionDelegate invalidCastDelegate,
                                ExceptionDelegate invalidOperationDelegate,
                                ExceptionDelegate ioDelegate,
                                ExceptionDelegate nullReferenceDelegate,
                                ExceptionDelegate outOfMemoryDelegate,
                                ExceptionDelegate overflowDelegate,
                                ExceptionDelegate systemExceptionDelegate);

    /// <summary>
    /// The managed method name and the exported symbol place the word Argument differently; only
    /// EntryPoint decides which native function is bound.
    /// </summary>
    [DllImport("kdisplay", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_kdisplay")]
    public static extern void SWIGRegisterExceptionCallbacksArgument_kdisplay(
                                ExceptionArgumentDelegate argumentDelegate,
                                ExceptionArgumentDelegate argumentNullDelegate,
                                ExceptionArgumentDelegate argumentOutOfRangeDelegate);

    /// <summary>
    /// Retrieve runs before Set, so an exception already pending on this thread becomes the
    /// InnerException of the new one instead of making Set throw its FATAL error. For example, a
    /// pending IOException followed by this callback leaves one pending ApplicationException whose
    /// InnerException is that IOException, and the count stays at one.
    /// </summary>
    static void SetPendingApplicationException(string message) {
      SWIGPendingException.Set(new ApplicationException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingArithmeticException(string message) {
      SWIGPendingException.Set(new ArithmeticException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingDivideByZeroException(string message) {
      SWIGPendingException.Set(new DivideByZeroException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingIndexOutOfRangeException(string message) {
      SWIGPendingException.Set(new IndexOutOfRangeException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingInvalidCastException(string message) {
      SWIGPendingException.Set(new InvalidCastException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingInvalidOperationException(string message) {
      SWIGPendingException.Set(new InvalidOperationException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingIOException(string message) {
      SWIGPendingException.Set(new System.IO.IOException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingNullReferenceException(string message) {
      SWIGPendingException.Set(new NullReferenceException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingOutOfMemoryException(string message) {
      SWIGPendingException.Set(new OutOfMemoryException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingOverflowException(string message) {
      SWIGPendingException.Set(new OverflowException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingSystemException(string message) {
      SWIGPendingException.Set(new SystemException(message, SWIGPendingException.Retrieve()));
    }

    /// <summary>
    /// ArgumentException has a (message, paramName, inner) constructor, so an earlier exception is
    /// chained as an object, just as in the message-only handlers.
    /// </summary>
    static void SetPendingArgumentException(string message, string paramName) {
      SWIGPendingException.Set(new ArgumentException(message, paramName, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// ArgumentNullException has no constructor that takes paramName, message and an inner
    /// exception together, so an earlier pending exception survives only as text. With message "x
    /// is null" and a pending exception saying "disk full", the result reads "x is null Inner
    /// Exception: disk full", and InnerException is left null.
    /// </summary>
    static void SetPendingArgumentNullException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      // The argument order here is (paramName, message), the reverse of ArgumentException's
      // (message, paramName).
      SWIGPendingException.Set(new ArgumentNullException(paramName, message));
    }
    /// <summary>
    /// The earlier exception is folded into the message for the same constructor reason as in the
    /// null-argument case.
    /// </summary>
    static void SetPendingArgumentOutOfRangeException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      SWIGPendingException.Set(new ArgumentOutOfRangeException(paramName, message));
    }

    /// <summary>
    /// Runs once, when the type initializes, and is the only place the native error callbacks are
    /// installed; both registrations happen back to back.
    /// </summary>
    static SWIGExceptionHelper() {
      SWIGRegisterExceptionCallbacks_kdisplay(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate,
                                 invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate,
                                 outOfMemoryDelegate, overflowDelegate, systemDelegate);
      SWIGRegisterExceptionCallbacksArgument_kdisplay(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
    }
  }

  /// <summary>
  /// Creating this instance forces the static constructor above to run as part of kdisplayPINVOKE's
  /// type initialization; the instance itself holds no state.
  /// </summary>
  protected static SWIGExceptionHelper swigExceptionHelper = new SWIGExceptionHelper();

  /// <summary>
  /// One pending exception per thread; a second one set before the first is retrieved is a
  /// programming error in the wrapper.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// Each thread has its own slot, so an error reported during a native call is seen only by a
    /// Retrieve on the thread that made the call.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException = null;
    /// <summary>
    /// Unlike the slot, this count is one value shared by all threads and is changed only under
    /// exceptionsLock. Each thread holds at most one pending exception, so the count equals the
    /// number of threads with one waiting.
    /// </summary>
    private static int numExceptionsPending = 0;
    private static readonly object exceptionsLock = new object();

    /// <summary>
    /// True only when the shared count is non-zero and this thread's own slot is occupied. A
    /// non-zero count caused solely by another thread gives false.
    /// </summary>
    public static bool Pending {
      get {
        bool pending = false;
        if (numExceptionsPending > 0)
          if (pendingException != null)
            pending = true;
        return pending;
      }
    }

    /// <summary>
    /// Refuses to overwrite a pending exception. If this thread already holds one, Set throws an
    /// ApplicationException whose message contains the old exception's ToString and whose
    /// InnerException is the new one. In that case the slot and the count are left unchanged.
    /// </summary>
    public static void Set(Exception e) {
      if (pendingException != null)
        throw new ApplicationException("FATAL: An earlier pending exception from unmanaged code was missed and thus not thrown (" + pendingException.ToString() + ")", e);
      pendingException = e;
      lock(exceptionsLock) {
        numExceptionsPending++;
      }
    }

    /// <summary>
    /// Hands back and clears this thread's exception and lowers the shared count. It returns null
    /// when nothing is pending here, which lets the handlers above pass the result straight in as
    /// an InnerException.
    /// </summary>
    public static Exception Retrieve() {
      Exception e = null;
      if (numExceptionsPending > 0) {
        if (pendingException != null) {
          e = pendingException;
          pendingException = null;
          lock(exceptionsLock) {
            numExceptionsPending--;
          }
        }
      }
      return e;
    }
  }

  /// <summary>
  /// Lets native code build managed strings for returned std::string values.
  /// </summary>
  protected class SWIGStringHelper {

    /// <summary>
    /// Native code calls this delegate to obtain a managed string. The parameter already arrives
    /// converted from native text by the marshaller, so CreateString only needs to return it.
    /// </summary>
    public delegate string SWIGStringDelegate(string message);
    /// <summary>
    /// Kept in a static field for the same lifetime reason as the exception delegates.
    /// </summary>
    static SWIGStringDelegate stringDelegate = CreateString;

    [DllImport("kdisplay", EntryPoint="SWIGRegisterStringCallback_kdisplay")]
    public static extern void SWIGRegisterStringCallback_kdisplay(SWIGStringDelegate stringDelegate);

    static string CreateString(string cString) {
      return cString;
    }

    /// <summary>
    /// Registers the string callback once, during type initialization.
    /// </summary>
    static SWIGStringHelper() {
      SWIGRegisterStringCallback_kdisplay(stringDelegate);
    }
  }

  /// <summary>
  /// Follows the same trigger pattern as swigExceptionHelper: the instance exists only to run the
  /// nested static constructor.
  /// </summary>
  static protected SWIGStringHelper swigStringHelper = new SWIGStringHelper();

  /// <summary>
  /// In every instance entry point, jarg1 is the native object the method runs on. HandleRef keeps
  /// the owning managed wrapper reachable until the call returns, so a finalizer cannot release the
  /// object mid-call.
  /// </summary>
  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_delete_Display")]
  public static extern void delete_Display(HandleRef jarg1);

  /// <summary>
  /// String arguments are passed as null-terminated ANSI text under DllImport's default CharSet.
  /// </summary>
  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_add3DLabel")]
  public static extern void Display_add3DLabel(HandleRef jarg1, string jarg2, HandleRef jarg3, double jarg4, HandleRef jarg5, HandleRef jarg6);

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_addLabel")]
  public static extern void Display_addLabel(HandleRef jarg1, string jarg2, int jarg3, int jarg4, float jarg5, HandleRef jarg6, HandleRef jarg7);

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_addLight__SWIG_0")]
  public static extern void Display_addLight__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_addLight__SWIG_1")]
  public static extern void Display_addLight__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_blockAllSignals")]
  public static extern void Display_blockAllSignals(HandleRef jarg1);

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_closeWindow")]
  public static extern void Display_closeWindow(HandleRef jarg1);

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_createDisplayClone")]
  public static extern void Display_createDisplayClone(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// The three createRef overloads have the same parameter lists as the three new_Display
  /// overloads. Each one is a separate exported symbol whose raw IntPtr result the caller must
  /// wrap.
  /// </summary>
  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_createRef__SWIG_0")]
  public static extern IntPtr Display_createRef__SWIG_0(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, string jarg6);

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_createRef__SWIG_1")]
  public static extern IntPtr Display_createRef__SWIG_1(string jarg1);

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_createRef__SWIG_2")]
  public static extern IntPtr Display_createRef__SWIG_2();

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_display")]
  public static extern void Display_display(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_getViewpoint")]
  public static extern void Display_getViewpoint(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// The default-value getters take no handle because they act on no instance. The background color
  /// comes back as a raw pointer, not as a value.
  /// </summary>
  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_getWindowDefaultBackgroundColor")]
  public static extern IntPtr Display_getWindowDefaultBackgroundColor();

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_getWindowDefaultHeight")]
  public static extern int Display_getWindowDefaultHeight();

  /// <summary>
  /// The marshaller converts the returned native text into a managed string.
  /// </summary>
  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_getWindowDefaultName")]
  public static extern string Display_getWindowDefaultName();

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_getWindowDefaultPosX")]
  public static extern int Display_getWindowDefaultPosX();

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_getWindowDefaultPosY")]
  public static extern int Display_getWindowDefaultPosY();

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_getWindowDefaultWidth")]
  public static extern int Display_getWindowDefaultWidth();

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_home")]
  public static extern void Display_home(HandleRef jarg1);

  /// <summary>
  /// There is no MarshalAs attribute, so the result is marshalled as a 4-byte BOOL by default.
  /// </summary>
  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_isWindowOpen")]
  public static extern bool Display_isWindowOpen(HandleRef jarg1);

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_openWindow")]
  public static extern void Display_openWindow(HandleRef jarg1);

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_printAxisDescription")]
  public static extern void Display_printAxisDescription();

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_setBackgroundColor")]
  public static extern void Display_setBackgroundColor(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Position and size are unsigned, so a negative int cast to uint wraps around; -1 arrives as
  /// 4294967295.
  /// </summary>
  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_setDisplayPositionAndSize")]
  public static extern void Display_setDisplayPositionAndSize(HandleRef jarg1, uint jarg2, uint jarg3, uint jarg4, uint jarg5);

  /// <summary>
  /// The two setViewpoint symbols differ only in the trailing bool, which the second one does not
  /// pass.
  /// </summary>
  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_setViewpoint__SWIG_0")]
  public static extern void Display_setViewpoint__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, bool jarg5);

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_setViewpoint__SWIG_1")]
  public static extern void Display_setViewpoint__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_setWindowName")]
  public static extern void Display_setWindowName(HandleRef jarg1, string jarg2);

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_Display_unblockAllSignals")]
  public static extern void Display_unblockAllSignals(HandleRef jarg1);

  /// <summary>
  /// Each new_Display overload returns a raw pointer to a newly built native object. Whoever wraps
  /// that pointer is responsible for deciding whether delete_Display is called on it later.
  /// </summary>
  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_new_Display__SWIG_0")]
  public static extern IntPtr new_Display__SWIG_0(int jarg1, int jarg2, int jarg3, int jarg4, HandleRef jarg5, string jarg6);

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_new_Display__SWIG_1")]
  public static extern IntPtr new_Display__SWIG_1(string jarg1);

  [DllImport("kdisplay", EntryPoint="CSharp_kdisplay_new_Display__SWIG_2")]
  public static extern IntPtr new_Display__SWIG_2();
}

}
