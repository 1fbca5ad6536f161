/*
 * Connects managed code to the native kgrid library. It registers callbacks that turn native
 * errors into managed exceptions, and it declares entry points for DistanceField, IntVector and
 * two subscriber types. Registration happens when this class's static fields are initialized,
 * which constructs both helpers and runs their static constructors. During a native call the
 * callbacks record one exception per thread in SWIGPendingException, nesting any earlier one. Once
 * the call returns, the caller pulls that exception out with Retrieve and throws it. Native
 * objects are reached through a HandleRef or a raw IntPtr, and delete_ entries free them.
 */
namespace LANDALIA.klib.kgrid {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Entry points of the native kgrid library. Native code reports C++ exceptions through the
/// registered callbacks; they are held as pending and rethrown by the wrapper after the call returns.
/// </summary>
internal class kgridPINVOKE {

  /// <summary>
  /// Carries no instance state; all of its work happens in its static constructor and in the static
  /// callbacks that the native side invokes.
  /// </summary>
  protected class SWIGExceptionHelper {

    /// <summary>
    /// Callback shape for exceptions built from a message alone; ExceptionArgumentDelegate adds the
    /// name of the parameter.
    /// </summary>
    public delegate void ExceptionDelegate(string message);
    public delegate void ExceptionArgumentDelegate(string message, string paramName);

    /// <summary>
    /// Static fields keep every delegate reachable for the lifetime of the program. The native
    /// library holds only a function pointer, and the garbage collector cannot see that reference.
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
    /// Registered through their own native call below, because these callbacks take a parameter
    /// name as a second string.
    /// </summary>
    static ExceptionArgumentDelegate argumentDelegate = SetPendingArgumentException;
    static ExceptionArgumentDelegate argumentNullDelegate = SetPendingArgumentNullException;
    static ExceptionArgumentDelegate argumentOutOfRangeDelegate = SetPendingArgumentOutOfRangeException;

    /// <summary>
    /// Delegates bind by position, so reordering these parameters, or the arguments in the static
    /// constructor, would route an error to the wrong exception type.
    /// </summary>
    [DllImport("kgrid", EntryPoint="SWIGRegisterExceptionCallbacks_kgrid")]
    public static extern void SWIGRegisterExceptionCallbacks_kgrid(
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
    /// The managed method name swaps two words relative to the native export; binding uses only the
    /// EntryPoint string.
    /// </summary>
    [DllImport("kgrid", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_kgrid")]
    public static extern void SWIGRegisterExceptionCallbacksArgument_kgrid(
                                ExceptionArgumentDelegate argumentDelegate,
                                ExceptionArgumentDelegate argumentNullDelegate,
                                ExceptionArgumentDelegate argumentOutOfRangeDelegate);

    static void SetPendingApplicationException(string message) {
      // Retrieving first clears this thread's pending slot and nests its content as
      // InnerException. Errors reported one after another during a single native call therefore
      // come out as a chain with the latest outermost, and Set's fatal check is never reached from
      // these callbacks.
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
      // Here an earlier exception is kept as a real InnerException, because ArgumentException has
      // a constructor taking message, paramName and inner.
      SWIGPendingException.Set(new ArgumentException(message, paramName, SWIGPendingException.Retrieve()));
    }
    static void SetPendingArgumentNullException(string message, string paramName) {
      // An earlier pending exception survives only as text appended after " Inner Exception: ".
      // For a message "bad" and an earlier error "x", the result reads "bad Inner Exception: x",
      // and the earlier exception's type is lost.
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      SWIGPendingException.Set(new ArgumentNullException(paramName, message));
    }
    static void SetPendingArgumentOutOfRangeException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      // The arguments go in the order paramName, then message, as the ArgumentOutOfRangeException
      // constructor requires, which is the reverse of ArgumentException.
      SWIGPendingException.Set(new ArgumentOutOfRangeException(paramName, message));
    }

    /// <summary>
    /// Runs once, before first use of this helper, and registers the message-only callbacks and the
    /// argument callbacks in two separate native calls.
    /// </summary>
    static SWIGExceptionHelper() {
      SWIGRegisterExceptionCallbacks_kgrid(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate,
                                 invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate,
                                 outOfMemoryDelegate, overflowDelegate, systemDelegate);
      SWIGRegisterExceptionCallbacksArgument_kgrid(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
    }
  }

  /// <summary>
  /// Instantiating the helper here ties its static constructor to the static initialization of
  /// kgridPINVOKE.
  /// </summary>
  protected static SWIGExceptionHelper swigExceptionHelper = new SWIGExceptionHelper();

  /// <summary>
  /// One pending exception per thread; a second one set before the first is retrieved is a
  /// programming error in the wrapper.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// Thread-static, so each thread has its own slot. The = null initializer runs only for the
    /// first thread, but every other thread starts at null by default.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException = null;
    /// <summary>
    /// Counts pending exceptions across all threads and is changed only under exceptionsLock.
    /// Pending and Retrieve read it before the per-thread field, and a zero value skips that field
    /// entirely.
    /// </summary>
    private static int numExceptionsPending = 0;
    private static readonly object exceptionsLock = new object();

    /// <summary>
    /// Both conditions must hold, because a nonzero shared count may belong to another thread; the
    /// thread's own field decides.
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

    public static void Set(Exception e) {
      // Two Set calls on one thread without a Retrieve in between trip this check. The second
      // exception becomes the InnerException of the thrown ApplicationException, and the first
      // exception stays pending.
      if (pendingException != null)
        throw new ApplicationException("FATAL: An earlier pending exception from unmanaged code was missed and thus not thrown (" + pendingException.ToString() + ")", e);
      pendingException = e;
      lock(exceptionsLock) {
        numExceptionsPending++;
      }
    }

    /// <summary>
    /// Returns null if this thread has nothing pending, even while other threads do; otherwise it
    /// clears the slot and lowers the shared count by one.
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
    /// Signature of the callback that native code uses to turn a C string into a managed string.
    /// </summary>
    public delegate string SWIGStringDelegate(string message);
    static SWIGStringDelegate stringDelegate = CreateString;

    [DllImport("kgrid", EntryPoint="SWIGRegisterStringCallback_kgrid")]
    public static extern void SWIGRegisterStringCallback_kgrid(SWIGStringDelegate stringDelegate);

    /// <summary>
    /// The incoming native string has already been marshalled into a managed string by the time
    /// this runs, so returning it unchanged is the whole conversion.
    /// </summary>
    static string CreateString(string cString) {
      return cString;
    }

    /// <summary>
    /// Registers the string callback once; the delegate lives in a static field so the pointer held
    /// by the native side stays valid.
    /// </summary>
    static SWIGStringHelper() {
      SWIGRegisterStringCallback_kgrid(stringDelegate);
    }
  }

  static protected SWIGStringHelper swigStringHelper = new SWIGStringHelper();

  /// <summary>
  /// Each delete_ entry frees the native object behind its handle; that handle must not reach any
  /// entry point afterwards.
  /// </summary>
  [DllImport("kgrid", EntryPoint="CSharp_kgrid_delete_DistanceField")]
  public static extern void delete_DistanceField(HandleRef jarg1);

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_delete_IntVector")]
  public static extern void delete_IntVector(HandleRef jarg1);

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_delete_IRelativeTranslationSignalSubscriber")]
  public static extern void delete_IRelativeTranslationSignalSubscriber(HandleRef jarg1);

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_delete_IVoxelStateSignalSubscriber")]
  public static extern void delete_IVoxelStateSignalSubscriber(HandleRef jarg1);

  /// <summary>
  /// Both arguments are native handles, so the point cloud is passed as a native object and no
  /// point data is marshalled from managed arrays.
  /// </summary>
  [DllImport("kgrid", EntryPoint="CSharp_kgrid_DistanceField_addPointCloud")]
  public static extern void DistanceField_addPointCloud(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The createRef and new_ overloads come in matching argument lists: none; three uint and a
  /// double; or three uint and two doubles. Both kinds return raw pointers, and the overload chosen
  /// in managed code fixes which entry point is called.
  /// </summary>
  [DllImport("kgrid", EntryPoint="CSharp_kgrid_DistanceField_createRef__SWIG_0")]
  public static extern IntPtr DistanceField_createRef__SWIG_0();

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_DistanceField_createRef__SWIG_1")]
  public static extern IntPtr DistanceField_createRef__SWIG_1(uint jarg1, uint jarg2, uint jarg3, double jarg4);

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_DistanceField_createRef__SWIG_2")]
  public static extern IntPtr DistanceField_createRef__SWIG_2(uint jarg1, uint jarg2, uint jarg3, double jarg4, double jarg5);

  /// <summary>
  /// getDistance and getSquaredDistance both take a second handle, so the query argument is itself
  /// a native object rather than managed numbers.
  /// </summary>
  [DllImport("kgrid", EntryPoint="CSharp_kgrid_DistanceField_getDistance")]
  public static extern double DistanceField_getDistance(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Takes only the field's handle and returns a double read natively; the unit variant below works
  /// the same way.
  /// </summary>
  [DllImport("kgrid", EntryPoint="CSharp_kgrid_DistanceField_getMaximumSquaredDistance")]
  public static extern double DistanceField_getMaximumSquaredDistance(HandleRef jarg1);

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_DistanceField_getMaximumSquaredUnitDistance")]
  public static extern double DistanceField_getMaximumSquaredUnitDistance(HandleRef jarg1);

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_DistanceField_getSquaredDistance")]
  public static extern double DistanceField_getSquaredDistance(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// These _get entries read native fields. infinite, occupied and squaredVoxelLength come back as
  /// doubles, and no setter is declared for them here.
  /// </summary>
  [DllImport("kgrid", EntryPoint="CSharp_kgrid_DistanceField_infinite_get")]
  public static extern double DistanceField_infinite_get(HandleRef jarg1);

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_DistanceField_occupied_get")]
  public static extern double DistanceField_occupied_get(HandleRef jarg1);

  /// <summary>
  /// reset takes a single handle and returns nothing, so any outcome is observed only through later
  /// getter calls.
  /// </summary>
  [DllImport("kgrid", EntryPoint="CSharp_kgrid_DistanceField_reset")]
  public static extern void DistanceField_reset(HandleRef jarg1);

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_DistanceField_squaredVoxelLength_get")]
  public static extern double DistanceField_squaredVoxelLength_get(HandleRef jarg1);

  /// <summary>
  /// update has two overloads: one takes an extra native handle and one takes only the first
  /// handle.
  /// </summary>
  [DllImport("kgrid", EntryPoint="CSharp_kgrid_DistanceField_update__SWIG_0")]
  public static extern void DistanceField_update__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_DistanceField_update__SWIG_1")]
  public static extern void DistanceField_update__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// Returns a new raw pointer built from an existing handle; like every IntPtr returned here, it
  /// has no managed owner until a wrapper takes it.
  /// </summary>
  [DllImport("kgrid", EntryPoint="CSharp_kgrid_IntVector_createCopy")]
  public static extern IntPtr IntVector_createCopy(HandleRef jarg1);

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_IntVector_createRef__SWIG_0")]
  public static extern IntPtr IntVector_createRef__SWIG_0();

  /// <summary>
  /// Three ints go in and a raw pointer comes out, the same argument list as new_IntVector__SWIG_1.
  /// </summary>
  [DllImport("kgrid", EntryPoint="CSharp_kgrid_IntVector_createRef__SWIG_1")]
  public static extern IntPtr IntVector_createRef__SWIG_1(int jarg1, int jarg2, int jarg3);

  /// <summary>
  /// Each component access is its own native call, so reading x, y and z costs three transitions
  /// into the library, and writing them costs three more.
  /// </summary>
  [DllImport("kgrid", EntryPoint="CSharp_kgrid_IntVector_x_get")]
  public static extern int IntVector_x_get(HandleRef jarg1);

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_IntVector_x_set")]
  public static extern void IntVector_x_set(HandleRef jarg1, int jarg2);

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_IntVector_y_get")]
  public static extern int IntVector_y_get(HandleRef jarg1);

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_IntVector_y_set")]
  public static extern void IntVector_y_set(HandleRef jarg1, int jarg2);

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_IntVector_z_get")]
  public static extern int IntVector_z_get(HandleRef jarg1);

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_IntVector_z_set")]
  public static extern void IntVector_z_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Forwards a signal to the native subscriber behind the handle; no value other than the handle
  /// is passed.
  /// </summary>
  [DllImport("kgrid", EntryPoint="CSharp_kgrid_IRelativeTranslationSignalSubscriber_handleRelativeTranslationSignal")]
  public static extern void IRelativeTranslationSignalSubscriber_handleRelativeTranslationSignal(HandleRef jarg1);

  /// <summary>
  /// Passes one int along with the subscriber handle; the meaning of that int is defined by the
  /// native side.
  /// </summary>
  [DllImport("kgrid", EntryPoint="CSharp_kgrid_IVoxelStateSignalSubscriber_handleVoxelStateSignal")]
  public static extern void IVoxelStateSignalSubscriber_handleVoxelStateSignal(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The three DistanceField constructors mirror the createRef overloads above argument for
  /// argument.
  /// </summary>
  [DllImport("kgrid", EntryPoint="CSharp_kgrid_new_DistanceField__SWIG_0")]
  public static extern IntPtr new_DistanceField__SWIG_0();

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_new_DistanceField__SWIG_1")]
  public static extern IntPtr new_DistanceField__SWIG_1(uint jarg1, uint jarg2, uint jarg3, double jarg4);

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_new_DistanceField__SWIG_2")]
  public static extern IntPtr new_DistanceField__SWIG_2(uint jarg1, uint jarg2, uint jarg3, double jarg4, double jarg5);

  /// <summary>
  /// Three IntVector constructors: no arguments, three ints, or another native IntVector passed by
  /// handle.
  /// </summary>
  [DllImport("kgrid", EntryPoint="CSharp_kgrid_new_IntVector__SWIG_0")]
  public static extern IntPtr new_IntVector__SWIG_0();

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_new_IntVector__SWIG_1")]
  public static extern IntPtr new_IntVector__SWIG_1(int jarg1, int jarg2, int jarg3);

  [DllImport("kgrid", EntryPoint="CSharp_kgrid_new_IntVector__SWIG_2")]
  public static extern IntPtr new_IntVector__SWIG_2(HandleRef jarg1);
}

}
