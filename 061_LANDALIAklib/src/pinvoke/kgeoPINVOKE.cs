/*
 * Declares the kgeo native entry points that the geometry wrappers call, and sets up the managed
 * side of two callback channels: one for native errors and one for native strings. When
 * kgeoPINVOKE's static fields are initialized, each helper instance forces its helper's static
 * constructor to run, and that constructor passes managed delegates to the native library. Native
 * code reports a failure by calling one of those delegates. The handler builds a matching .NET
 * exception and stores it for the current thread in SWIGPendingException, chaining any exception
 * already waiting there. Every other member is a plain declaration that takes HandleRef or
 * primitive arguments and returns an IntPtr or a primitive value.
 */
namespace LANDALIA.klib.kgeo {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Entry points of the native kgeo library. Native code reports C++ exceptions through the
/// registered callbacks; they are held as pending and rethrown by the wrapper after the call returns.
/// </summary>
internal partial class kgeoPINVOKE {

  /// <summary>
  /// Holds the managed handlers for native error reports. Managed code never calls the handlers
  /// directly. The static constructor registers them, and native code invokes them through the
  /// function pointers it was given. Each handler turns one native report into a pending .NET
  /// exception whose type depends only on which callback was invoked.
  /// </summary>
  protected class SWIGExceptionHelper {

    /// <summary>
    /// Callback shape for errors that carry only a message. The delegate signature makes the
    /// marshaller convert the native text into a managed string before the handler runs.
    /// </summary>
    public delegate void ExceptionDelegate(string message);
    /// <summary>
    /// Callback shape for argument errors, which carry the name of the offending parameter as a
    /// second string after the message.
    /// </summary>
    public delegate void ExceptionArgumentDelegate(string message, string paramName);

    /// <summary>
    /// Each handler is stored in a static field because native code keeps only the function pointer
    /// made from the delegate. Without a live managed reference, the garbage collector could
    /// reclaim the delegate, and a later native error report would call into reclaimed code. Static
    /// field initializers run before the static constructor body, so these fields are already set
    /// when registration reads them.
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
    /// The three argument handlers are kept alive the same way. They are registered through their
    /// own entry point because they use the two-string signature.
    /// </summary>
    static ExceptionArgumentDelegate argumentDelegate = SetPendingArgumentException;
    static ExceptionArgumentDelegate argumentNullDelegate = SetPendingArgumentNullException;
    static ExceptionArgumentDelegate argumentOutOfRangeDelegate = SetPendingArgumentOutOfRangeException;

    /// <summary>
    /// The native side matches the delegates by position, not by name, so the call in the static
    /// constructor must list them in exactly this order. The last argument is the field
    /// systemDelegate, even though this parameter is named systemExceptionDelegate.
    /// </summary>
    [DllImport("kgeo", EntryPoint="SWIGRegisterExceptionCallbacks_kgeo")]
    public static extern void SWIGRegisterExceptionCallbacks_kgeo(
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
    /// The C# method name differs from the exported symbol. EntryPoint alone decides which native
    /// function binds, so renaming the method is harmless. A change to the EntryPoint string makes
    /// the first call fail with EntryPointNotFoundException.
    /// </summary>
    [DllImport("kgeo", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_kgeo")]
    public static extern void SWIGRegisterExceptionCallbacksArgument_kgeo(
                                ExceptionArgumentDelegate argumentDelegate,
                                ExceptionArgumentDelegate argumentNullDelegate,
                                ExceptionArgumentDelegate argumentOutOfRangeDelegate);

    /// <summary>
    /// Every single-message handler follows this pattern. Retrieve first takes any exception
    /// already pending on this thread and clears the slot, so Set never reaches its duplicate
    /// check. The earlier error survives as InnerException. For example, if native code reports an
    /// arithmetic error and then an application error before control returns, the caller sees an
    /// ApplicationException with the ArithmeticException inside.
    /// </summary>
    static void SetPendingApplicationException(string message) {
      SWIGPendingException.Set(new ApplicationException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// When nothing is pending, Retrieve returns null, so the new exception simply has no inner
    /// exception.
    /// </summary>
    static void SetPendingArithmeticException(string message) {
      SWIGPendingException.Set(new ArithmeticException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// The message text comes from native code unchanged. Only the choice of callback decides that
    /// the result is a DivideByZeroException.
    /// </summary>
    static void SetPendingDivideByZeroException(string message) {
      SWIGPendingException.Set(new DivideByZeroException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// This is a managed IndexOutOfRangeException built from the native message. The stack trace
    /// will show where it is later thrown, not the native location of the error.
    /// </summary>
    static void SetPendingIndexOutOfRangeException(string message) {
      SWIGPendingException.Set(new IndexOutOfRangeException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// As with every handler here, the exception is only created and stored. Nothing is thrown at
    /// this point, because throwing inside a callback would have to unwind through native frames.
    /// </summary>
    static void SetPendingInvalidCastException(string message) {
      SWIGPendingException.Set(new InvalidCastException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// Stored like the others. It becomes visible only when managed code later calls Retrieve on
    /// the same thread.
    /// </summary>
    static void SetPendingInvalidOperationException(string message) {
      SWIGPendingException.Set(new InvalidOperationException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// The type is written fully qualified because this file imports System but not System.IO.
    /// </summary>
    static void SetPendingIOException(string message) {
      SWIGPendingException.Set(new System.IO.IOException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// The message text is used as given, and the exception is chained like the others rather than
    /// raised by the runtime on a real null dereference.
    /// </summary>
    static void SetPendingNullReferenceException(string message) {
      SWIGPendingException.Set(new NullReferenceException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// This handler creates a new OutOfMemoryException object that carries the native message. It
    /// is separate from the one the runtime raises for managed allocation failures.
    /// </summary>
    static void SetPendingOutOfMemoryException(string message) {
      SWIGPendingException.Set(new OutOfMemoryException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// Built and chained in the same way. The arithmetic-related handlers are separate
    /// registrations, so native code picks the exact managed type.
    /// </summary>
    static void SetPendingOverflowException(string message) {
      SWIGPendingException.Set(new OverflowException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// SystemException is registered last in the first callback group. Native code reaches it by
    /// that position, not by its name.
    /// </summary>
    static void SetPendingSystemException(string message) {
      SWIGPendingException.Set(new SystemException(message, SWIGPendingException.Retrieve()));
    }

    /// <summary>
    /// This ArgumentException constructor takes the message, then the parameter name, then the
    /// inner exception. The earlier pending error is therefore chained as InnerException, just as
    /// in the single-message handlers.
    /// </summary>
    static void SetPendingArgumentException(string message, string paramName) {
      SWIGPendingException.Set(new ArgumentException(message, paramName, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// ArgumentNullException has no constructor that takes both a parameter name and an inner
    /// exception. This handler therefore retrieves the pending error itself and keeps only its
    /// text.
    /// </summary>
    static void SetPendingArgumentNullException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      // Folds the earlier error into the message. For example, message "x is null" with a pending
      // inner message "read failed" becomes "x is null Inner Exception: read failed". The earlier
      // exception's type and stack trace are lost.
      if (e != null) message = message + " Inner Exception: " + e.Message;
      // The argument order is reversed here: this constructor takes the parameter name first and
      // the message second, unlike the ArgumentException constructor above.
      SWIGPendingException.Set(new ArgumentNullException(paramName, message));
    }
    /// <summary>
    /// Handled the same way as the null case, because ArgumentOutOfRangeException also has no
    /// constructor that combines a parameter name with an inner exception.
    /// </summary>
    static void SetPendingArgumentOutOfRangeException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      // The constructor with an actual-value argument is not used, so ActualValue on the resulting
      // exception stays null.
      SWIGPendingException.Set(new ArgumentOutOfRangeException(paramName, message));
    }

    /// <summary>
    /// Runs once, before the first instance of this class is created. The instance in
    /// swigExceptionHelper exists to trigger it. Both registrations are made here, so the native
    /// side holds the handlers from then on.
    /// </summary>
    static SWIGExceptionHelper() {
      SWIGRegisterExceptionCallbacks_kgeo(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate,
                                 invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate,
                                 outOfMemoryDelegate, overflowDelegate, systemDelegate);
      // The argument handlers go through their own entry point. Without this call, the native side
      // would not receive the managed handlers for argument errors from this class.
      SWIGRegisterExceptionCallbacksArgument_kgeo(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
    }
  }

  /// <summary>
  /// Creating an instance in a static field initializer ties SWIGExceptionHelper's static
  /// constructor, and so the callback registration, to kgeoPINVOKE's own type initialization. The
  /// object itself carries no state.
  /// </summary>
  protected static SWIGExceptionHelper swigExceptionHelper = new SWIGExceptionHelper();

  /// <summary>
  /// One pending exception per thread; a second one set before the first is retrieved is a
  /// programming error in the wrapper.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// ThreadStatic gives each thread its own slot, so an error reported during a native call on
    /// one thread can be retrieved only on that same thread. The initializer runs only for the
    /// first thread, but other threads start at the default value, which is also null.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException = null;
    /// <summary>
    /// Process-wide count of threads that currently hold a pending exception. Set refuses a second
    /// exception per thread, so the count is at most one per thread. Pending and Retrieve read it
    /// first, so when it is 0 they skip the thread-static slot entirely.
    /// </summary>
    private static int numExceptionsPending = 0;
    /// <summary>
    /// Guards only the increments and decrements of the counter. The thread-static slot needs no
    /// lock because no other thread can reach it.
    /// </summary>
    private static readonly object exceptionsLock = new object();

    /// <summary>
    /// True only when the shared counter is positive and this thread's own slot holds an exception.
    /// For example, if thread A has one pending, the counter is 1, but thread B still sees false.
    /// Reading this property does not clear anything; only Retrieve does.
    /// </summary>
    public static bool Pending {
      get {
        bool pending = false;
        // The counter is read without the lock. A stale value can only delay or skip the slot
        // check, and the slot itself is private to this thread.
        if (numExceptionsPending > 0)
          if (pendingException != null)
            pending = true;
        return pending;
      }
    }

    /// <summary>
    /// Stores e for the current thread and counts it. A thread may hold only one pending exception
    /// at a time, and the handlers above respect this by calling Retrieve before Set.
    /// </summary>
    public static void Set(Exception e) {
      // Reaching this point means an earlier native error on this thread was never retrieved. The
      // new exception e becomes the inner exception of the thrown ApplicationException. The
      // earlier exception stays in the slot, and the counter is not raised.
      if (pendingException != null)
        throw new ApplicationException("FATAL: An earlier pending exception from unmanaged code was missed and thus not thrown (" + pendingException.ToString() + ")", e);
      // The slot is written before the counter rises. Another thread that reads the counter as
      // positive still checks its own slot, so the order cannot make it see this exception.
      pendingException = e;
      // The increment is locked because every thread shares the counter, and ++ on a static int is
      // not atomic.
      lock(exceptionsLock) {
        numExceptionsPending++;
      }
    }

    /// <summary>
    /// Returns this thread's pending exception and clears it, or returns null when there is none.
    /// Each successful retrieval lowers the shared counter by one, so the counter returns to 0 once
    /// every thread has taken its exception.
    /// </summary>
    public static Exception Retrieve() {
      Exception e = null;
      // When no thread has anything pending, the method returns null without reading the
      // thread-static field.
      if (numExceptionsPending > 0) {
        if (pendingException != null) {
          // The exception is copied out before the slot is cleared, so the caller still receives
          // it.
          e = pendingException;
          // The slot is cleared before the counter is lowered. A following Set on this thread
          // therefore does not treat the retrieved exception as one that was missed.
          pendingException = null;
          lock(exceptionsLock) {
            // The decrement happens only when this thread actually had an exception, so one
            // thread's Retrieve cannot lower another thread's share of the count.
            numExceptionsPending--;
          }
        }
      }
      // The result is null both when nothing was pending anywhere and when only other threads had
      // exceptions waiting.
      return e;
    }
  }

  /// <summary>
  /// Lets native code build managed strings for returned std::string values.
  /// </summary>
  protected class SWIGStringHelper {

    /// <summary>
    /// Native code passes its text in and receives the returned string. The delegate signature
    /// makes the marshaller convert the native text to a managed string on entry and back to native
    /// text on return.
    /// </summary>
    public delegate string SWIGStringDelegate(string message);
    /// <summary>
    /// Kept in a static field for the same reason as the exception handlers: native code holds only
    /// a function pointer to this delegate, so the managed reference must outlive every native call
    /// that might use it.
    /// </summary>
    static SWIGStringDelegate stringDelegate = CreateString;

    /// <summary>
    /// Receives the single string callback. It is called once, from the static constructor below.
    /// </summary>
    [DllImport("kgeo", EntryPoint="SWIGRegisterStringCallback_kgeo")]
    public static extern void SWIGRegisterStringCallback_kgeo(SWIGStringDelegate stringDelegate);

    /// <summary>
    /// Returns its argument unchanged. All the conversion work is done by marshalling the
    /// delegate's parameter and return value.
    /// </summary>
    static string CreateString(string cString) {
      return cString;
    }

    /// <summary>
    /// Registers CreateString once, before the first instance is created. As with the exception
    /// helper, the instance in swigStringHelper below exists only to trigger this.
    /// </summary>
    static SWIGStringHelper() {
      SWIGRegisterStringCallback_kgeo(stringDelegate);
    }
  }

  /// <summary>
  /// The second helper initializer of kgeoPINVOKE. Together with swigExceptionHelper, it makes both
  /// callback registrations part of this class's type initialization.
  /// </summary>
  static protected SWIGStringHelper swigStringHelper = new SWIGStringHelper();

  /// <summary>
  /// The native declarations from here on share one shape. Each wrapped native object is passed as
  /// a HandleRef, which keeps its managed wrapper reachable by the garbage collector until the call
  /// returns. Each native object that comes back arrives as an IntPtr, which the caller must wrap
  /// before use. Handles are untyped, so only the entry point name says what kind of object each
  /// handle must refer to.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_AxesBase_add")]
  public static extern void AxesBase_add(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// createRef takes two handles and returns a raw pointer. add takes the same two-handle shape but
  /// returns nothing.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_AxesBase_createRef")]
  public static extern IntPtr AxesBase_createRef(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Getters that return IntPtr give a raw native pointer. Its contents can be read from C# only
  /// after it is wrapped.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_AxesBase_getCenters")]
  public static extern IntPtr AxesBase_getCenters(HandleRef jarg1);

  /// <summary>
  /// Like getCenters, this returns only a pointer. Reading the set it refers to takes further calls
  /// through its own wrapper.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_AxesBase_getHalfAxesSet")]
  public static extern IntPtr AxesBase_getHalfAxesSet(HandleRef jarg1);

  /// <summary>
  /// The size is an unsigned 32-bit value, so it is never negative. Converting it to int needs a
  /// check above int.MaxValue.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_AxesBase_getSize")]
  public static extern uint AxesBase_getSize(HandleRef jarg1);

  /// <summary>
  /// Box has three families of creation entry points: createCopy from an existing Box handle,
  /// createRef overloads numbered 0 to 2, and the new_Box constructors further down.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Box_createCopy")]
  public static extern IntPtr Box_createCopy(HandleRef jarg1);

  /// <summary>
  /// Overloads 0 and 1 have identical C# signatures (two handles). Only the EntryPoint suffix
  /// selects which native overload runs, and because HandleRef is untyped, the compiler cannot
  /// catch a handle of the wrong native kind.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Box_createRef__SWIG_0")]
  public static extern IntPtr Box_createRef__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Box_createRef__SWIG_1")]
  public static extern IntPtr Box_createRef__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Overload 2 takes a single handle, so overloads 0 and 1 are the only ones that can be confused
  /// by signature.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Box_createRef__SWIG_2")]
  public static extern IntPtr Box_createRef__SWIG_2(HandleRef jarg1);

  /// <summary>
  /// Each Box getter takes only the box handle and returns a raw pointer, which the caller wraps to
  /// read the center, corners, extent and so on.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Box_getCenter")]
  public static extern IntPtr Box_getCenter(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Box_getCorners")]
  public static extern IntPtr Box_getCorners(HandleRef jarg1);

  /// <summary>
  /// getExtent and getHalfAxes are separate native calls. Code that needs both pays for two round
  /// trips.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Box_getExtent")]
  public static extern IntPtr Box_getExtent(HandleRef jarg1);

  /// <summary>
  /// getFrame and getSurface follow the same pattern: one handle in, one pointer out.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Box_getFrame")]
  public static extern IntPtr Box_getFrame(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Box_getHalfAxes")]
  public static extern IntPtr Box_getHalfAxes(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Box_getSurface")]
  public static extern IntPtr Box_getSurface(HandleRef jarg1);

  /// <summary>
  /// Upcasts take a raw IntPtr instead of a HandleRef, so nothing keeps a managed owner alive
  /// during the call. The caller must hold the Box's wrapper itself until the returned pointer has
  /// been wrapped.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Box_SWIGSmartPtrUpcast")]
  public static extern IntPtr Box_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// The two create overloads differ only in argument count (three handles or two). The native side
  /// decides what the missing third argument means.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_BoxFactory_create__SWIG_0")]
  public static extern IntPtr BoxFactory_create__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_BoxFactory_create__SWIG_1")]
  public static extern IntPtr BoxFactory_create__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// createMesh takes the same three-handle shape as create overload 0 but is a different native
  /// symbol, so the two cannot be swapped by changing the arguments.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_BoxFactory_createMesh")]
  public static extern IntPtr BoxFactory_createMesh(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// addBox takes the set's handle first and the box's handle second. Swapping them still compiles,
  /// since both are HandleRef.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_BoxSet_addBox")]
  public static extern void BoxSet_addBox(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// createRef comes in two shapes, with no arguments or with two handles. new_BoxSet further down
  /// has the same two shapes.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_BoxSet_createRef__SWIG_0")]
  public static extern IntPtr BoxSet_createRef__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_BoxSet_createRef__SWIG_1")]
  public static extern IntPtr BoxSet_createRef__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The index is a uint, so a negative int index must be rejected before conversion. Otherwise it
  /// wraps to a large positive value: -1 becomes 4294967295 in an unchecked cast.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_BoxSet_getBox")]
  public static extern IntPtr BoxSet_getBox(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Like the other upcasts, this takes a raw IntPtr, so the BoxSet's wrapper must be kept alive by
  /// the caller for the duration of the call.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_BoxSet_SWIGSmartPtrUpcast")]
  public static extern IntPtr BoxSet_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Each named colour comes as a pair of overloads: 0 takes one double and 1 takes none. The same
  /// pairing repeats for green, orange and red, and for Material further down.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_blue__SWIG_0")]
  public static extern IntPtr Color_blue__SWIG_0(double jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_blue__SWIG_1")]
  public static extern IntPtr Color_blue__SWIG_1();

  /// <summary>
  /// createRef has four shapes: no arguments, four doubles, three doubles, or a handle to an
  /// existing Color. The numeric suffix decides which native overload runs.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_createRef__SWIG_0")]
  public static extern IntPtr Color_createRef__SWIG_0();

  /// <summary>
  /// The four doubles are passed by position. Two swapped values compile and silently change the
  /// colour.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_createRef__SWIG_1")]
  public static extern IntPtr Color_createRef__SWIG_1(double jarg1, double jarg2, double jarg3, double jarg4);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_createRef__SWIG_2")]
  public static extern IntPtr Color_createRef__SWIG_2(double jarg1, double jarg2, double jarg3);

  /// <summary>
  /// Overload 3 takes a Color handle, so this is the only createRef form that reads another native
  /// object.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_createRef__SWIG_3")]
  public static extern IntPtr Color_createRef__SWIG_3(HandleRef jarg1);

  /// <summary>
  /// Channel getters return plain doubles by value, so no handle needs wrapping and no release is
  /// involved.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_getAlpha")]
  public static extern double Color_getAlpha(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_getBlue")]
  public static extern double Color_getBlue(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_getGreen")]
  public static extern double Color_getGreen(HandleRef jarg1);

  /// <summary>
  /// Unlike the channel getters, getPclRgb and getRGBAlpha return native pointers that must be
  /// wrapped.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_getPclRgb")]
  public static extern IntPtr Color_getPclRgb(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_getRed")]
  public static extern double Color_getRed(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_getRGBAlpha")]
  public static extern IntPtr Color_getRGBAlpha(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_green__SWIG_0")]
  public static extern IntPtr Color_green__SWIG_0(double jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_green__SWIG_1")]
  public static extern IntPtr Color_green__SWIG_1();

  /// <summary>
  /// The bool return uses the default DllImport marshalling, a 4-byte Win32 BOOL, so the native
  /// function must return a 32-bit value where any nonzero value means true.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_isEqual")]
  public static extern bool Color_isEqual(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// There are two overloads, with four doubles or three. The native side decides what the missing
  /// fourth value means.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_mapValue2RainbowColor__SWIG_0")]
  public static extern IntPtr Color_mapValue2RainbowColor__SWIG_0(double jarg1, double jarg2, double jarg3, double jarg4);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_mapValue2RainbowColor__SWIG_1")]
  public static extern IntPtr Color_mapValue2RainbowColor__SWIG_1(double jarg1, double jarg2, double jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_orange__SWIG_0")]
  public static extern IntPtr Color_orange__SWIG_0(double jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_orange__SWIG_1")]
  public static extern IntPtr Color_orange__SWIG_1();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_red__SWIG_0")]
  public static extern IntPtr Color_red__SWIG_0(double jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Color_red__SWIG_1")]
  public static extern IntPtr Color_red__SWIG_1();

  /// <summary>
  /// createRef takes two handles and returns a pointer. setMaterial and restoreMaterials then act
  /// on that object through its own handle.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_ColorizeGeometries_createRef")]
  public static extern IntPtr ColorizeGeometries_createRef(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// restoreMaterials receives only the object's handle. Anything it restores must therefore
  /// already be held on the native side.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_ColorizeGeometries_restoreMaterials")]
  public static extern void ColorizeGeometries_restoreMaterials(HandleRef jarg1);

  /// <summary>
  /// setMaterial takes the object handle first and the material handle second, and returns nothing.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_ColorizeGeometries_setMaterial")]
  public static extern void ColorizeGeometries_setMaterial(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_ColorizeGeometries_SWIGSmartPtrUpcast")]
  public static extern IntPtr ColorizeGeometries_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// There are eight overloads. Each even/odd pair differs by one trailing double: the even one
  /// passes it and the odd one omits it. For example, overload 4 takes four doubles and overload 5
  /// takes three.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_CosFactory_create__SWIG_0")]
  public static extern IntPtr CosFactory_create__SWIG_0(double jarg1, double jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_CosFactory_create__SWIG_1")]
  public static extern IntPtr CosFactory_create__SWIG_1(double jarg1);

  /// <summary>
  /// Overloads 2 and 3 put a handle between doubles, so the argument order matters as much as the
  /// values.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_CosFactory_create__SWIG_2")]
  public static extern IntPtr CosFactory_create__SWIG_2(double jarg1, HandleRef jarg2, double jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_CosFactory_create__SWIG_3")]
  public static extern IntPtr CosFactory_create__SWIG_3(double jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_CosFactory_create__SWIG_4")]
  public static extern IntPtr CosFactory_create__SWIG_4(double jarg1, double jarg2, double jarg3, double jarg4);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_CosFactory_create__SWIG_5")]
  public static extern IntPtr CosFactory_create__SWIG_5(double jarg1, double jarg2, double jarg3);

  /// <summary>
  /// Overloads 6 and 7 take three doubles and a handle, with overload 6 adding a final double.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_CosFactory_create__SWIG_6")]
  public static extern IntPtr CosFactory_create__SWIG_6(double jarg1, double jarg2, double jarg3, HandleRef jarg4, double jarg5);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_CosFactory_create__SWIG_7")]
  public static extern IntPtr CosFactory_create__SWIG_7(double jarg1, double jarg2, double jarg3, HandleRef jarg4);

  /// <summary>
  /// Seven doubles are followed by one handle. Every double is positional and untyped, so swapping
  /// two of them compiles and silently changes the shape produced.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_CylinderSliceFactory_create")]
  public static extern IntPtr CylinderSliceFactory_create(double jarg1, double jarg2, double jarg3, double jarg4, double jarg5, double jarg6, double jarg7, HandleRef jarg8);

  /// <summary>
  /// Release entry points. Each takes the handle of the native object to destroy and returns void,
  /// so a failure can only be reported through the pending-exception callbacks. Because the
  /// argument is a HandleRef, the wrapper stays reachable until destruction completes.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_AxesBase")]
  public static extern void delete_AxesBase(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_Box")]
  public static extern void delete_Box(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_BoxFactory")]
  public static extern void delete_BoxFactory(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_BoxSet")]
  public static extern void delete_BoxSet(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_Color")]
  public static extern void delete_Color(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_ColorizeGeometries")]
  public static extern void delete_ColorizeGeometries(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_CosFactory")]
  public static extern void delete_CosFactory(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_CylinderSliceFactory")]
  public static extern void delete_CylinderSliceFactory(HandleRef jarg1);

  /// <summary>
  /// Each release function is bound to one type name. The handle passed must refer to that native
  /// type, since HandleRef carries no type information.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_DoubleVector")]
  public static extern void delete_DoubleVector(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_DrawingParameters")]
  public static extern void delete_DrawingParameters(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_FindByName")]
  public static extern void delete_FindByName(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_GeometricNode")]
  public static extern void delete_GeometricNode(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_GeometricNodeBase")]
  public static extern void delete_GeometricNodeBase(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_GeometricNodeSerializer")]
  public static extern void delete_GeometricNodeSerializer(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_GeometricNodeSet")]
  public static extern void delete_GeometricNodeSet(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_GeometricNodeVector")]
  public static extern void delete_GeometricNodeVector(HandleRef jarg1);

  /// <summary>
  /// Each subscriber interface has its own release function. The handle must match the interface
  /// named in the entry point, not just any subscriber.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_IAttachChildSignalSubscriber")]
  public static extern void delete_IAttachChildSignalSubscriber(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_IDeleteSignalSubscriber")]
  public static extern void delete_IDeleteSignalSubscriber(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_IDetachChildSignalSubscriber")]
  public static extern void delete_IDetachChildSignalSubscriber(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_IGeometricNodeSignalsSubscriber")]
  public static extern void delete_IGeometricNodeSignalsSubscriber(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_IGeometrySignalSubscriber")]
  public static extern void delete_IGeometrySignalSubscriber(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_Inertia")]
  public static extern void delete_Inertia(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_INodeHandler")]
  public static extern void delete_INodeHandler(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_IRenderAsGeometricNode")]
  public static extern void delete_IRenderAsGeometricNode(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_ITransformationSignalSubscriber")]
  public static extern void delete_ITransformationSignalSubscriber(HandleRef jarg1);

  /// <summary>
  /// Point and point-cloud release functions come in pairs for each variant: plain, N, NRgb, Rgb
  /// and RgbA.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_IXyzNPoint")]
  public static extern void delete_IXyzNPoint(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_IXyzNPointCloud")]
  public static extern void delete_IXyzNPointCloud(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_IXyzNRgbPoint")]
  public static extern void delete_IXyzNRgbPoint(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_IXyzNRgbPointCloud")]
  public static extern void delete_IXyzNRgbPointCloud(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_IXyzPoint")]
  public static extern void delete_IXyzPoint(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_IXyzPointCloud")]
  public static extern void delete_IXyzPointCloud(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_IXyzRgbAPoint")]
  public static extern void delete_IXyzRgbAPoint(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_IXyzRgbAPointCloud")]
  public static extern void delete_IXyzRgbAPointCloud(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_IXyzRgbPoint")]
  public static extern void delete_IXyzRgbPoint(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_IXyzRgbPointCloud")]
  public static extern void delete_IXyzRgbPointCloud(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_Line")]
  public static extern void delete_Line(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_LineFactory")]
  public static extern void delete_LineFactory(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_LineSet")]
  public static extern void delete_LineSet(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_Material")]
  public static extern void delete_Material(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_MeshAlgorithms")]
  public static extern void delete_MeshAlgorithms(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_MeshBase")]
  public static extern void delete_MeshBase(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_OrthogonalAxes")]
  public static extern void delete_OrthogonalAxes(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_OrthogonalAxesVector")]
  public static extern void delete_OrthogonalAxesVector(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_Phong")]
  public static extern void delete_Phong(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_PhysicsMaterial")]
  public static extern void delete_PhysicsMaterial(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_Point3Adapter")]
  public static extern void delete_Point3Adapter(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_Point3Set")]
  public static extern void delete_Point3Set(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_Point3SetAdapter")]
  public static extern void delete_Point3SetAdapter(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_PointCloudFactory")]
  public static extern void delete_PointCloudFactory(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_PointCloudSet")]
  public static extern void delete_PointCloudSet(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_PointCloudSetVector")]
  public static extern void delete_PointCloudSetVector(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_PreorderTraversalHandler")]
  public static extern void delete_PreorderTraversalHandler(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_PrismFactory")]
  public static extern void delete_PrismFactory(HandleRef jarg1);

  /// <summary>
  /// delete_RigidBody, delete_RigidBodyVector and delete_TriangleSet release objects whose creation
  /// entry points are declared in the other files of this partial class.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_RigidBody")]
  public static extern void delete_RigidBody(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_RigidBodyVector")]
  public static extern void delete_RigidBodyVector(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_Sphere")]
  public static extern void delete_Sphere(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_SphereSet")]
  public static extern void delete_SphereSet(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_StringVector")]
  public static extern void delete_StringVector(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_TriangleSet")]
  public static extern void delete_TriangleSet(HandleRef jarg1);

  /// <summary>
  /// The vector release functions spell the prefix "XYz", unlike the "IXyz" interfaces. The
  /// EntryPoint string must keep this exact spelling to bind.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_XYzNPointCloudVector")]
  public static extern void delete_XYzNPointCloudVector(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_XYzNRgbPointCloudVector")]
  public static extern void delete_XYzNRgbPointCloudVector(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_XYzPointCloudVector")]
  public static extern void delete_XYzPointCloudVector(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_XYzRgbAPointCloudVector")]
  public static extern void delete_XYzRgbAPointCloudVector(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_delete_XYzRgbPointCloudVector")]
  public static extern void delete_XYzRgbPointCloudVector(HandleRef jarg1);

  /// <summary>
  /// The string parameter uses the DllImport default marshalling (CharSet.Ansi), so the name is
  /// passed as a null-terminated narrow string. Overload 1 takes a handle instead.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_FindByName_createRef__SWIG_0")]
  public static extern IntPtr FindByName_createRef__SWIG_0(string jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_FindByName_createRef__SWIG_1")]
  public static extern IntPtr FindByName_createRef__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// getResult takes only the finder's handle and returns a pointer. The result lives on the native
  /// side until it is wrapped.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_FindByName_getResult")]
  public static extern IntPtr FindByName_getResult(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_FindByName_SWIGSmartPtrUpcast")]
  public static extern IntPtr FindByName_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// GeometricNode mutators take the node handle first and the other object second. Both are
  /// untyped HandleRefs, so the compiler does not check the argument order.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_addChildConstAbsFrame")]
  public static extern void GeometricNode_addChildConstAbsFrame(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_addGeometry")]
  public static extern void GeometricNode_addGeometry(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_attachChild")]
  public static extern void GeometricNode_attachChild(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Each connectTo function takes the node and a second handle and returns a native pointer.
  /// Nothing in this class stores that pointer, so the caller has to keep and wrap it.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_connectToAttachChildSignal")]
  public static extern IntPtr GeometricNode_connectToAttachChildSignal(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_connectToDeleteSignal")]
  public static extern IntPtr GeometricNode_connectToDeleteSignal(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_connectToDetachChildSignal")]
  public static extern IntPtr GeometricNode_connectToDetachChildSignal(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_connectToGeometricNodeSignals")]
  public static extern IntPtr GeometricNode_connectToGeometricNodeSignals(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_connectToGeometrySignal")]
  public static extern IntPtr GeometricNode_connectToGeometrySignal(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_connectToTransformationSignal")]
  public static extern IntPtr GeometricNode_connectToTransformationSignal(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Overload 0 takes no arguments. Overload 1 takes a string, marshalled the same way as the
  /// FindByName name.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_createRef__SWIG_0")]
  public static extern IntPtr GeometricNode_createRef__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_createRef__SWIG_1")]
  public static extern IntPtr GeometricNode_createRef__SWIG_1(string jarg1);

  /// <summary>
  /// Unlike attachChild, detachChild returns a native pointer, which the caller receives for
  /// wrapping.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_detachChild")]
  public static extern IntPtr GeometricNode_detachChild(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// All transform getters return native pointers. getTransformWithRespectTo also takes a second
  /// node handle.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_getAbsTransform")]
  public static extern IntPtr GeometricNode_getAbsTransform(HandleRef jarg1);

  /// <summary>
  /// getAllTriangles and getTriangles are distinct native symbols with the same one-handle
  /// signature, so picking the wrong name still compiles.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_getAllTriangles")]
  public static extern IntPtr GeometricNode_getAllTriangles(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_getBoxes")]
  public static extern IntPtr GeometricNode_getBoxes(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_getGeometries")]
  public static extern IntPtr GeometricNode_getGeometries(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_getID")]
  public static extern IntPtr GeometricNode_getID(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_getInertia")]
  public static extern IntPtr GeometricNode_getInertia(HandleRef jarg1);

  /// <summary>
  /// getIsRenderable returns a bool and setIsRenderable takes one. Both are marshalled as a 4-byte
  /// BOOL by default.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_getIsRenderable")]
  public static extern bool GeometricNode_getIsRenderable(HandleRef jarg1);

  /// <summary>
  /// getLines comes with an extra double (overload 0) and without it (overload 1).
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_getLines__SWIG_0")]
  public static extern IntPtr GeometricNode_getLines__SWIG_0(HandleRef jarg1, double jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_getLines__SWIG_1")]
  public static extern IntPtr GeometricNode_getLines__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// Each typed getter returns a separate pointer. Reading several kinds of content from one node
  /// takes one native call per kind.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_getPointCloudSets")]
  public static extern IntPtr GeometricNode_getPointCloudSets(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_getSpheres")]
  public static extern IntPtr GeometricNode_getSpheres(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_getTransform")]
  public static extern IntPtr GeometricNode_getTransform(HandleRef jarg1);

  /// <summary>
  /// The second handle is the other node. Swapping the two handles compiles but asks for the
  /// reverse relation.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_getTransformWithRespectTo")]
  public static extern IntPtr GeometricNode_getTransformWithRespectTo(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_getTriangles")]
  public static extern IntPtr GeometricNode_getTriangles(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_getXyzNormalPointClouds")]
  public static extern IntPtr GeometricNode_getXyzNormalPointClouds(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_getXyzPointClouds")]
  public static extern IntPtr GeometricNode_getXyzPointClouds(HandleRef jarg1);

  /// <summary>
  /// setAbsTransform and setTransform both take the node and one transform handle, so only the name
  /// separates them.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_setAbsTransform")]
  public static extern void GeometricNode_setAbsTransform(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_setGeometries")]
  public static extern void GeometricNode_setGeometries(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_setInertia")]
  public static extern void GeometricNode_setInertia(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_setIsRenderable")]
  public static extern void GeometricNode_setIsRenderable(HandleRef jarg1, bool jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_setTransform")]
  public static extern void GeometricNode_setTransform(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Takes three handles: the node, then two more. Their meaning is fixed only by position.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_setTransformWithRespectTo")]
  public static extern void GeometricNode_setTransformWithRespectTo(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNode_SWIGSmartPtrUpcast")]
  public static extern IntPtr GeometricNode_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// GeometricNodeBase declares its own attachChild and detachChild entry points alongside
  /// GeometricNode's. They are distinct native symbols, and the handle passed must match the type
  /// named in each entry point.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_addChild")]
  public static extern void GeometricNodeBase_addChild(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// addChildren takes a second handle rather than a C# array, so several children are added in one
  /// native call.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_addChildren")]
  public static extern void GeometricNodeBase_addChildren(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_attachChild")]
  public static extern void GeometricNodeBase_attachChild(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The three detach functions return pointers: detachChild for one given child, and
  /// detachChildren and detachFromParent from the node handle alone.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_detachChild")]
  public static extern IntPtr GeometricNodeBase_detachChild(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_detachChildren")]
  public static extern IntPtr GeometricNodeBase_detachChildren(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_detachFromParent")]
  public static extern IntPtr GeometricNodeBase_detachFromParent(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_getChildren")]
  public static extern IntPtr GeometricNodeBase_getChildren(HandleRef jarg1);

  /// <summary>
  /// The tree predicates return bool. The two-handle forms compare the node with a second node, and
  /// the OrThis variants are separate native symbols.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_getIsLeaf")]
  public static extern bool GeometricNodeBase_getIsLeaf(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_getIsPredecessor")]
  public static extern bool GeometricNodeBase_getIsPredecessor(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_getIsPredecessorOrThis")]
  public static extern bool GeometricNodeBase_getIsPredecessorOrThis(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_getIsRoot")]
  public static extern bool GeometricNodeBase_getIsRoot(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_getIsSuccessor")]
  public static extern bool GeometricNodeBase_getIsSuccessor(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_getIsSuccessorOrThis")]
  public static extern bool GeometricNodeBase_getIsSuccessorOrThis(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// getLeaveNodes, getChildren and getSubtreeNodes each return a raw pointer, which must be
  /// wrapped to read the nodes it refers to.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_getLeaveNodes")]
  public static extern IntPtr GeometricNodeBase_getLeaveNodes(HandleRef jarg1);

  /// <summary>
  /// The child count is unsigned, unlike the int returned by GeometricNodeVector_size in another
  /// file of this class.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_getNumChildren")]
  public static extern uint GeometricNodeBase_getNumChildren(HandleRef jarg1);

  /// <summary>
  /// getParent and getRoot return raw pointers from the node handle alone.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_getParent")]
  public static extern IntPtr GeometricNodeBase_getParent(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_getRoot")]
  public static extern IntPtr GeometricNodeBase_getRoot(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_getSubtreeNodes")]
  public static extern IntPtr GeometricNodeBase_getSubtreeNodes(HandleRef jarg1);

  /// <summary>
  /// preorderTraversal takes the node and a handler handle. Through the HandleRef, the handler's
  /// wrapper stays reachable for the whole native traversal, however many nodes are visited.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeBase_preorderTraversal")]
  public static extern void GeometricNodeBase_preorderTraversal(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The deserializers take a file path and return a native pointer. The path is sent as a narrow
  /// null-terminated string under the default CharSet.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeSerializer_deserializeFromBinFile")]
  public static extern IntPtr GeometricNodeSerializer_deserializeFromBinFile(string jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeSerializer_deserializeFromTextFile")]
  public static extern IntPtr GeometricNodeSerializer_deserializeFromTextFile(string jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeSerializer_deserializeFromXmlFile")]
  public static extern IntPtr GeometricNodeSerializer_deserializeFromXmlFile(string jarg1);

  /// <summary>
  /// The serializers take the node handle followed by the path and return void, so a failure can
  /// surface only as a pending exception, such as the IOException handler creates.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeSerializer_serializeToBinFile")]
  public static extern void GeometricNodeSerializer_serializeToBinFile(HandleRef jarg1, string jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeSerializer_serializeToTextFile")]
  public static extern void GeometricNodeSerializer_serializeToTextFile(HandleRef jarg1, string jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_GeometricNodeSerializer_serializeToXmlFile")]
  public static extern void GeometricNodeSerializer_serializeToXmlFile(HandleRef jarg1, string jarg2);

  /// <summary>
  /// Inertia has createCopy, two createRef shapes (no arguments, or a double plus two handles) and,
  /// further down, three new_Inertia constructors.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Inertia_createCopy")]
  public static extern IntPtr Inertia_createCopy(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Inertia_createRef__SWIG_0")]
  public static extern IntPtr Inertia_createRef__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Inertia_createRef__SWIG_1")]
  public static extern IntPtr Inertia_createRef__SWIG_1(double jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Inertia_getCenterOfMass")]
  public static extern IntPtr Inertia_getCenterOfMass(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Inertia_getInertiaTensor")]
  public static extern IntPtr Inertia_getInertiaTensor(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Inertia_getMass")]
  public static extern double Inertia_getMass(HandleRef jarg1);

  /// <summary>
  /// huygensSteiner overload 0 takes three handles and overload 1 takes two. Both return a pointer.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Inertia_huygensSteiner__SWIG_0")]
  public static extern IntPtr Inertia_huygensSteiner__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Inertia_huygensSteiner__SWIG_1")]
  public static extern IntPtr Inertia_huygensSteiner__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// scale takes the handle and two doubles and returns void, so it acts on the native Inertia
  /// object itself.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Inertia_scale")]
  public static extern void Inertia_scale(HandleRef jarg1, double jarg2, double jarg3);

  /// <summary>
  /// get_call_operator takes only the handler's handle and returns a pointer to be wrapped.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_INodeHandler_get_call_operator")]
  public static extern IntPtr INodeHandler_get_call_operator(HandleRef jarg1);

  /// <summary>
  /// renderAsGeometricNode takes the object, a double and a further handle, and returns a native
  /// pointer.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IRenderAsGeometricNode_renderAsGeometricNode")]
  public static extern IntPtr IRenderAsGeometricNode_renderAsGeometricNode(HandleRef jarg1, double jarg2, HandleRef jarg3);

  /// <summary>
  /// handleTransformationSignal takes the subscriber and one more handle and returns nothing.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_ITransformationSignalSubscriber_handleTransformationSignal")]
  public static extern void ITransformationSignalSubscriber_handleTransformationSignal(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Normal components are read and written one double at a time, so each component costs a
  /// separate native call.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNPoint_getNx")]
  public static extern double IXyzNPoint_getNx(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNPoint_getNy")]
  public static extern double IXyzNPoint_getNy(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNPoint_getNz")]
  public static extern double IXyzNPoint_getNz(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNPoint_setNx")]
  public static extern void IXyzNPoint_setNx(HandleRef jarg1, double jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNPoint_setNy")]
  public static extern void IXyzNPoint_setNy(HandleRef jarg1, double jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNPoint_setNz")]
  public static extern void IXyzNPoint_setNz(HandleRef jarg1, double jarg2);

  /// <summary>
  /// The upcast takes a raw IntPtr, so the point's wrapper must stay alive for the duration of the
  /// call.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNPoint_SWIGSmartPtrUpcast")]
  public static extern IntPtr IXyzNPoint_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Clouds are indexed with uint. The same -1 to 4294967295 wrap applies if a signed index is cast
  /// without a check.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNPointCloud_addPoint")]
  public static extern void IXyzNPointCloud_addPoint(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNPointCloud_getXyzNPoint")]
  public static extern IntPtr IXyzNPointCloud_getXyzNPoint(HandleRef jarg1, uint jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNPointCloud_SWIGSmartPtrUpcast")]
  public static extern IntPtr IXyzNPointCloud_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// The NRgb point repeats the normal accessors under its own entry points. A handle of this type
  /// must use these, not the IXyzNPoint ones.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNRgbPoint_getNx")]
  public static extern double IXyzNRgbPoint_getNx(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNRgbPoint_getNy")]
  public static extern double IXyzNRgbPoint_getNy(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNRgbPoint_getNz")]
  public static extern double IXyzNRgbPoint_getNz(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNRgbPoint_setNx")]
  public static extern void IXyzNRgbPoint_setNx(HandleRef jarg1, double jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNRgbPoint_setNy")]
  public static extern void IXyzNRgbPoint_setNy(HandleRef jarg1, double jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNRgbPoint_setNz")]
  public static extern void IXyzNRgbPoint_setNz(HandleRef jarg1, double jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNRgbPoint_SWIGSmartPtrUpcast")]
  public static extern IntPtr IXyzNRgbPoint_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNRgbPointCloud_addPoint")]
  public static extern void IXyzNRgbPointCloud_addPoint(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNRgbPointCloud_getXyzNRgbPoint")]
  public static extern IntPtr IXyzNRgbPointCloud_getXyzNRgbPoint(HandleRef jarg1, uint jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzNRgbPointCloud_SWIGSmartPtrUpcast")]
  public static extern IntPtr IXyzNRgbPointCloud_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Coordinates are read and set one double per call. Copying a point therefore costs three native
  /// calls each way.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzPoint_getX")]
  public static extern double IXyzPoint_getX(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzPoint_getY")]
  public static extern double IXyzPoint_getY(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzPoint_getZ")]
  public static extern double IXyzPoint_getZ(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzPoint_setX")]
  public static extern void IXyzPoint_setX(HandleRef jarg1, double jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzPoint_setY")]
  public static extern void IXyzPoint_setY(HandleRef jarg1, double jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzPoint_setZ")]
  public static extern void IXyzPoint_setZ(HandleRef jarg1, double jarg2);

  /// <summary>
  /// getNumPoints is unsigned and getPoint takes a uint index, so a loop can stay in uint from
  /// start to end without conversion.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzPointCloud_addPoint")]
  public static extern void IXyzPointCloud_addPoint(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzPointCloud_getNumPoints")]
  public static extern uint IXyzPointCloud_getNumPoints(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzPointCloud_getPoint")]
  public static extern IntPtr IXyzPointCloud_getPoint(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// The alpha accessors are a single double each way, separate from any colour channels.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzRgbAPoint_getAlpha")]
  public static extern double IXyzRgbAPoint_getAlpha(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzRgbAPoint_setAlpha")]
  public static extern void IXyzRgbAPoint_setAlpha(HandleRef jarg1, double jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzRgbAPoint_SWIGSmartPtrUpcast")]
  public static extern IntPtr IXyzRgbAPoint_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzRgbAPointCloud_addPoint")]
  public static extern void IXyzRgbAPointCloud_addPoint(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzRgbAPointCloud_getXyzRgbAPoint")]
  public static extern IntPtr IXyzRgbAPointCloud_getXyzRgbAPoint(HandleRef jarg1, uint jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_IXyzRgbAPointCloud_SWIGSmartPtrUpcast")]
  public static extern IntPtr IXyzRgbAPointCloud_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Line overload 0 takes two handles and a double, and overload 1 drops the double.
  /// new_Line__SWIG_1 below takes the same three arguments.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Line_createRef__SWIG_0")]
  public static extern IntPtr Line_createRef__SWIG_0(HandleRef jarg1, HandleRef jarg2, double jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Line_createRef__SWIG_1")]
  public static extern IntPtr Line_createRef__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Line_getEndPoint")]
  public static extern IntPtr Line_getEndPoint(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Line_getLineWidth")]
  public static extern double Line_getLineWidth(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Line_getStartPoint")]
  public static extern IntPtr Line_getStartPoint(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Line_SWIGSmartPtrUpcast")]
  public static extern IntPtr Line_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// createLine and createLines each come with and without a trailing double after three handles.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_LineFactory_createLine__SWIG_0")]
  public static extern IntPtr LineFactory_createLine__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, double jarg4);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_LineFactory_createLine__SWIG_1")]
  public static extern IntPtr LineFactory_createLine__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_LineFactory_createLines__SWIG_0")]
  public static extern IntPtr LineFactory_createLines__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, double jarg4);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_LineFactory_createLines__SWIG_1")]
  public static extern IntPtr LineFactory_createLines__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// addLine and clear take only handles and return void, so they change the set's native state in
  /// place.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_LineSet_addLine")]
  public static extern void LineSet_addLine(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_LineSet_clear")]
  public static extern void LineSet_clear(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_LineSet_createRef__SWIG_0")]
  public static extern IntPtr LineSet_createRef__SWIG_0(double jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_LineSet_createRef__SWIG_1")]
  public static extern IntPtr LineSet_createRef__SWIG_1();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_LineSet_createRef__SWIG_2")]
  public static extern IntPtr LineSet_createRef__SWIG_2(HandleRef jarg1, HandleRef jarg2, double jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_LineSet_createRef__SWIG_3")]
  public static extern IntPtr LineSet_createRef__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// getLine takes a uint index, and getSize returns a uint count, so both use the same unsigned
  /// range.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_LineSet_getLine")]
  public static extern IntPtr LineSet_getLine(HandleRef jarg1, uint jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_LineSet_getLineWidth")]
  public static extern double LineSet_getLineWidth(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_LineSet_getSize")]
  public static extern uint LineSet_getSize(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_LineSet_SWIGSmartPtrUpcast")]
  public static extern IntPtr LineSet_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Material has the same colour pairs as Color above, one overload with a double argument and one
  /// without.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_blue__SWIG_0")]
  public static extern IntPtr Material_blue__SWIG_0(double jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_blue__SWIG_1")]
  public static extern IntPtr Material_blue__SWIG_1();

  /// <summary>
  /// There are five createRef overloads: no arguments, three single-handle forms (1, 2 and 4) and
  /// one two-handle form. Forms 1, 2 and 4 share a C# signature, so only the suffix picks the
  /// native overload.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_createRef__SWIG_0")]
  public static extern IntPtr Material_createRef__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_createRef__SWIG_1")]
  public static extern IntPtr Material_createRef__SWIG_1(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_createRef__SWIG_2")]
  public static extern IntPtr Material_createRef__SWIG_2(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_createRef__SWIG_3")]
  public static extern IntPtr Material_createRef__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_createRef__SWIG_4")]
  public static extern IntPtr Material_createRef__SWIG_4(HandleRef jarg1);

  /// <summary>
  /// The component getters return native pointers. Matching setters exist for colour effect and
  /// drawing parameters.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_getColorEffect")]
  public static extern IntPtr Material_getColorEffect(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_getDrawingParameters")]
  public static extern IntPtr Material_getDrawingParameters(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_getPhysicsMaterial")]
  public static extern IntPtr Material_getPhysicsMaterial(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_green__SWIG_0")]
  public static extern IntPtr Material_green__SWIG_0(double jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_green__SWIG_1")]
  public static extern IntPtr Material_green__SWIG_1();

  /// <summary>
  /// Equality runs in native code and returns a 4-byte BOOL, like the Color and Phong comparisons.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_isEqual")]
  public static extern bool Material_isEqual(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_orange__SWIG_0")]
  public static extern IntPtr Material_orange__SWIG_0(double jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_orange__SWIG_1")]
  public static extern IntPtr Material_orange__SWIG_1();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_red__SWIG_0")]
  public static extern IntPtr Material_red__SWIG_0(double jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_red__SWIG_1")]
  public static extern IntPtr Material_red__SWIG_1();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_setColorEffect")]
  public static extern void Material_setColorEffect(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Material_setDrawingParameters")]
  public static extern void Material_setDrawingParameters(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The two mesh checks return bool, while makeCounterClockMesh returns a pointer.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_MeshAlgorithms_isMeshConvex")]
  public static extern bool MeshAlgorithms_isMeshConvex(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_MeshAlgorithms_isMeshWatertight")]
  public static extern bool MeshAlgorithms_isMeshWatertight(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_MeshAlgorithms_makeCounterClockMesh")]
  public static extern IntPtr MeshAlgorithms_makeCounterClockMesh(HandleRef jarg1);

  /// <summary>
  /// MeshBase createRef takes two or four handles, and new_MeshBase overloads 1 and 2 have the same
  /// shapes.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_MeshBase_add")]
  public static extern void MeshBase_add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_MeshBase_createRef__SWIG_0")]
  public static extern IntPtr MeshBase_createRef__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_MeshBase_createRef__SWIG_1")]
  public static extern IntPtr MeshBase_createRef__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// The index and data getters come in pairs, normals with normal indices and vertices with vertex
  /// indices, and each returns a native pointer.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_MeshBase_getNormalIndices")]
  public static extern IntPtr MeshBase_getNormalIndices(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_MeshBase_getNormals")]
  public static extern IntPtr MeshBase_getNormals(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_MeshBase_getVertexIndices")]
  public static extern IntPtr MeshBase_getVertexIndices(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_MeshBase_getVertices")]
  public static extern IntPtr MeshBase_getVertices(HandleRef jarg1);

  /// <summary>
  /// Constructor entry points, one numbered group per type. Each returns a pointer, and a delete_
  /// function is declared above for every type constructed here.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_AxesBase__SWIG_0")]
  public static extern IntPtr new_AxesBase__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_AxesBase__SWIG_1")]
  public static extern IntPtr new_AxesBase__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Box__SWIG_0")]
  public static extern IntPtr new_Box__SWIG_0();

  /// <summary>
  /// new_Box overloads 1 and 2 share a two-handle signature, and 3 and 4 share a one-handle
  /// signature, so the suffix alone picks the native constructor.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Box__SWIG_1")]
  public static extern IntPtr new_Box__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Box__SWIG_2")]
  public static extern IntPtr new_Box__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Box__SWIG_3")]
  public static extern IntPtr new_Box__SWIG_3(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Box__SWIG_4")]
  public static extern IntPtr new_Box__SWIG_4(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_BoxSet__SWIG_0")]
  public static extern IntPtr new_BoxSet__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_BoxSet__SWIG_1")]
  public static extern IntPtr new_BoxSet__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Color__SWIG_0")]
  public static extern IntPtr new_Color__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Color__SWIG_1")]
  public static extern IntPtr new_Color__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// The four-double constructor has the same shape as Color_createRef__SWIG_1.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Color__SWIG_2")]
  public static extern IntPtr new_Color__SWIG_2(double jarg1, double jarg2, double jarg3, double jarg4);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_ColorizeGeometries")]
  public static extern IntPtr new_ColorizeGeometries(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_CosFactory")]
  public static extern IntPtr new_CosFactory();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_FindByName")]
  public static extern IntPtr new_FindByName(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_GeometricNode")]
  public static extern IntPtr new_GeometricNode();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_GeometricNodeSerializer")]
  public static extern IntPtr new_GeometricNodeSerializer();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Inertia__SWIG_0")]
  public static extern IntPtr new_Inertia__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Inertia__SWIG_1")]
  public static extern IntPtr new_Inertia__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// A double followed by two handles, the same shape as Inertia_createRef__SWIG_1.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Inertia__SWIG_2")]
  public static extern IntPtr new_Inertia__SWIG_2(double jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Line__SWIG_0")]
  public static extern IntPtr new_Line__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Line__SWIG_1")]
  public static extern IntPtr new_Line__SWIG_1(HandleRef jarg1, HandleRef jarg2, double jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_LineSet__SWIG_0")]
  public static extern IntPtr new_LineSet__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_LineSet__SWIG_1")]
  public static extern IntPtr new_LineSet__SWIG_1(double jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_LineSet__SWIG_2")]
  public static extern IntPtr new_LineSet__SWIG_2(HandleRef jarg1, HandleRef jarg2, double jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Material__SWIG_0")]
  public static extern IntPtr new_Material__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Material__SWIG_1")]
  public static extern IntPtr new_Material__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_MeshAlgorithms")]
  public static extern IntPtr new_MeshAlgorithms();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_MeshBase__SWIG_0")]
  public static extern IntPtr new_MeshBase__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_MeshBase__SWIG_1")]
  public static extern IntPtr new_MeshBase__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_MeshBase__SWIG_2")]
  public static extern IntPtr new_MeshBase__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_OrthogonalAxes__SWIG_0")]
  public static extern IntPtr new_OrthogonalAxes__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_OrthogonalAxes__SWIG_1")]
  public static extern IntPtr new_OrthogonalAxes__SWIG_1(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_OrthogonalAxes__SWIG_2")]
  public static extern IntPtr new_OrthogonalAxes__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_OrthogonalAxesVector__SWIG_0")]
  public static extern IntPtr new_OrthogonalAxesVector__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_OrthogonalAxesVector__SWIG_1")]
  public static extern IntPtr new_OrthogonalAxesVector__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// Overload 2 takes an int, while reserve and capacity use uint. A negative value crosses the
  /// boundary as a negative int, and native code decides what happens.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_OrthogonalAxesVector__SWIG_2")]
  public static extern IntPtr new_OrthogonalAxesVector__SWIG_2(int jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Phong__SWIG_0")]
  public static extern IntPtr new_Phong__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Phong__SWIG_1")]
  public static extern IntPtr new_Phong__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// Ten arguments, with handles and doubles interleaved: handles at positions 1–4, 6 and 8,
  /// doubles at 5, 7, 9 and 10. Phong_createRef__SWIG_2 has the identical order, so a change to one
  /// must be made to both.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Phong__SWIG_2")]
  public static extern IntPtr new_Phong__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, double jarg5, HandleRef jarg6, double jarg7, HandleRef jarg8, double jarg9, double jarg10);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_PhysicsMaterial__SWIG_0")]
  public static extern IntPtr new_PhysicsMaterial__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_PhysicsMaterial__SWIG_1")]
  public static extern IntPtr new_PhysicsMaterial__SWIG_1(double jarg1, double jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Point3Adapter__SWIG_0")]
  public static extern IntPtr new_Point3Adapter__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Point3Adapter__SWIG_1")]
  public static extern IntPtr new_Point3Adapter__SWIG_1(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Point3Set__SWIG_0")]
  public static extern IntPtr new_Point3Set__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Point3Set__SWIG_1")]
  public static extern IntPtr new_Point3Set__SWIG_1(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Point3Set__SWIG_2")]
  public static extern IntPtr new_Point3Set__SWIG_2(HandleRef jarg1);

  /// <summary>
  /// The uint overload is distinct from the two single-handle overloads.
  /// Point3Set_createRef__SWIG_2 has the same uint shape.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Point3Set__SWIG_3")]
  public static extern IntPtr new_Point3Set__SWIG_3(uint jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Point3SetAdapter__SWIG_0")]
  public static extern IntPtr new_Point3SetAdapter__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_Point3SetAdapter__SWIG_1")]
  public static extern IntPtr new_Point3SetAdapter__SWIG_1(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_PointCloudSet__SWIG_0")]
  public static extern IntPtr new_PointCloudSet__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_PointCloudSet__SWIG_1")]
  public static extern IntPtr new_PointCloudSet__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_PointCloudSetVector__SWIG_0")]
  public static extern IntPtr new_PointCloudSetVector__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_PointCloudSetVector__SWIG_1")]
  public static extern IntPtr new_PointCloudSetVector__SWIG_1(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_PointCloudSetVector__SWIG_2")]
  public static extern IntPtr new_PointCloudSetVector__SWIG_2(int jarg1);

  /// <summary>
  /// The constructor takes one handle, and PreorderTraversalHandler_call further down acts on the
  /// resulting object.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_PreorderTraversalHandler")]
  public static extern IntPtr new_PreorderTraversalHandler(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_XYzPointCloudVector__SWIG_0")]
  public static extern IntPtr new_XYzPointCloudVector__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_XYzPointCloudVector__SWIG_1")]
  public static extern IntPtr new_XYzPointCloudVector__SWIG_1(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_XYzPointCloudVector__SWIG_2")]
  public static extern IntPtr new_XYzPointCloudVector__SWIG_2(int jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_XYzRgbAPointCloudVector__SWIG_0")]
  public static extern IntPtr new_XYzRgbAPointCloudVector__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_XYzRgbAPointCloudVector__SWIG_1")]
  public static extern IntPtr new_XYzRgbAPointCloudVector__SWIG_1(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_new_XYzRgbAPointCloudVector__SWIG_2")]
  public static extern IntPtr new_XYzRgbAPointCloudVector__SWIG_2(int jarg1);

  /// <summary>
  /// at takes a uint index and returns a native pointer.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxes_at")]
  public static extern IntPtr OrthogonalAxes_at(HandleRef jarg1, uint jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxes_createCopy")]
  public static extern IntPtr OrthogonalAxes_createCopy(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxes_createRef__SWIG_0")]
  public static extern IntPtr OrthogonalAxes_createRef__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxes_createRef__SWIG_1")]
  public static extern IntPtr OrthogonalAxes_createRef__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Overload 2 builds the axes from three doubles, while overloads 1 and 3 take three and two
  /// handles.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxes_createRef__SWIG_2")]
  public static extern IntPtr OrthogonalAxes_createRef__SWIG_2(double jarg1, double jarg2, double jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxes_createRef__SWIG_3")]
  public static extern IntPtr OrthogonalAxes_createRef__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxes_getAxes")]
  public static extern IntPtr OrthogonalAxes_getAxes(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxes_getExtent")]
  public static extern IntPtr OrthogonalAxes_getExtent(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxes_getFrame")]
  public static extern IntPtr OrthogonalAxes_getFrame(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxes_isOrthogonal")]
  public static extern bool OrthogonalAxes_isOrthogonal(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxes_SWIGSmartPtrUpcast")]
  public static extern IntPtr OrthogonalAxes_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// OrthogonalAxesVector exposes list-style operations. Indices and counts are int, while size,
  /// capacity and reserve use uint.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_Add")]
  public static extern void OrthogonalAxesVector_Add(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// AddRange, InsertRange and SetRange take a second vector handle as the source of the elements.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_AddRange")]
  public static extern void OrthogonalAxesVector_AddRange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_capacity")]
  public static extern uint OrthogonalAxesVector_capacity(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_Clear")]
  public static extern void OrthogonalAxesVector_Clear(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_empty")]
  public static extern bool OrthogonalAxesVector_empty(HandleRef jarg1);

  /// <summary>
  /// getitem and getitemcopy share a signature. They are distinct native symbols, so the caller
  /// picks one by name.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_getitem")]
  public static extern IntPtr OrthogonalAxesVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_getitemcopy")]
  public static extern IntPtr OrthogonalAxesVector_getitemcopy(HandleRef jarg1, int jarg2);

  /// <summary>
  /// GetRange takes a start index and a count as two ints, in the same order as RemoveRange and the
  /// ranged Reverse.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_GetRange")]
  public static extern IntPtr OrthogonalAxesVector_GetRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_Insert")]
  public static extern void OrthogonalAxesVector_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_InsertRange")]
  public static extern void OrthogonalAxesVector_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_RemoveAt")]
  public static extern void OrthogonalAxesVector_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_RemoveRange")]
  public static extern void OrthogonalAxesVector_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// Repeat takes a source vector handle and an int count and returns a pointer.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_Repeat")]
  public static extern IntPtr OrthogonalAxesVector_Repeat(HandleRef jarg1, int jarg2);

  /// <summary>
  /// reserve takes a uint, so passing a negative int through an unchecked cast would request a
  /// capacity near 4294967295.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_reserve")]
  public static extern void OrthogonalAxesVector_reserve(HandleRef jarg1, uint jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_Reverse__SWIG_0")]
  public static extern void OrthogonalAxesVector_Reverse__SWIG_0(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_Reverse__SWIG_1")]
  public static extern void OrthogonalAxesVector_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_setitem")]
  public static extern void OrthogonalAxesVector_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_SetRange")]
  public static extern void OrthogonalAxesVector_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// size is unsigned here. Converting it to int for getitem overflows above int.MaxValue, so
  /// counts past 2147483647 cannot be indexed.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_OrthogonalAxesVector_size")]
  public static extern uint OrthogonalAxesVector_size(HandleRef jarg1);

  /// <summary>
  /// The Phong createRef shapes match new_Phong: no arguments, one handle, or the ten-argument
  /// form.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Phong_createRef__SWIG_0")]
  public static extern IntPtr Phong_createRef__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Phong_createRef__SWIG_1")]
  public static extern IntPtr Phong_createRef__SWIG_1(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Phong_createRef__SWIG_2")]
  public static extern IntPtr Phong_createRef__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, double jarg5, HandleRef jarg6, double jarg7, HandleRef jarg8, double jarg9, double jarg10);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Phong_getAmbientColor")]
  public static extern IntPtr Phong_getAmbientColor(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Phong_getColor")]
  public static extern IntPtr Phong_getColor(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Phong_getDiffuseColor")]
  public static extern IntPtr Phong_getDiffuseColor(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Phong_getEmissionColor")]
  public static extern IntPtr Phong_getEmissionColor(HandleRef jarg1);

  /// <summary>
  /// Scalar properties come back as doubles, and colour properties as native pointers.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Phong_getIndexOfRefraction")]
  public static extern double Phong_getIndexOfRefraction(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Phong_getReflectiveColor")]
  public static extern IntPtr Phong_getReflectiveColor(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Phong_getReflectivity")]
  public static extern double Phong_getReflectivity(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Phong_getShininess")]
  public static extern double Phong_getShininess(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Phong_getSpecularColor")]
  public static extern IntPtr Phong_getSpecularColor(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Phong_getTransparency")]
  public static extern double Phong_getTransparency(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Phong_getTransparentColor")]
  public static extern IntPtr Phong_getTransparentColor(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Phong_isEqual")]
  public static extern bool Phong_isEqual(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// PhysicsMaterial takes two doubles in createRef overload 1 and in new_PhysicsMaterial overload
  /// 1. Its two friction getters return doubles.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PhysicsMaterial_createRef__SWIG_0")]
  public static extern IntPtr PhysicsMaterial_createRef__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PhysicsMaterial_createRef__SWIG_1")]
  public static extern IntPtr PhysicsMaterial_createRef__SWIG_1(double jarg1, double jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PhysicsMaterial_getDynamicFriction")]
  public static extern double PhysicsMaterial_getDynamicFriction(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PhysicsMaterial_getStaticFriction")]
  public static extern double PhysicsMaterial_getStaticFriction(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PhysicsMaterial_isEqual")]
  public static extern bool PhysicsMaterial_isEqual(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Point3Adapter reads and writes coordinates one double per call. setPoint takes a second handle
  /// instead of doubles.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3Adapter_createRef")]
  public static extern IntPtr Point3Adapter_createRef(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3Adapter_getX")]
  public static extern double Point3Adapter_getX(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3Adapter_getY")]
  public static extern double Point3Adapter_getY(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3Adapter_getZ")]
  public static extern double Point3Adapter_getZ(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3Adapter_setPoint")]
  public static extern void Point3Adapter_setPoint(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3Adapter_setX")]
  public static extern void Point3Adapter_setX(HandleRef jarg1, double jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3Adapter_setY")]
  public static extern void Point3Adapter_setY(HandleRef jarg1, double jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3Adapter_setZ")]
  public static extern void Point3Adapter_setZ(HandleRef jarg1, double jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3Adapter_SWIGSmartPtrUpcast")]
  public static extern IntPtr Point3Adapter_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// The Point3Set createRef shapes are no arguments, one handle, or a uint. new_Point3Set adds a
  /// second single-handle overload.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3Set_createCopy")]
  public static extern IntPtr Point3Set_createCopy(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3Set_createRef__SWIG_0")]
  public static extern IntPtr Point3Set_createRef__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3Set_createRef__SWIG_1")]
  public static extern IntPtr Point3Set_createRef__SWIG_1(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3Set_createRef__SWIG_2")]
  public static extern IntPtr Point3Set_createRef__SWIG_2(uint jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3Set_SWIGSmartPtrUpcast")]
  public static extern IntPtr Point3Set_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// addPoint takes the adapter and a point handle. getNumPoints and the uint index of getPoint
  /// follow the same unsigned counting as the point clouds.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3SetAdapter_addPoint")]
  public static extern void Point3SetAdapter_addPoint(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3SetAdapter_createRef")]
  public static extern IntPtr Point3SetAdapter_createRef(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3SetAdapter_getNumPoints")]
  public static extern uint Point3SetAdapter_getNumPoints(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3SetAdapter_getPoint")]
  public static extern IntPtr Point3SetAdapter_getPoint(HandleRef jarg1, uint jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_Point3SetAdapter_SWIGSmartPtrUpcast")]
  public static extern IntPtr Point3SetAdapter_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// All five create overloads have the identical C# signature (two handles), so only the suffix
  /// selects the native overload. Passing a cloud of the wrong kind still compiles, and native code
  /// decides what happens.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudFactory_create__SWIG_0")]
  public static extern IntPtr PointCloudFactory_create__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudFactory_create__SWIG_1")]
  public static extern IntPtr PointCloudFactory_create__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudFactory_create__SWIG_2")]
  public static extern IntPtr PointCloudFactory_create__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudFactory_create__SWIG_3")]
  public static extern IntPtr PointCloudFactory_create__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudFactory_create__SWIG_4")]
  public static extern IntPtr PointCloudFactory_create__SWIG_4(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Overload 1 takes five handles. Overloads 2 to 6 share a one-handle signature, so again only
  /// the suffix distinguishes them.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSet_createRef__SWIG_0")]
  public static extern IntPtr PointCloudSet_createRef__SWIG_0();

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSet_createRef__SWIG_1")]
  public static extern IntPtr PointCloudSet_createRef__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSet_createRef__SWIG_2")]
  public static extern IntPtr PointCloudSet_createRef__SWIG_2(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSet_createRef__SWIG_3")]
  public static extern IntPtr PointCloudSet_createRef__SWIG_3(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSet_createRef__SWIG_4")]
  public static extern IntPtr PointCloudSet_createRef__SWIG_4(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSet_createRef__SWIG_5")]
  public static extern IntPtr PointCloudSet_createRef__SWIG_5(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSet_createRef__SWIG_6")]
  public static extern IntPtr PointCloudSet_createRef__SWIG_6(HandleRef jarg1);

  /// <summary>
  /// There is one getter per cloud variant, each returning a native pointer.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSet_getXyzNPointClouds")]
  public static extern IntPtr PointCloudSet_getXyzNPointClouds(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSet_getXyzNRgbPointClouds")]
  public static extern IntPtr PointCloudSet_getXyzNRgbPointClouds(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSet_getXyzPointClouds")]
  public static extern IntPtr PointCloudSet_getXyzPointClouds(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSet_getXyzRgbAPointClouds")]
  public static extern IntPtr PointCloudSet_getXyzRgbAPointClouds(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSet_getXyzRgbPointClouds")]
  public static extern IntPtr PointCloudSet_getXyzRgbPointClouds(HandleRef jarg1);

  /// <summary>
  /// PointCloudSetVector repeats the OrthogonalAxesVector operations with the same int/uint split.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_Add")]
  public static extern void PointCloudSetVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_AddRange")]
  public static extern void PointCloudSetVector_AddRange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_capacity")]
  public static extern uint PointCloudSetVector_capacity(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_Clear")]
  public static extern void PointCloudSetVector_Clear(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_empty")]
  public static extern bool PointCloudSetVector_empty(HandleRef jarg1);

  /// <summary>
  /// Indices are int here, and a negative index is passed to native code unchanged.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_getitem")]
  public static extern IntPtr PointCloudSetVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_getitemcopy")]
  public static extern IntPtr PointCloudSetVector_getitemcopy(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_GetRange")]
  public static extern IntPtr PointCloudSetVector_GetRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_Insert")]
  public static extern void PointCloudSetVector_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_InsertRange")]
  public static extern void PointCloudSetVector_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_RemoveAt")]
  public static extern void PointCloudSetVector_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_RemoveRange")]
  public static extern void PointCloudSetVector_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_Repeat")]
  public static extern IntPtr PointCloudSetVector_Repeat(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_reserve")]
  public static extern void PointCloudSetVector_reserve(HandleRef jarg1, uint jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_Reverse__SWIG_0")]
  public static extern void PointCloudSetVector_Reverse__SWIG_0(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_Reverse__SWIG_1")]
  public static extern void PointCloudSetVector_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_setitem")]
  public static extern void PointCloudSetVector_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_SetRange")]
  public static extern void PointCloudSetVector_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// size returns uint, while every index parameter above is int.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PointCloudSetVector_size")]
  public static extern uint PointCloudSetVector_size(HandleRef jarg1);

  /// <summary>
  /// call takes the handler's handle and a second handle, and returns nothing.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PreorderTraversalHandler_call")]
  public static extern void PreorderTraversalHandler_call(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// create takes three handles and returns a pointer.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_PrismFactory_create")]
  public static extern IntPtr PrismFactory_create(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// XYzPointCloudVector follows the same set of list operations. The "XYz" spelling must match the
  /// exported symbols exactly.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_Add")]
  public static extern void XYzPointCloudVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_AddRange")]
  public static extern void XYzPointCloudVector_AddRange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_capacity")]
  public static extern uint XYzPointCloudVector_capacity(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_Clear")]
  public static extern void XYzPointCloudVector_Clear(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_empty")]
  public static extern bool XYzPointCloudVector_empty(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_getitem")]
  public static extern IntPtr XYzPointCloudVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_getitemcopy")]
  public static extern IntPtr XYzPointCloudVector_getitemcopy(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_GetRange")]
  public static extern IntPtr XYzPointCloudVector_GetRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_Insert")]
  public static extern void XYzPointCloudVector_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_InsertRange")]
  public static extern void XYzPointCloudVector_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_RemoveAt")]
  public static extern void XYzPointCloudVector_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_RemoveRange")]
  public static extern void XYzPointCloudVector_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_Repeat")]
  public static extern IntPtr XYzPointCloudVector_Repeat(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_reserve")]
  public static extern void XYzPointCloudVector_reserve(HandleRef jarg1, uint jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_Reverse__SWIG_0")]
  public static extern void XYzPointCloudVector_Reverse__SWIG_0(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_Reverse__SWIG_1")]
  public static extern void XYzPointCloudVector_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_setitem")]
  public static extern void XYzPointCloudVector_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_SetRange")]
  public static extern void XYzPointCloudVector_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// size is uint again, while indices elsewhere in this group are int.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzPointCloudVector_size")]
  public static extern uint XYzPointCloudVector_size(HandleRef jarg1);

  /// <summary>
  /// XYzRgbAPointCloudVector provides the same list operations for the RgbA clouds.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_Add")]
  public static extern void XYzRgbAPointCloudVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_AddRange")]
  public static extern void XYzRgbAPointCloudVector_AddRange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_capacity")]
  public static extern uint XYzRgbAPointCloudVector_capacity(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_Clear")]
  public static extern void XYzRgbAPointCloudVector_Clear(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_empty")]
  public static extern bool XYzRgbAPointCloudVector_empty(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_getitem")]
  public static extern IntPtr XYzRgbAPointCloudVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_getitemcopy")]
  public static extern IntPtr XYzRgbAPointCloudVector_getitemcopy(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_GetRange")]
  public static extern IntPtr XYzRgbAPointCloudVector_GetRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_Insert")]
  public static extern void XYzRgbAPointCloudVector_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_InsertRange")]
  public static extern void XYzRgbAPointCloudVector_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_RemoveAt")]
  public static extern void XYzRgbAPointCloudVector_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_RemoveRange")]
  public static extern void XYzRgbAPointCloudVector_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_Repeat")]
  public static extern IntPtr XYzRgbAPointCloudVector_Repeat(HandleRef jarg1, int jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_reserve")]
  public static extern void XYzRgbAPointCloudVector_reserve(HandleRef jarg1, uint jarg2);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_Reverse__SWIG_0")]
  public static extern void XYzRgbAPointCloudVector_Reverse__SWIG_0(HandleRef jarg1);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_Reverse__SWIG_1")]
  public static extern void XYzRgbAPointCloudVector_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_setitem")]
  public static extern void XYzRgbAPointCloudVector_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_SetRange")]
  public static extern void XYzRgbAPointCloudVector_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// size is uint, like that of the other vector types declared here.
  /// </summary>
  [DllImport("kgeo", EntryPoint="CSharp_kgeo_XYzRgbAPointCloudVector_size")]
  public static extern uint XYzRgbAPointCloudVector_size(HandleRef jarg1);
}

}
