/*
 * Wraps the native kqhull library's error and string callbacks. Two helper classes register
 * managed delegates with the native side in their static constructors, and the static fields that
 * create them trigger that registration. A native error calls one of the SetPending methods, which
 * stores a managed exception for the current thread in SWIGPendingException. Wrapper code then
 * takes it with Retrieve after the native call returns and throws it. Each new pending exception
 * chains any one still stored, so several native errors in one call end up as one exception.
 */
namespace LANDALIA.klib.kqhull {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Entry points of the native kqhull library. Native code reports C++ exceptions through the
/// registered callbacks; they are held as pending and rethrown by the wrapper after the call returns.
/// </summary>
internal partial class kqhullPINVOKE {

  protected class SWIGExceptionHelper {

    public delegate void ExceptionDelegate(string message);
    public delegate void ExceptionArgumentDelegate(string message, string paramName);

    /// <summary>
    /// The delegates live in static fields so they stay reachable for as long as native code holds
    /// function pointers to them; a collected delegate would leave native code calling into freed
    /// memory.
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

    static ExceptionArgumentDelegate argumentDelegate = SetPendingArgumentException;
    static ExceptionArgumentDelegate argumentNullDelegate = SetPendingArgumentNullException;
    static ExceptionArgumentDelegate argumentOutOfRangeDelegate = SetPendingArgumentOutOfRangeException;

    /// <summary>
    /// The native side matches these pointers by position, so the parameter order must stay the
    /// same as in its registration function.
    /// </summary>
    [DllImport("kqhull", EntryPoint="SWIGRegisterExceptionCallbacks_kqhull")]
    public static extern void SWIGRegisterExceptionCallbacks_kqhull(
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

    [DllImport("kqhull", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_kqhull")]
    public static extern void SWIGRegisterExceptionCallbacksArgument_kqhull(
                                ExceptionArgumentDelegate argumentDelegate,
                                ExceptionArgumentDelegate argumentNullDelegate,
                                ExceptionArgumentDelegate argumentOutOfRangeDelegate);

    /// <summary>
    /// Each setter first takes any exception still pending on this thread and makes it the inner
    /// exception of the new one, which also clears the slot so Set does not throw its fatal error.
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

    static void SetPendingArgumentException(string message, string paramName) {
      SWIGPendingException.Set(new ArgumentException(message, paramName, SWIGPendingException.Retrieve()));
    }
    static void SetPendingArgumentNullException(string message, string paramName) {
      // These two exception types are built from parameter name and message with no inner
      // exception, so an earlier pending exception survives only as text, for example "bad size
      // Inner Exception: out of memory".
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      SWIGPendingException.Set(new ArgumentNullException(paramName, message));
    }
    static void SetPendingArgumentOutOfRangeException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      SWIGPendingException.Set(new ArgumentOutOfRangeException(paramName, message));
    }

    static SWIGExceptionHelper() {
      SWIGRegisterExceptionCallbacks_kqhull(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate,
                                 invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate,
                                 outOfMemoryDelegate, overflowDelegate, systemDelegate);
      SWIGRegisterExceptionCallbacksArgument_kqhull(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
    }
  }

  /// <summary>
  /// Never read; creating it only makes the static constructor above run and register the
  /// callbacks.
  /// </summary>
  protected static SWIGExceptionHelper swigExceptionHelper = new SWIGExceptionHelper();

  /// <summary>
  /// One pending exception per thread; a second one set before the first is retrieved is a
  /// programming error in the wrapper.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// ThreadStatic gives each thread its own slot, so an error raised during one thread's native
    /// call is rethrown on that thread.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException = null;
    /// <summary>
    /// Shared by all threads and changed only under exceptionsLock; Pending and Retrieve check it
    /// before reading the thread-static slot.
    /// </summary>
    private static int numExceptionsPending = 0;
    private static readonly object exceptionsLock = new object();

    public static bool Pending {
      get {
        bool pending = false;
        if (numExceptionsPending > 0)
          if (pendingException != null)
            pending = true;
        return pending;
      }
    }

    public static void Set(Exception e) {
      // A second Set before Retrieve means the earlier exception was never thrown; the old one
      // goes into the message, the new one becomes the inner exception, and the slot keeps the old
      // exception.
      if (pendingException != null)
        throw new ApplicationException("FATAL: An earlier pending exception from unmanaged code was missed and thus not thrown (" + pendingException.ToString() + ")", e);
      pendingException = e;
      lock(exceptionsLock) {
        numExceptionsPending++;
      }
    }

    /// <summary>
    /// Returns null when nothing is pending for this thread; otherwise it hands the exception back
    /// once, clearing the slot and decrementing the count, so a second call returns null.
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

    public delegate string SWIGStringDelegate(string message);
    static SWIGStringDelegate stringDelegate = CreateString;

    [DllImport("kqhull", EntryPoint="SWIGRegisterStringCallback_kqhull")]
    public static extern void SWIGRegisterStringCallback_kqhull(SWIGStringDelegate stringDelegate);

    /// <summary>
    /// The marshaller has already turned the native character pointer into a managed string, so the
    /// callback only hands that string back to native code.
    /// </summary>
    static string CreateString(string cString) {
      return cString;
    }

    static SWIGStringHelper() {
      SWIGRegisterStringCallback_kqhull(stringDelegate);
    }
  }

  /// <summary>
  /// Never read; like swigExceptionHelper, it exists to run the static constructor that registers
  /// the string callback.
  /// </summary>
  static protected SWIGStringHelper swigStringHelper = new SWIGStringHelper();

}

}
