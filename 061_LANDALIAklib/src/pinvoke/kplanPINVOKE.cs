/*
 * Binds the native kplan library for managed wrappers. Every static extern forwards to one named
 * export, passes object handles as HandleRef and returns new native objects as raw IntPtr values
 * that this class never tracks. Two nested helpers register callbacks with the library from their
 * static constructors, and static fields force those constructors to run during this class's
 * initialization. The exception callbacks turn a native error report into a .NET exception that is
 * parked per thread in SWIGPendingException, where it waits to be retrieved after the native call.
 * The string callback lets native code hand back managed strings.
 */
namespace LANDALIA.klib.kplan {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Entry points of the native kplan library. Native code reports C++ exceptions through the
/// registered callbacks; they are held as pending and rethrown by the wrapper after the call returns.
/// </summary>
internal partial class kplanPINVOKE {

  /// <summary>
  /// Keeps one delegate per exception kind and passes all of them to the native library once. Each
  /// delegate builds the matching .NET exception and parks it in SWIGPendingException instead of
  /// throwing it across the native frame.
  /// </summary>
  protected class SWIGExceptionHelper {

    /// <summary>
    /// Callback shape for errors that carry only a message. No CharSet is given, so the runtime's
    /// default string rules convert the native text on entry.
    /// </summary>
    public delegate void ExceptionDelegate(string message);
    /// <summary>
    /// Callback shape for argument errors, which also name the offending parameter. Only the three
    /// argument handlers below use it.
    /// </summary>
    public delegate void ExceptionArgumentDelegate(string message, string paramName);

    /// <summary>
    /// Each delegate lives in a static field so it stays reachable while the type is loaded. Native
    /// code holds only a function pointer, and a collected delegate would leave that pointer
    /// calling into freed memory on the next error report.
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
    /// These three go through a separate registration export. They must stay in the order argument,
    /// argument-null, argument-out-of-range that the second call in the static constructor passes.
    /// </summary>
    static ExceptionArgumentDelegate argumentDelegate = SetPendingArgumentException;
    static ExceptionArgumentDelegate argumentNullDelegate = SetPendingArgumentNullException;
    static ExceptionArgumentDelegate argumentOutOfRangeDelegate = SetPendingArgumentOutOfRangeException;

    /// <summary>
    /// Takes the eleven message-only handlers, which native code binds by position. The parameter
    /// order must match the native declaration exactly, because a swap would raise the wrong
    /// exception type with no compile error.
    /// </summary>
    [DllImport("kplan", EntryPoint="SWIGRegisterExceptionCallbacks_kplan")]
    public static extern void SWIGRegisterExceptionCallbacks_kplan(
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
    /// The managed name differs from the export name, and EntryPoint binds it to
    /// SWIGRegisterExceptionArgumentCallbacks_kplan. Renaming the method affects only the static
    /// constructor below, but changing the EntryPoint string breaks the binding.
    /// </summary>
    [DllImport("kplan", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_kplan")]
    public static extern void SWIGRegisterExceptionCallbacksArgument_kplan(
                                ExceptionArgumentDelegate argumentDelegate,
                                ExceptionArgumentDelegate argumentNullDelegate,
                                ExceptionArgumentDelegate argumentOutOfRangeDelegate);

    /// <summary>
    /// Every handler calls Retrieve first, so an exception already pending on this thread becomes
    /// the inner exception of the new one. That also empties the slot, which keeps Set from taking
    /// its fatal branch. Example: a pending IOException followed by an arithmetic report leaves an
    /// ArithmeticException whose InnerException is that IOException.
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
    /// <summary>
    /// Fully qualified because the file imports only System, and IOException lives in System.IO.
    /// </summary>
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
    /// ArgumentException has a constructor that takes the message, the parameter name and an inner
    /// exception together, so the earlier pending exception is chained normally here.
    /// </summary>
    static void SetPendingArgumentException(string message, string paramName) {
      SWIGPendingException.Set(new ArgumentException(message, paramName, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// ArgumentNullException has no constructor that takes a parameter name together with an inner
    /// exception. The earlier pending exception is therefore folded into the text, and its type and
    /// stack trace are dropped. Example: message "bad" with a pending exception whose Message is
    /// "io" becomes "bad Inner Exception: io".
    /// </summary>
    static void SetPendingArgumentNullException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      // This two-string constructor takes the parameter name first and the message second, the
      // reverse of ArgumentException's order above.
      SWIGPendingException.Set(new ArgumentNullException(paramName, message));
    }
    /// <summary>
    /// Uses the same folding as the argument-null handler. ArgumentOutOfRangeException also lacks a
    /// constructor combining a parameter name with an inner exception, and its two-string
    /// constructor also takes the parameter name first.
    /// </summary>
    static void SetPendingArgumentOutOfRangeException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      SWIGPendingException.Set(new ArgumentOutOfRangeException(paramName, message));
    }

    /// <summary>
    /// Static field initializers run in text order before this body, so every delegate passed here
    /// is already non-null. The body runs once, when the type is initialized.
    /// </summary>
    static SWIGExceptionHelper() {
      SWIGRegisterExceptionCallbacks_kplan(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate,
                                 invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate,
                                 outOfMemoryDelegate, overflowDelegate, systemDelegate);
      SWIGRegisterExceptionCallbacksArgument_kplan(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
    }
  }

  /// <summary>
  /// Nothing in this class reads this instance. Creating it forces SWIGExceptionHelper's static
  /// constructor to run as part of kplanPINVOKE's static initialization, which registers the
  /// callbacks.
  /// </summary>
  protected static SWIGExceptionHelper swigExceptionHelper = new SWIGExceptionHelper();

  /// <summary>
  /// One pending exception per thread; a second one set before the first is retrieved is a
  /// programming error in the wrapper.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// ThreadStatic gives each thread its own slot, so an error reported during a native call on
    /// one thread is retrieved only on that thread. The null initializer matches the default every
    /// thread sees anyway.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException = null;
    /// <summary>
    /// Unlike the slot, this count is shared by all threads. It counts the slots currently filled
    /// and is changed only under exceptionsLock.
    /// </summary>
    private static int numExceptionsPending = 0;
    private static readonly object exceptionsLock = new object();

    /// <summary>
    /// Checks the shared count first and looks at this thread's slot only when the count is
    /// positive. Both must hold for true, so a pending exception on another thread alone yields
    /// false.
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
    /// Never overwrites. If this thread still holds an exception, Set throws an
    /// ApplicationException whose message embeds the older exception and whose inner exception is
    /// the new one, and the older exception stays in the slot. The count rises only after the slot
    /// is filled.
    /// </summary>
    public static void Set(Exception e) {
      if (pendingException != null)
        throw new ApplicationException("FATAL: An earlier pending exception from unmanaged code was missed and thus not thrown (" + pendingException.ToString() + ")", e);
      pendingException = e;
      // The lock stops concurrent increments from different threads losing an update. The slot
      // itself needs no lock because only its own thread touches it.
      lock(exceptionsLock) {
        numExceptionsPending++;
      }
    }

    /// <summary>
    /// Returns and clears this thread's exception, or returns null when none is pending. The count
    /// drops only when something was actually taken, which keeps it equal to the number of filled
    /// slots.
    /// </summary>
    public static Exception Retrieve() {
      Exception e = null;
      // When no thread has anything pending, this check returns null without reading the
      // thread-static slot.
      if (numExceptionsPending > 0) {
        if (pendingException != null) {
          e = pendingException;
          // The slot is emptied before the count drops, so Pending on this thread reports false as
          // soon as the exception has been taken.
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
    /// The delegate both takes and returns a string, so the runtime's default string marshalling
    /// applies in both directions.
    /// </summary>
    public delegate string SWIGStringDelegate(string message);
    /// <summary>
    /// Kept in a static field for the same reason as the exception delegates: native code keeps
    /// only a function pointer to it.
    /// </summary>
    static SWIGStringDelegate stringDelegate = CreateString;

    [DllImport("kplan", EntryPoint="SWIGRegisterStringCallback_kplan")]
    public static extern void SWIGRegisterStringCallback_kplan(SWIGStringDelegate stringDelegate);

    /// <summary>
    /// Returns the argument unchanged because the marshaller has already copied the native
    /// characters into a new managed string on entry. The returned string is then marshalled back
    /// under the delegate's return rules.
    /// </summary>
    static string CreateString(string cString) {
      return cString;
    }

    /// <summary>
    /// Runs once when the type is initialized. The swigStringHelper field below forces that during
    /// kplanPINVOKE's static initialization.
    /// </summary>
    static SWIGStringHelper() {
      SWIGRegisterStringCallback_kplan(stringDelegate);
    }
  }

  /// <summary>
  /// Works like swigExceptionHelper: nothing reads the instance, and it exists only to trigger the
  /// string callback registration.
  /// </summary>
  static protected SWIGStringHelper swigStringHelper = new SWIGStringHelper();

  /// <summary>
  /// A HandleRef pairs a native pointer with its managed wrapper and keeps that wrapper from being
  /// finalized until the call returns, so a finalizer cannot release the native object mid-call.
  /// The IntPtr result is a raw pointer that this class never wraps or frees.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_createRef__SWIG_0")]
  public static extern IntPtr BinaryConnector_createRef__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Overloads of one native function share a base name and differ by the __SWIG_n suffix, because
  /// every export name must be unique. This form takes one handle fewer than __SWIG_0.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_createRef__SWIG_1")]
  public static extern IntPtr BinaryConnector_createRef__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// Takes no handle, so it reads a value that is not tied to any BinaryConnector instance.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_definedMaximumCollisionIterations_get")]
  public static extern int BinaryConnector_definedMaximumCollisionIterations_get();

  /// <summary>
  /// getConstraint and getMetric return raw pointers while their setters take HandleRef arguments.
  /// The returned IntPtr is not wrapped here.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_getConstraint")]
  public static extern IntPtr BinaryConnector_getConstraint(HandleRef jarg1);

  /// <summary>
  /// A uint return is an unsigned 32-bit value. Converting it to int without a check turns values
  /// above 2147483647 negative; for example, 4294967295 becomes -1.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_getMaxCollIter")]
  public static extern uint BinaryConnector_getMaxCollIter(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_getMetric")]
  public static extern IntPtr BinaryConnector_getMetric(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_getStepSize")]
  public static extern double BinaryConnector_getStepSize(HandleRef jarg1);

  /// <summary>
  /// bool returns and parameters use the default P/Invoke marshalling: a four-byte value in which
  /// any nonzero result reads as true.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_isPersistent")]
  public static extern bool BinaryConnector_isPersistent(HandleRef jarg1);

  /// <summary>
  /// Has the same managed signature as BinaryConnector_isSatisfied__SWIG_1. Only the EntryPoint
  /// picks the native overload, so swapping the two names would compile and call the other
  /// function.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_isSatisfied__SWIG_0")]
  public static extern bool BinaryConnector_isSatisfied__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_isSatisfied__SWIG_1")]
  public static extern bool BinaryConnector_isSatisfied__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_isSegmentOk__SWIG_0")]
  public static extern bool BinaryConnector_isSegmentOk__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Takes one more handle than the __SWIG_0 form. All four arguments are HandleRef, so the
  /// compiler cannot catch them being passed in the wrong order.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_isSegmentOk__SWIG_1")]
  public static extern bool BinaryConnector_isSegmentOk__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_setConstraint")]
  public static extern void BinaryConnector_setConstraint(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_setMaxCollIter")]
  public static extern void BinaryConnector_setMaxCollIter(HandleRef jarg1, uint jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_setMetric")]
  public static extern void BinaryConnector_setMetric(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The bool parameter is also marshalled as a four-byte value by default, matching the bool
  /// returns above.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_setPersistentModeTo")]
  public static extern void BinaryConnector_setPersistentModeTo(HandleRef jarg1, bool jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_setStepSize")]
  public static extern void BinaryConnector_setStepSize(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Takes and returns a raw IntPtr rather than a HandleRef, so nothing keeps a managed owner alive
  /// during the call. The caller has to keep the source pointer valid until it holds the result.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConnector_SWIGSmartPtrUpcast")]
  public static extern IntPtr BinaryConnector_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Returns a new pointer that nothing in this class records or frees, so the caller decides who
  /// releases it.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConstraint_copy")]
  public static extern IntPtr BinaryConstraint_copy(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConstraint_getRobots")]
  public static extern IntPtr BinaryConstraint_getRobots(HandleRef jarg1);

  /// <summary>
  /// __SWIG_0 and __SWIG_2 have identical managed signatures, while __SWIG_1 takes only the handle.
  /// The suffix in the EntryPoint alone selects the native overload.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConstraint_isSatisfied__SWIG_0")]
  public static extern bool BinaryConstraint_isSatisfied__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConstraint_isSatisfied__SWIG_1")]
  public static extern bool BinaryConstraint_isSatisfied__SWIG_1(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConstraint_isSatisfied__SWIG_2")]
  public static extern bool BinaryConstraint_isSatisfied__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConstraint_isSegmentOk")]
  public static extern bool BinaryConstraint_isSegmentOk(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_BinaryConstraint_setRobotJointValues")]
  public static extern void BinaryConstraint_setRobotJointValues(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// There are five creation overloads. __SWIG_0 and __SWIG_2 share the signature (HandleRef,
  /// HandleRef, uint), and __SWIG_1 and __SWIG_3 share two handles, so mixing up a pair is
  /// invisible to the compiler.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_CollisionConstraint_createRef__SWIG_0")]
  public static extern IntPtr CollisionConstraint_createRef__SWIG_0(HandleRef jarg1, HandleRef jarg2, uint jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_CollisionConstraint_createRef__SWIG_1")]
  public static extern IntPtr CollisionConstraint_createRef__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_CollisionConstraint_createRef__SWIG_2")]
  public static extern IntPtr CollisionConstraint_createRef__SWIG_2(HandleRef jarg1, HandleRef jarg2, uint jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_CollisionConstraint_createRef__SWIG_3")]
  public static extern IntPtr CollisionConstraint_createRef__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_CollisionConstraint_createRef__SWIG_4")]
  public static extern IntPtr CollisionConstraint_createRef__SWIG_4(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_CollisionConstraint_SWIGSmartPtrUpcast")]
  public static extern IntPtr CollisionConstraint_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Reads one value addressed by two uint indices. The single-index form is declared in the other
  /// part of this partial class under the export with the F209 suffix.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_Config_get")]
  public static extern double Config_get(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// The size comes back as int, while Config_get indexes with uint and Config_set with int, so
  /// loops convert between signed and unsigned. A negative int cast to uint wraps; for example, -1
  /// becomes 4294967295.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_Config_getSize")]
  public static extern int Config_getSize(HandleRef jarg1);

  /// <summary>
  /// Returns an IntPtr rather than void even though it writes a value. Nothing here wraps or
  /// releases that pointer.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_Config_set")]
  public static extern IntPtr Config_set(HandleRef jarg1, int jarg2, double jarg3);

  /// <summary>
  /// Four handles in a row with a bool result. Only native code can detect an argument order
  /// mistake.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_ConfigConnector_connect")]
  public static extern bool ConfigConnector_connect(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kplan", EntryPoint="CSharp_kplan_ConfigConnector_getCheckFrom")]
  public static extern bool ConfigConnector_getCheckFrom(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_ConfigConnector_getCheckTo")]
  public static extern bool ConfigConnector_getCheckTo(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_ConfigConnector_getInterpolator")]
  public static extern IntPtr ConfigConnector_getInterpolator(HandleRef jarg1);

  /// <summary>
  /// __SWIG_0 and __SWIG_1 share one managed signature, so the EntryPoint suffix alone chooses the
  /// native overload.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_ConfigConnector_isSatisfied__SWIG_0")]
  public static extern bool ConfigConnector_isSatisfied__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_ConfigConnector_isSatisfied__SWIG_1")]
  public static extern bool ConfigConnector_isSatisfied__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_ConfigConnector_isSegmentOk")]
  public static extern bool ConfigConnector_isSegmentOk(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// setCheckFrom and setCheckTo pair with the getters above. All four use the four-byte default
  /// bool marshalling.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_ConfigConnector_setCheckFrom")]
  public static extern void ConfigConnector_setCheckFrom(HandleRef jarg1, bool jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_ConfigConnector_setCheckTo")]
  public static extern void ConfigConnector_setCheckTo(HandleRef jarg1, bool jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_ConfigConnector_setInterpolator")]
  public static extern void ConfigConnector_setInterpolator(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Each delete_ export releases the native object behind a handle. Because the argument is a
  /// HandleRef, the wrapper passed in stays alive until native code returns, so its finalizer
  /// cannot run while the release is in progress.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_BaseMotionValidator")]
  public static extern void delete_BaseMotionValidator(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_BaseStateValidator")]
  public static extern void delete_BaseStateValidator(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_BinaryConnector")]
  public static extern void delete_BinaryConnector(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_BinaryConstraint")]
  public static extern void delete_BinaryConstraint(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_CollisionConstraint")]
  public static extern void delete_CollisionConstraint(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_Config")]
  public static extern void delete_Config(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_ConfigConnector")]
  public static extern void delete_ConfigConnector(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_ConfigVector")]
  public static extern void delete_ConfigVector(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_Interpolator")]
  public static extern void delete_Interpolator(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_LinearInterp")]
  public static extern void delete_LinearInterp(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_Manhattan")]
  public static extern void delete_Manhattan(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_Metric")]
  public static extern void delete_Metric(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_MotionValidatorAdapter")]
  public static extern void delete_MotionValidatorAdapter(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_OMPLAdapter")]
  public static extern void delete_OMPLAdapter(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_Path")]
  public static extern void delete_Path(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_PathSimplifier")]
  public static extern void delete_PathSimplifier(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_PathVector")]
  public static extern void delete_PathVector(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_PlannerBase")]
  public static extern void delete_PlannerBase(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_PlannerPath")]
  public static extern void delete_PlannerPath(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_PlannerPathVector")]
  public static extern void delete_PlannerPathVector(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_PlannerSetup")]
  public static extern void delete_PlannerSetup(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_PlannerSpaceStateValidator")]
  public static extern void delete_PlannerSpaceStateValidator(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_PlannerTerminationCondition")]
  public static extern void delete_PlannerTerminationCondition(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_PlannerVisualizer")]
  public static extern void delete_PlannerVisualizer(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_PlanningUtility")]
  public static extern void delete_PlanningUtility(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_PlanSettings")]
  public static extern void delete_PlanSettings(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_PRMPlanner")]
  public static extern void delete_PRMPlanner(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_SafetyConstraint")]
  public static extern void delete_SafetyConstraint(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_SpaceInformationPtr")]
  public static extern void delete_SpaceInformationPtr(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_SqrdEuclidean")]
  public static extern void delete_SqrdEuclidean(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_StateValidatorAdapter")]
  public static extern void delete_StateValidatorAdapter(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_delete_WeightedManhattan")]
  public static extern void delete_WeightedManhattan(HandleRef jarg1);

  /// <summary>
  /// copy returns a fresh IntPtr, and as with every pointer returned here, wrapping it is left to
  /// the caller.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_Interpolator_copy")]
  public static extern IntPtr Interpolator_copy(HandleRef jarg1);

  /// <summary>
  /// Takes two handles and a double after the interpolator handle and returns a new pointer. No
  /// managed check limits the double's range.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_Interpolator_interpolate")]
  public static extern IntPtr Interpolator_interpolate(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, double jarg4);

  /// <summary>
  /// The export name has no type prefix, so all three handles are plain arguments rather than a
  /// receiver followed by two arguments.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_isConfigInRange")]
  public static extern bool isConfigInRange(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Takes an int, whereas OMPLAdapter_changePlanner takes a uint and OMPLAdapter_getType returns
  /// one. Moving a value between them needs a cast, and unchecked values above 2147483647 turn
  /// negative.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_IsPlannerTypeSupported")]
  public static extern bool IsPlannerTypeSupported(int jarg1);

  /// <summary>
  /// A parameterless overload, while __SWIG_1 takes one handle. Both return raw pointers.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_LinearInterp_createRef__SWIG_0")]
  public static extern IntPtr LinearInterp_createRef__SWIG_0();

  [DllImport("kplan", EntryPoint="CSharp_kplan_LinearInterp_createRef__SWIG_1")]
  public static extern IntPtr LinearInterp_createRef__SWIG_1(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_LinearInterp_SWIGSmartPtrUpcast")]
  public static extern IntPtr LinearInterp_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Manhattan_createRef__SWIG_0")]
  public static extern IntPtr Manhattan_createRef__SWIG_0();

  [DllImport("kplan", EntryPoint="CSharp_kplan_Manhattan_createRef__SWIG_1")]
  public static extern IntPtr Manhattan_createRef__SWIG_1(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Manhattan_SWIGSmartPtrUpcast")]
  public static extern IntPtr Manhattan_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Returns a double computed natively from the metric handle and two further handles. Only native
  /// code checks their order.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_Metric_calcDistance")]
  public static extern double Metric_calcDistance(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Metric_copy")]
  public static extern IntPtr Metric_copy(HandleRef jarg1);

  /// <summary>
  /// createRef and new_MotionValidatorAdapter take the same two handles and both return an IntPtr.
  /// The export a wrapper calls decides which native construction path runs.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_MotionValidatorAdapter_createRef")]
  public static extern IntPtr MotionValidatorAdapter_createRef(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_MotionValidatorAdapter_getValidator")]
  public static extern IntPtr MotionValidatorAdapter_getValidator(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_MotionValidatorAdapter_setValidator")]
  public static extern void MotionValidatorAdapter_setValidator(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// For several types, new_ exports sit alongside createRef exports with matching parameter lists.
  /// Both return IntPtr, and this class tracks neither.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_new_BinaryConnector__SWIG_0")]
  public static extern IntPtr new_BinaryConnector__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_BinaryConnector__SWIG_1")]
  public static extern IntPtr new_BinaryConnector__SWIG_1(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_CollisionConstraint__SWIG_0")]
  public static extern IntPtr new_CollisionConstraint__SWIG_0(HandleRef jarg1, HandleRef jarg2, uint jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_CollisionConstraint__SWIG_1")]
  public static extern IntPtr new_CollisionConstraint__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_CollisionConstraint__SWIG_2")]
  public static extern IntPtr new_CollisionConstraint__SWIG_2(HandleRef jarg1);

  /// <summary>
  /// No managed check runs on jarg1 before it reaches native code.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_new_Config")]
  public static extern IntPtr new_Config(int jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_LinearInterp__SWIG_0")]
  public static extern IntPtr new_LinearInterp__SWIG_0();

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_LinearInterp__SWIG_1")]
  public static extern IntPtr new_LinearInterp__SWIG_1(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_Manhattan__SWIG_0")]
  public static extern IntPtr new_Manhattan__SWIG_0();

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_Manhattan__SWIG_1")]
  public static extern IntPtr new_Manhattan__SWIG_1(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_MotionValidatorAdapter")]
  public static extern IntPtr new_MotionValidatorAdapter(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_Path__SWIG_0")]
  public static extern IntPtr new_Path__SWIG_0();

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_Path__SWIG_1")]
  public static extern IntPtr new_Path__SWIG_1(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PathSimplifier__SWIG_0")]
  public static extern IntPtr new_PathSimplifier__SWIG_0(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PathSimplifier__SWIG_1")]
  public static extern IntPtr new_PathSimplifier__SWIG_1(HandleRef jarg1, HandleRef jarg2, bool jarg3, bool jarg4);

  /// <summary>
  /// PathVector has three constructions: no argument, one handle, or one int. PlannerPathVector
  /// below has the same three shapes.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PathVector__SWIG_0")]
  public static extern IntPtr new_PathVector__SWIG_0();

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PathVector__SWIG_1")]
  public static extern IntPtr new_PathVector__SWIG_1(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PathVector__SWIG_2")]
  public static extern IntPtr new_PathVector__SWIG_2(int jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PlannerPath")]
  public static extern IntPtr new_PlannerPath();

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PlannerPathVector__SWIG_0")]
  public static extern IntPtr new_PlannerPathVector__SWIG_0();

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PlannerPathVector__SWIG_1")]
  public static extern IntPtr new_PlannerPathVector__SWIG_1(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PlannerPathVector__SWIG_2")]
  public static extern IntPtr new_PlannerPathVector__SWIG_2(int jarg1);

  /// <summary>
  /// No CharSet is set on the attribute, so the string argument is marshalled with the runtime's
  /// default rules.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PlannerSetup")]
  public static extern IntPtr new_PlannerSetup(HandleRef jarg1, HandleRef jarg2, string jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PlannerSpaceStateValidator")]
  public static extern IntPtr new_PlannerSpaceStateValidator(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Takes a single double and no handle, unlike most constructors here.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PlannerTerminationCondition")]
  public static extern IntPtr new_PlannerTerminationCondition(double jarg1);

  /// <summary>
  /// Five positional bools follow the string and the handle. Each is marshalled as a four-byte
  /// value, and any swap among them compiles without warning.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PlannerVisualizer")]
  public static extern IntPtr new_PlannerVisualizer(string jarg1, HandleRef jarg2, bool jarg3, bool jarg4, bool jarg5, bool jarg6, bool jarg7);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PlanningUtility")]
  public static extern IntPtr new_PlanningUtility();

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PlanSettings")]
  public static extern IntPtr new_PlanSettings();

  /// <summary>
  /// PRMPlanner has four new_ overloads. Two take two handles and two take three handles, and each
  /// pair is split by whether a trailing uint is present.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PRMPlanner__SWIG_0")]
  public static extern IntPtr new_PRMPlanner__SWIG_0(HandleRef jarg1, HandleRef jarg2, uint jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PRMPlanner__SWIG_1")]
  public static extern IntPtr new_PRMPlanner__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PRMPlanner__SWIG_2")]
  public static extern IntPtr new_PRMPlanner__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, uint jarg4);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_PRMPlanner__SWIG_3")]
  public static extern IntPtr new_PRMPlanner__SWIG_3(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Both new_SafetyConstraint overloads take a single HandleRef, so only the EntryPoint suffix
  /// distinguishes them.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_new_SafetyConstraint__SWIG_0")]
  public static extern IntPtr new_SafetyConstraint__SWIG_0(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_SafetyConstraint__SWIG_1")]
  public static extern IntPtr new_SafetyConstraint__SWIG_1(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_SpaceInformationPtr")]
  public static extern IntPtr new_SpaceInformationPtr();

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_SqrdEuclidean__SWIG_0")]
  public static extern IntPtr new_SqrdEuclidean__SWIG_0();

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_SqrdEuclidean__SWIG_1")]
  public static extern IntPtr new_SqrdEuclidean__SWIG_1(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_StateValidatorAdapter")]
  public static extern IntPtr new_StateValidatorAdapter(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Both new_WeightedManhattan overloads share the (HandleRef) signature, so the export suffix
  /// alone selects the native one.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_new_WeightedManhattan__SWIG_0")]
  public static extern IntPtr new_WeightedManhattan__SWIG_0(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_new_WeightedManhattan__SWIG_1")]
  public static extern IntPtr new_WeightedManhattan__SWIG_1(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_addGoalConfig")]
  public static extern void OMPLAdapter_addGoalConfig(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Takes a uint, whereas PlannerSetup_setPlanner takes an int for its own selector.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_changePlanner")]
  public static extern void OMPLAdapter_changePlanner(HandleRef jarg1, uint jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_clearGoals")]
  public static extern void OMPLAdapter_clearGoals(HandleRef jarg1);

  /// <summary>
  /// Returns a uint count. Converting it to int for managed collections needs a check for values
  /// above 2147483647.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_getAmountOfFoundStates")]
  public static extern uint OMPLAdapter_getAmountOfFoundStates(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_getGoals")]
  public static extern IntPtr OMPLAdapter_getGoals(HandleRef jarg1);

  /// <summary>
  /// A string return makes the runtime copy the native text into a new managed string and then free
  /// the native buffer with its own allocator, so the native side must allocate that buffer to
  /// match.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_getName")]
  public static extern string OMPLAdapter_getName(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_getPathLength")]
  public static extern double OMPLAdapter_getPathLength(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_getRobots")]
  public static extern IntPtr OMPLAdapter_getRobots(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_getSpaceInformation")]
  public static extern IntPtr OMPLAdapter_getSpaceInformation(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_getType")]
  public static extern uint OMPLAdapter_getType(HandleRef jarg1);

  /// <summary>
  /// Neither initOmplLogging overload takes a handle, so they are not bound to any adapter
  /// instance. __SWIG_1 adds a string argument.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_initOmplLogging__SWIG_0")]
  public static extern void OMPLAdapter_initOmplLogging__SWIG_0();

  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_initOmplLogging__SWIG_1")]
  public static extern void OMPLAdapter_initOmplLogging__SWIG_1(string jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_resetMotionValidator")]
  public static extern void OMPLAdapter_resetMotionValidator(HandleRef jarg1);

  /// <summary>
  /// setCostObjective, setMotionValidator and setStateValidator each pass one handle after the
  /// adapter handle. resetMotionValidator takes only the adapter handle.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_setCostObjective")]
  public static extern void OMPLAdapter_setCostObjective(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_setMotionValidator")]
  public static extern void OMPLAdapter_setMotionValidator(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// setSeed also has no handle parameter, so it is not tied to one adapter. The seed is passed as
  /// a uint.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_setSeed")]
  public static extern void OMPLAdapter_setSeed(uint jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_setStartConfig")]
  public static extern void OMPLAdapter_setStartConfig(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_setStateValidator")]
  public static extern void OMPLAdapter_setStateValidator(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_OMPLAdapter_SWIGSmartPtrUpcast")]
  public static extern IntPtr OMPLAdapter_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Via points are addressed by a uint index here and in the other Path_*ForVia exports, and
  /// Path_getNumViaPoints returns a uint, so loops over them need no sign conversion.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_addBlendPointsForVia")]
  public static extern void Path_addBlendPointsForVia(HandleRef jarg1, uint jarg2, HandleRef jarg3);

  /// <summary>
  /// addViaPoint, pushBack and pushFront report a bool, which is the only managed-side sign of
  /// whether the native call accepted the insertion.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_addViaPoint")]
  public static extern bool Path_addViaPoint(HandleRef jarg1, double jarg2, HandleRef jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_append")]
  public static extern void Path_append(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_clear")]
  public static extern void Path_clear(HandleRef jarg1);

  /// <summary>
  /// Each _get/_set pair reads and writes one native data member. costValue, elapsedTime and
  /// resultCode follow this pattern.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_costValue_get")]
  public static extern double Path_costValue_get(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_costValue_set")]
  public static extern void Path_costValue_set(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Path_createRef has a parameterless form and a one-handle form, matching new_Path above.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_createRef__SWIG_0")]
  public static extern IntPtr Path_createRef__SWIG_0();

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_createRef__SWIG_1")]
  public static extern IntPtr Path_createRef__SWIG_1(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_deleteViaPoint")]
  public static extern void Path_deleteViaPoint(HandleRef jarg1, uint jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_elapsedTime_get")]
  public static extern double Path_elapsedTime_get(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_elapsedTime_set")]
  public static extern void Path_elapsedTime_set(HandleRef jarg1, double jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_getBlendPointsForVia")]
  public static extern IntPtr Path_getBlendPointsForVia(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// getConfigForVia and getBlendPointsForVia return raw pointers selected by a uint via index.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_getConfigForVia")]
  public static extern IntPtr Path_getConfigForVia(HandleRef jarg1, uint jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_getLength__SWIG_0")]
  public static extern double Path_getLength__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_getLength__SWIG_1")]
  public static extern double Path_getLength__SWIG_1(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_getNumViaPoints")]
  public static extern uint Path_getNumViaPoints(HandleRef jarg1);

  /// <summary>
  /// Another string return: the runtime copies the native text into a managed string and frees the
  /// native buffer.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_getResultString")]
  public static extern string Path_getResultString(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_getTimeForVia")]
  public static extern double Path_getTimeForVia(HandleRef jarg1, uint jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_isEmpty")]
  public static extern bool Path_isEmpty(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_pushBack")]
  public static extern bool Path_pushBack(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_pushFront")]
  public static extern bool Path_pushFront(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_resultCode_get")]
  public static extern int Path_resultCode_get(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_resultCode_set")]
  public static extern void Path_resultCode_set(HandleRef jarg1, int jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_sample__SWIG_0")]
  public static extern void Path_sample__SWIG_0(HandleRef jarg1, double jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kplan", EntryPoint="CSharp_kplan_Path_sample__SWIG_1")]
  public static extern void Path_sample__SWIG_1(HandleRef jarg1, double jarg2, HandleRef jarg3);

  /// <summary>
  /// __SWIG_0 takes two handles and two positional bools, the same shape as
  /// new_PathSimplifier__SWIG_1.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PathSimplifier_createRef__SWIG_0")]
  public static extern IntPtr PathSimplifier_createRef__SWIG_0(HandleRef jarg1, HandleRef jarg2, bool jarg3, bool jarg4);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PathSimplifier_createRef__SWIG_1")]
  public static extern IntPtr PathSimplifier_createRef__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// The two simplify overloads differ only in their last argument: a double in __SWIG_0 and a
  /// fourth handle in __SWIG_1.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PathSimplifier_simplify__SWIG_0")]
  public static extern bool PathSimplifier_simplify__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, double jarg4);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PathSimplifier_simplify__SWIG_1")]
  public static extern bool PathSimplifier_simplify__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PathSimplifier_simplifyMax")]
  public static extern bool PathSimplifier_simplifyMax(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// The PathVector exports pair a List-style API (Add, Insert, RemoveAt, GetRange) with
  /// vector-style capacity, reserve and size. Indices are int, while size and capacity return uint.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_Add")]
  public static extern void PathVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_AddRange")]
  public static extern void PathVector_AddRange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_capacity")]
  public static extern uint PathVector_capacity(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_Clear")]
  public static extern void PathVector_Clear(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_empty")]
  public static extern bool PathVector_empty(HandleRef jarg1);

  /// <summary>
  /// getitem and getitemcopy share a signature and both return IntPtr, so the export name alone
  /// decides which native accessor runs. The index is not checked on the managed side before it
  /// reaches native code.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_getitem")]
  public static extern IntPtr PathVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_getitemcopy")]
  public static extern IntPtr PathVector_getitemcopy(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Passes two int arguments straight through without managed validation. Their order must match
  /// the native declaration.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_GetRange")]
  public static extern IntPtr PathVector_GetRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_Insert")]
  public static extern void PathVector_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_InsertRange")]
  public static extern void PathVector_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_RemoveAt")]
  public static extern void PathVector_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_RemoveRange")]
  public static extern void PathVector_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_Repeat")]
  public static extern IntPtr PathVector_Repeat(HandleRef jarg1, int jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_reserve")]
  public static extern void PathVector_reserve(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Reverse has two overloads: one reverses the whole vector, and the other takes a sub-range
  /// given by two ints.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_Reverse__SWIG_0")]
  public static extern void PathVector_Reverse__SWIG_0(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_Reverse__SWIG_1")]
  public static extern void PathVector_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_setitem")]
  public static extern void PathVector_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_SetRange")]
  public static extern void PathVector_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Returns a uint size, whereas every index parameter above is an int.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PathVector_size")]
  public static extern uint PathVector_size(HandleRef jarg1);

  /// <summary>
  /// addGoalConfig and clearGoals mirror the same-named OMPLAdapter exports with the same parameter
  /// shapes.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerBase_addGoalConfig")]
  public static extern void PlannerBase_addGoalConfig(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerBase_clearGoals")]
  public static extern void PlannerBase_clearGoals(HandleRef jarg1);

  /// <summary>
  /// The returned string follows the same copy-and-free marshalling as the other string results.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerBase_errorToString")]
  public static extern string PlannerBase_errorToString(HandleRef jarg1, int jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerBase_getGoals")]
  public static extern IntPtr PlannerBase_getGoals(HandleRef jarg1);

  /// <summary>
  /// getLowerLimits and getUpperLimits share one signature, so swapping the two names would
  /// silently invert the bounds a caller reads.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerBase_getLowerLimits")]
  public static extern IntPtr PlannerBase_getLowerLimits(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerBase_getQueryTime")]
  public static extern double PlannerBase_getQueryTime(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerBase_getStartConfig")]
  public static extern IntPtr PlannerBase_getStartConfig(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerBase_getUpperLimits")]
  public static extern IntPtr PlannerBase_getUpperLimits(HandleRef jarg1);

  /// <summary>
  /// Returns an int status and takes two handles after the planner handle. Apart from those handles
  /// and any pending exception, the status is the only result channel.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerBase_plan")]
  public static extern int PlannerBase_plan(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerBase_reset")]
  public static extern void PlannerBase_reset(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerBase_setStartConfig")]
  public static extern void PlannerBase_setStartConfig(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPath_append")]
  public static extern void PlannerPath_append(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPath_getCost")]
  public static extern double PlannerPath_getCost(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPath_getElapsedTime")]
  public static extern double PlannerPath_getElapsedTime(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPath_getLength")]
  public static extern double PlannerPath_getLength(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPath_getPath")]
  public static extern IntPtr PlannerPath_getPath(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPath_getPlannerStatus")]
  public static extern int PlannerPath_getPlannerStatus(HandleRef jarg1);

  /// <summary>
  /// getPosition takes a uint index and getPositionCount returns a uint count, so the two can be
  /// looped together without sign conversion.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPath_getPosition")]
  public static extern IntPtr PlannerPath_getPosition(HandleRef jarg1, uint jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPath_getPositionCount")]
  public static extern uint PlannerPath_getPositionCount(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPath_getSmoothness")]
  public static extern double PlannerPath_getSmoothness(HandleRef jarg1);

  /// <summary>
  /// Takes a uint with no managed range check.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPath_interpolate")]
  public static extern void PlannerPath_interpolate(HandleRef jarg1, uint jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPath_isCollisionFree")]
  public static extern bool PlannerPath_isCollisionFree(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPath_setCost")]
  public static extern void PlannerPath_setCost(HandleRef jarg1, double jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPath_setElapsedTime")]
  public static extern void PlannerPath_setElapsedTime(HandleRef jarg1, double jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPath_setInterval")]
  public static extern void PlannerPath_setInterval(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPath_setLength")]
  public static extern void PlannerPath_setLength(HandleRef jarg1, double jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPath_setPlannerStatus")]
  public static extern void PlannerPath_setPlannerStatus(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The PlannerPathVector exports have the same List-plus-vector shape as PathVector, with int
  /// indices and uint size and capacity.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_Add")]
  public static extern void PlannerPathVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_AddRange")]
  public static extern void PlannerPathVector_AddRange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_capacity")]
  public static extern uint PlannerPathVector_capacity(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_Clear")]
  public static extern void PlannerPathVector_Clear(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_empty")]
  public static extern bool PlannerPathVector_empty(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_getitem")]
  public static extern IntPtr PlannerPathVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_getitemcopy")]
  public static extern IntPtr PlannerPathVector_getitemcopy(HandleRef jarg1, int jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_GetRange")]
  public static extern IntPtr PlannerPathVector_GetRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_Insert")]
  public static extern void PlannerPathVector_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_InsertRange")]
  public static extern void PlannerPathVector_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_RemoveAt")]
  public static extern void PlannerPathVector_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_RemoveRange")]
  public static extern void PlannerPathVector_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_Repeat")]
  public static extern IntPtr PlannerPathVector_Repeat(HandleRef jarg1, int jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_reserve")]
  public static extern void PlannerPathVector_reserve(HandleRef jarg1, uint jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_Reverse__SWIG_0")]
  public static extern void PlannerPathVector_Reverse__SWIG_0(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_Reverse__SWIG_1")]
  public static extern void PlannerPathVector_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_setitem")]
  public static extern void PlannerPathVector_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_SetRange")]
  public static extern void PlannerPathVector_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerPathVector_size")]
  public static extern uint PlannerPathVector_size(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_clear")]
  public static extern void PlannerSetup_clear(HandleRef jarg1);

  /// <summary>
  /// Has the same parameter list as new_PlannerSetup: two handles and a string marshalled by the
  /// default rules.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_createRef")]
  public static extern IntPtr PlannerSetup_createRef(HandleRef jarg1, HandleRef jarg2, string jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_getSolutionPath")]
  public static extern IntPtr PlannerSetup_getSolutionPath(HandleRef jarg1);

  /// <summary>
  /// Takes a string marshalled like the other strings here.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_lockJoint")]
  public static extern void PlannerSetup_lockJoint(HandleRef jarg1, string jarg2);

  /// <summary>
  /// The bool is marshalled as a four-byte value.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_setIgnoreApproximateSolution")]
  public static extern void PlannerSetup_setIgnoreApproximateSolution(HandleRef jarg1, bool jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_setPlanner")]
  public static extern void PlannerSetup_setPlanner(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Takes the setup handle, a string, two handles and three positional doubles.
  /// PlannerSpaceStateValidator_setPlannerSpace has the same layout after its own handle, and
  /// transposed doubles compile without notice.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_setPlannerSpace")]
  public static extern void PlannerSetup_setPlannerSpace(HandleRef jarg1, string jarg2, HandleRef jarg3, HandleRef jarg4, double jarg5, double jarg6, double jarg7);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_setPlannerVisualizer")]
  public static extern void PlannerSetup_setPlannerVisualizer(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The two setSolutionPath overloads share one managed signature, so only the EntryPoint suffix
  /// chooses the native overload.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_setSolutionPath__SWIG_0")]
  public static extern void PlannerSetup_setSolutionPath__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_setSolutionPath__SWIG_1")]
  public static extern void PlannerSetup_setSolutionPath__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_setStateValidityCheckingResolution")]
  public static extern void PlannerSetup_setStateValidityCheckingResolution(HandleRef jarg1, double jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_setTerminationCondition")]
  public static extern void PlannerSetup_setTerminationCondition(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_setViaPositions")]
  public static extern void PlannerSetup_setViaPositions(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_setWeights")]
  public static extern void PlannerSetup_setWeights(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_simplifySolution__SWIG_0")]
  public static extern void PlannerSetup_simplifySolution__SWIG_0(HandleRef jarg1, double jarg2, bool jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_simplifySolution__SWIG_1")]
  public static extern void PlannerSetup_simplifySolution__SWIG_1(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Returns void, so results reach the managed side only through other exports or, when native
  /// code reports an error, through the pending exception set by the registered callbacks.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_solve")]
  public static extern void PlannerSetup_solve(HandleRef jarg1, double jarg2);

  /// <summary>
  /// The visualizeSolutionPath overloads drop trailing ints: after the two handles they take two
  /// ints, one int, or none.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_visualizeSolutionPath__SWIG_0")]
  public static extern void PlannerSetup_visualizeSolutionPath__SWIG_0(HandleRef jarg1, HandleRef jarg2, int jarg3, int jarg4);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_visualizeSolutionPath__SWIG_1")]
  public static extern void PlannerSetup_visualizeSolutionPath__SWIG_1(HandleRef jarg1, HandleRef jarg2, int jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSetup_visualizeSolutionPath__SWIG_2")]
  public static extern void PlannerSetup_visualizeSolutionPath__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Has the same three-handle shape as new_PlannerSpaceStateValidator.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSpaceStateValidator_createRef")]
  public static extern IntPtr PlannerSpaceStateValidator_createRef(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSpaceStateValidator_getPlannerVisualizer")]
  public static extern IntPtr PlannerSpaceStateValidator_getPlannerVisualizer(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSpaceStateValidator_setPlannerSpace")]
  public static extern void PlannerSpaceStateValidator_setPlannerSpace(HandleRef jarg1, string jarg2, HandleRef jarg3, HandleRef jarg4, double jarg5, double jarg6, double jarg7);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerSpaceStateValidator_setPlannerVisualizer")]
  public static extern void PlannerSpaceStateValidator_setPlannerVisualizer(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Passes native code a managed delegate of the type declared in PlannerTerminationCondition. As
  /// with the exception callbacks, that delegate must stay referenced from managed code for as long
  /// as native code may call it.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerTerminationCondition_director_connect")]
  public static extern void PlannerTerminationCondition_director_connect(HandleRef jarg1, global::LANDALIA.klib.kplan.PlannerTerminationCondition.SwigDelegatePlannerTerminationCondition_0 jarg2);

  /// <summary>
  /// eval and evalSwigExplicitPlannerTerminationCondition share a signature, so the export name
  /// decides which native function runs.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerTerminationCondition_eval")]
  public static extern bool PlannerTerminationCondition_eval(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerTerminationCondition_evalSwigExplicitPlannerTerminationCondition")]
  public static extern bool PlannerTerminationCondition_evalSwigExplicitPlannerTerminationCondition(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerTerminationCondition_getMaxSeconds")]
  public static extern double PlannerTerminationCondition_getMaxSeconds(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerTerminationCondition_reset")]
  public static extern void PlannerTerminationCondition_reset(HandleRef jarg1);

  /// <summary>
  /// Has the same parameter shape as new_PlannerVisualizer: a string, a handle and five positional
  /// four-byte bools.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerVisualizer_createRef")]
  public static extern IntPtr PlannerVisualizer_createRef(string jarg1, HandleRef jarg2, bool jarg3, bool jarg4, bool jarg5, bool jarg6, bool jarg7);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerVisualizer_detachSearchTree")]
  public static extern void PlannerVisualizer_detachSearchTree(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerVisualizer_getPosition")]
  public static extern IntPtr PlannerVisualizer_getPosition(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerVisualizer_resetSearchTree")]
  public static extern void PlannerVisualizer_resetSearchTree(HandleRef jarg1);

  /// <summary>
  /// visualizeCollision takes a second handle, while visualizeNoCollision and
  /// visualizeOutsidePlanningSpace take only the visualizer handle.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerVisualizer_visualizeCollision")]
  public static extern void PlannerVisualizer_visualizeCollision(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerVisualizer_visualizeIntermediateSolution")]
  public static extern void PlannerVisualizer_visualizeIntermediateSolution(HandleRef jarg1, HandleRef jarg2, double jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerVisualizer_visualizeNoCollision")]
  public static extern void PlannerVisualizer_visualizeNoCollision(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerVisualizer_visualizeOutsidePlanningSpace")]
  public static extern void PlannerVisualizer_visualizeOutsidePlanningSpace(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlannerVisualizer_visualizeSolution")]
  public static extern void PlannerVisualizer_visualizeSolution(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// __SWIG_1 drops the second handle that __SWIG_0 takes.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanningUtility_checkConstraintsRobotsConsistency__SWIG_0")]
  public static extern bool PlanningUtility_checkConstraintsRobotsConsistency__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanningUtility_checkConstraintsRobotsConsistency__SWIG_1")]
  public static extern bool PlanningUtility_checkConstraintsRobotsConsistency__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// checkDiscretizedCollisions and checkDiscretizedConstraints share one signature, three handles
  /// and then a double, so only the export name separates them.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanningUtility_checkDiscretizedCollisions")]
  public static extern bool PlanningUtility_checkDiscretizedCollisions(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, double jarg4);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanningUtility_checkDiscretizedConstraints")]
  public static extern bool PlanningUtility_checkDiscretizedConstraints(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, double jarg4);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanningUtility_checkRobotsConsistency")]
  public static extern bool PlanningUtility_checkRobotsConsistency(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The four create*Robot exports take no handle, take two positional doubles each and return a
  /// new pointer. Because they share one signature, only the export name picks which one runs.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanningUtility_createOneAxesRobot")]
  public static extern IntPtr PlanningUtility_createOneAxesRobot(double jarg1, double jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanningUtility_createOnePrismaticJointRobot")]
  public static extern IntPtr PlanningUtility_createOnePrismaticJointRobot(double jarg1, double jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanningUtility_createThreeAxesRobot")]
  public static extern IntPtr PlanningUtility_createThreeAxesRobot(double jarg1, double jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanningUtility_createTwoAxesRobot")]
  public static extern IntPtr PlanningUtility_createTwoAxesRobot(double jarg1, double jarg2);

  /// <summary>
  /// PlanSettings fields are exposed as _get/_set pairs, each touching one native data member. The
  /// bool members use the four-byte default marshalling.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanSettings_discreteResolution_get")]
  public static extern double PlanSettings_discreteResolution_get(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanSettings_discreteResolution_set")]
  public static extern void PlanSettings_discreteResolution_set(HandleRef jarg1, double jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanSettings_doContinuousMotionChecks_get")]
  public static extern bool PlanSettings_doContinuousMotionChecks_get(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanSettings_doContinuousMotionChecks_set")]
  public static extern void PlanSettings_doContinuousMotionChecks_set(HandleRef jarg1, bool jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanSettings_doDirectStartGoalMotionCheck_get")]
  public static extern bool PlanSettings_doDirectStartGoalMotionCheck_get(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanSettings_doDirectStartGoalMotionCheck_set")]
  public static extern void PlanSettings_doDirectStartGoalMotionCheck_set(HandleRef jarg1, bool jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanSettings_doPostPlanningContinuousMotionCheck_get")]
  public static extern bool PlanSettings_doPostPlanningContinuousMotionCheck_get(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanSettings_doPostPlanningContinuousMotionCheck_set")]
  public static extern void PlanSettings_doPostPlanningContinuousMotionCheck_set(HandleRef jarg1, bool jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanSettings_singleStep_get")]
  public static extern bool PlanSettings_singleStep_get(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanSettings_singleStep_set")]
  public static extern void PlanSettings_singleStep_set(HandleRef jarg1, bool jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanSettings_timeLimit_get")]
  public static extern double PlanSettings_timeLimit_get(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PlanSettings_timeLimit_set")]
  public static extern void PlanSettings_timeLimit_set(HandleRef jarg1, double jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PRMPlanner_constructRoadmap")]
  public static extern void PRMPlanner_constructRoadmap(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The eight createRef overloads form four matching pairs: __SWIG_0 with __SWIG_4, __SWIG_1 with
  /// __SWIG_5, __SWIG_2 with __SWIG_6, and __SWIG_3 with __SWIG_7. Within each pair the managed
  /// signatures are identical, so the suffix alone selects the native overload.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PRMPlanner_createRef__SWIG_0")]
  public static extern IntPtr PRMPlanner_createRef__SWIG_0(HandleRef jarg1, HandleRef jarg2, uint jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PRMPlanner_createRef__SWIG_1")]
  public static extern IntPtr PRMPlanner_createRef__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PRMPlanner_createRef__SWIG_2")]
  public static extern IntPtr PRMPlanner_createRef__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, uint jarg4);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PRMPlanner_createRef__SWIG_3")]
  public static extern IntPtr PRMPlanner_createRef__SWIG_3(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PRMPlanner_createRef__SWIG_4")]
  public static extern IntPtr PRMPlanner_createRef__SWIG_4(HandleRef jarg1, HandleRef jarg2, uint jarg3);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PRMPlanner_createRef__SWIG_5")]
  public static extern IntPtr PRMPlanner_createRef__SWIG_5(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PRMPlanner_createRef__SWIG_6")]
  public static extern IntPtr PRMPlanner_createRef__SWIG_6(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, uint jarg4);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PRMPlanner_createRef__SWIG_7")]
  public static extern IntPtr PRMPlanner_createRef__SWIG_7(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// edgeCount and milestoneCount both return a uint, so converting to int needs the same check as
  /// other counts.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PRMPlanner_edgeCount")]
  public static extern uint PRMPlanner_edgeCount(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PRMPlanner_getMaxNearestNeighbors")]
  public static extern uint PRMPlanner_getMaxNearestNeighbors(HandleRef jarg1);

  /// <summary>
  /// Takes a string and returns an int, as saveRoadmap does. Besides a pending exception, the int
  /// is the only outcome reported.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_PRMPlanner_loadRoadmap")]
  public static extern int PRMPlanner_loadRoadmap(HandleRef jarg1, string jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PRMPlanner_milestoneCount")]
  public static extern uint PRMPlanner_milestoneCount(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PRMPlanner_saveRoadmap")]
  public static extern int PRMPlanner_saveRoadmap(HandleRef jarg1, string jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_PRMPlanner_SWIGSmartPtrUpcast")]
  public static extern IntPtr PRMPlanner_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Each SafetyConstraint update takes a uint index right after the object handle, followed by the
  /// same arguments as its add. For example, addCell(handle, handle, d, d) pairs with
  /// updateCell(handle, index, handle, d, d).
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_addCell")]
  public static extern void SafetyConstraint_addCell(HandleRef jarg1, HandleRef jarg2, double jarg3, double jarg4);

  /// <summary>
  /// Six positional doubles come before a trailing handle. addWorkspace and both matching update
  /// exports share this layout, and a transposed double compiles without notice.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_addProtectedSpace")]
  public static extern void SafetyConstraint_addProtectedSpace(HandleRef jarg1, double jarg2, double jarg3, double jarg4, double jarg5, double jarg6, double jarg7, HandleRef jarg8);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_addSphere")]
  public static extern void SafetyConstraint_addSphere(HandleRef jarg1, HandleRef jarg2, double jarg3);

  /// <summary>
  /// addSphereAbsolute and addSphereRelative share one signature, so the export name alone chooses
  /// between them.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_addSphereAbsolute")]
  public static extern void SafetyConstraint_addSphereAbsolute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, double jarg4);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_addSphereRelative")]
  public static extern void SafetyConstraint_addSphereRelative(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, double jarg4);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_addWorkspace")]
  public static extern void SafetyConstraint_addWorkspace(HandleRef jarg1, double jarg2, double jarg3, double jarg4, double jarg5, double jarg6, double jarg7, HandleRef jarg8);

  /// <summary>
  /// All three createRef overloads share the single-HandleRef signature, so only the EntryPoint
  /// suffix separates them.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_createRef__SWIG_0")]
  public static extern IntPtr SafetyConstraint_createRef__SWIG_0(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_createRef__SWIG_1")]
  public static extern IntPtr SafetyConstraint_createRef__SWIG_1(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_createRef__SWIG_2")]
  public static extern IntPtr SafetyConstraint_createRef__SWIG_2(HandleRef jarg1);

  /// <summary>
  /// The single-node getters take a uint index and the plural getters take only the handle. Both
  /// return raw pointers that this class does not track.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_getCellNode")]
  public static extern IntPtr SafetyConstraint_getCellNode(HandleRef jarg1, uint jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_getCellNodes")]
  public static extern IntPtr SafetyConstraint_getCellNodes(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_getProtectedSpaceNode")]
  public static extern IntPtr SafetyConstraint_getProtectedSpaceNode(HandleRef jarg1, uint jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_getProtectedSpaceNodes")]
  public static extern IntPtr SafetyConstraint_getProtectedSpaceNodes(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_getSafetyRootNode")]
  public static extern IntPtr SafetyConstraint_getSafetyRootNode(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_getSphereNode")]
  public static extern IntPtr SafetyConstraint_getSphereNode(HandleRef jarg1, uint jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_getSphereNodes")]
  public static extern IntPtr SafetyConstraint_getSphereNodes(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_getWorkspaceNode")]
  public static extern IntPtr SafetyConstraint_getWorkspaceNode(HandleRef jarg1, uint jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_getWorkspaceNodes")]
  public static extern IntPtr SafetyConstraint_getWorkspaceNodes(HandleRef jarg1);

  /// <summary>
  /// Each remove by uint index has a plural partner that takes only the handle.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_removeCell")]
  public static extern void SafetyConstraint_removeCell(HandleRef jarg1, uint jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_removeCells")]
  public static extern void SafetyConstraint_removeCells(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_removeProtectedSpace")]
  public static extern void SafetyConstraint_removeProtectedSpace(HandleRef jarg1, uint jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_removeProtectedSpaces")]
  public static extern void SafetyConstraint_removeProtectedSpaces(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_removeSphere")]
  public static extern void SafetyConstraint_removeSphere(HandleRef jarg1, uint jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_removeSpheres")]
  public static extern void SafetyConstraint_removeSpheres(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_removeWorkspace")]
  public static extern void SafetyConstraint_removeWorkspace(HandleRef jarg1, uint jarg2);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_removeWorkspaces")]
  public static extern void SafetyConstraint_removeWorkspaces(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_SWIGSmartPtrUpcast")]
  public static extern IntPtr SafetyConstraint_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_updateCell")]
  public static extern void SafetyConstraint_updateCell(HandleRef jarg1, uint jarg2, HandleRef jarg3, double jarg4, double jarg5);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_updateProtectedSpace")]
  public static extern void SafetyConstraint_updateProtectedSpace(HandleRef jarg1, uint jarg2, double jarg3, double jarg4, double jarg5, double jarg6, double jarg7, double jarg8, HandleRef jarg9);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_updateSphere")]
  public static extern void SafetyConstraint_updateSphere(HandleRef jarg1, uint jarg2, HandleRef jarg3, double jarg4);

  /// <summary>
  /// updateSphereAbsolute and updateSphereRelative share one signature, as their add counterparts
  /// do.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_updateSphereAbsolute")]
  public static extern void SafetyConstraint_updateSphereAbsolute(HandleRef jarg1, uint jarg2, HandleRef jarg3, HandleRef jarg4, double jarg5);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_updateSphereRelative")]
  public static extern void SafetyConstraint_updateSphereRelative(HandleRef jarg1, uint jarg2, HandleRef jarg3, HandleRef jarg4, double jarg5);

  /// <summary>
  /// Takes only the handle, unlike the per-sphere updates, which carry an index.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_updateSpheresLocations")]
  public static extern void SafetyConstraint_updateSpheresLocations(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SafetyConstraint_updateWorkspace")]
  public static extern void SafetyConstraint_updateWorkspace(HandleRef jarg1, uint jarg2, double jarg3, double jarg4, double jarg5, double jarg6, double jarg7, double jarg8, HandleRef jarg9);

  /// <summary>
  /// SqrdEuclidean's createRef forms mirror its new_ forms: no argument, or one handle.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_SqrdEuclidean_createRef__SWIG_0")]
  public static extern IntPtr SqrdEuclidean_createRef__SWIG_0();

  [DllImport("kplan", EntryPoint="CSharp_kplan_SqrdEuclidean_createRef__SWIG_1")]
  public static extern IntPtr SqrdEuclidean_createRef__SWIG_1(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_SqrdEuclidean_SWIGSmartPtrUpcast")]
  public static extern IntPtr SqrdEuclidean_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_StateValidatorAdapter_createRef")]
  public static extern IntPtr StateValidatorAdapter_createRef(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// getValidator and setValidator match the MotionValidatorAdapter exports of the same names and
  /// shapes.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_StateValidatorAdapter_getValidator")]
  public static extern IntPtr StateValidatorAdapter_getValidator(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_StateValidatorAdapter_setValidator")]
  public static extern void StateValidatorAdapter_setValidator(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// __SWIG_0 takes a uint, while __SWIG_1 and __SWIG_2 share the single-HandleRef signature and
  /// differ only in export name.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_WeightedManhattan_createRef__SWIG_0")]
  public static extern IntPtr WeightedManhattan_createRef__SWIG_0(uint jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_WeightedManhattan_createRef__SWIG_1")]
  public static extern IntPtr WeightedManhattan_createRef__SWIG_1(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_WeightedManhattan_createRef__SWIG_2")]
  public static extern IntPtr WeightedManhattan_createRef__SWIG_2(HandleRef jarg1);

  /// <summary>
  /// getWeights returns a raw pointer, while setWeights takes a handle, as PlannerSetup_setWeights
  /// does.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_WeightedManhattan_getWeights")]
  public static extern IntPtr WeightedManhattan_getWeights(HandleRef jarg1);

  [DllImport("kplan", EntryPoint="CSharp_kplan_WeightedManhattan_setWeights")]
  public static extern void WeightedManhattan_setWeights(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Follows the same raw-pointer contract as the other SmartPtrUpcast exports: there is no
  /// HandleRef, so the caller keeps the source pointer alive.
  /// </summary>
  [DllImport("kplan", EntryPoint="CSharp_kplan_WeightedManhattan_SWIGSmartPtrUpcast")]
  public static extern IntPtr WeightedManhattan_SWIGSmartPtrUpcast(IntPtr jarg1);
}

}
