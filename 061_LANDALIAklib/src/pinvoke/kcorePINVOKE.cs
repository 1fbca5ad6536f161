/*
 * Declares the entry points into the native kcore library: HMatrix and Matrix3x3 matrices,
 * fixed-size and sized vectors, quaternions, real intervals, identifiers and UUIDs, a logger with
 * its options, several list-shaped vector types, and numeric constants read through getter
 * functions. Native objects go in as HandleRef arguments and come out as IntPtr addresses, while
 * strings and primitives are marshalled by value; most types have new_ and delete_ entry points
 * that bracket their native lifetime. The nested helpers repeat the kcomponent arrangement for
 * this library: static fields instantiate them so their static constructors register exception and
 * string callbacks, and a native error waits in a per-thread slot until it is retrieved.
 */
namespace LANDALIA.klib.kcore {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Entry points of the native kcore library. Native code reports C++ exceptions through the
/// registered callbacks; they are held as pending and rethrown by the wrapper after the call returns.
/// </summary>
internal class kcorePINVOKE {

  /// <summary>
  /// Maps native error reports onto managed exception types. These registrations and the
  /// SWIGPendingException class below are separate from kcomponent's, so each native library has
  /// its own callbacks and its own pending slot per thread.
  /// </summary>
  protected class SWIGExceptionHelper {

    /// <summary>
    /// Native code calls one of these two shapes: message only, or message plus the offending
    /// parameter's name.
    /// </summary>
    public delegate void ExceptionDelegate(string message);
    public delegate void ExceptionArgumentDelegate(string message, string paramName);

    /// <summary>
    /// Static fields keep these delegates alive for the life of the type, because the native side
    /// holds only raw function pointers and cannot prevent a delegate from being collected.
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
    /// Argument-style errors get their own three callbacks and a separate registration call.
    /// </summary>
    static ExceptionArgumentDelegate argumentDelegate = SetPendingArgumentException;
    static ExceptionArgumentDelegate argumentNullDelegate = SetPendingArgumentNullException;
    static ExceptionArgumentDelegate argumentOutOfRangeDelegate = SetPendingArgumentOutOfRangeException;

    /// <summary>
    /// Registration is by position, so the argument order must match the native function's
    /// parameters or errors would come back as the wrong exception type.
    /// </summary>
    [DllImport("kcore", EntryPoint="SWIGRegisterExceptionCallbacks_kcore")]
    public static extern void SWIGRegisterExceptionCallbacks_kcore(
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
    /// The method name and EntryPoint spell the word order differently; binding uses only the
    /// EntryPoint string.
    /// </summary>
    [DllImport("kcore", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_kcore")]
    public static extern void SWIGRegisterExceptionCallbacksArgument_kcore(
                                ExceptionArgumentDelegate argumentDelegate,
                                ExceptionArgumentDelegate argumentNullDelegate,
                                ExceptionArgumentDelegate argumentOutOfRangeDelegate);

    /// <summary>
    /// Consumes any exception already pending on this thread and makes it the inner exception
    /// before storing the new one, so a run of native errors during one call forms a chain with the
    /// most recent outermost instead of tripping Set's guard.
    /// </summary>
    static void SetPendingApplicationException(string message) {
      SWIGPendingException.Set(new ApplicationException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingArithmeticException(string message) {
      SWIGPendingException.Set(new ArithmeticException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// DivideByZeroException derives from ArithmeticException, so a catch for the arithmetic type
    /// also receives these.
    /// </summary>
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
    /// IOException lives in System.IO, which the using directives at the top do not import, hence
    /// the qualified name.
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
    /// Message, parameter name and the earlier pending exception go in that order, matching
    /// ArgumentException's three-argument constructor.
    /// </summary>
    static void SetPendingArgumentException(string message, string paramName) {
      SWIGPendingException.Set(new ArgumentException(message, paramName, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// This constructor form is (paramName, message) with no inner exception, so an earlier pending
    /// error is folded into the text instead. Example: a pending ArithmeticException with message
    /// "overflow" and a new report "arg missing" yield "arg missing Inner Exception: overflow", and
    /// only the text of the ArithmeticException is kept.
    /// </summary>
    static void SetPendingArgumentNullException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      SWIGPendingException.Set(new ArgumentNullException(paramName, message));
    }
    /// <summary>
    /// Folds an earlier error into the message the same way, because this overload also has no
    /// inner-exception parameter.
    /// </summary>
    static void SetPendingArgumentOutOfRangeException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      SWIGPendingException.Set(new ArgumentOutOfRangeException(paramName, message));
    }

    /// <summary>
    /// Registers both callback sets exactly once, on first initialization of this helper type.
    /// </summary>
    static SWIGExceptionHelper() {
      SWIGRegisterExceptionCallbacks_kcore(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate,
                                 invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate,
                                 outOfMemoryDelegate, overflowDelegate, systemDelegate);
      SWIGRegisterExceptionCallbacksArgument_kcore(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
    }
  }

  /// <summary>
  /// Instantiating the helper in a static initializer forces its static constructor, so kcore's
  /// callbacks are registered as part of kcorePINVOKE's static initialization.
  /// </summary>
  protected static SWIGExceptionHelper swigExceptionHelper = new SWIGExceptionHelper();

  /// <summary>
  /// One pending exception per thread; a second one set before the first is retrieved is a
  /// programming error in the wrapper.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// Per-thread storage: each thread sets, checks and clears only its own exception, so errors
    /// from native calls running concurrently on different threads do not mix.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException = null;
    /// <summary>
    /// Process-wide tally of occupied slots; when it is zero, Pending and Retrieve return without
    /// reading the thread-static field. Writes happen under exceptionsLock, reads do not.
    /// </summary>
    private static int numExceptionsPending = 0;
    private static readonly object exceptionsLock = new object();

    /// <summary>
    /// Requires both a nonzero tally and an exception on the current thread; the tally alone may be
    /// counting another thread's error.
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
    /// A second Set on a thread that has not retrieved its first throws at once, with the old
    /// exception's text in the message and the new one as inner, and stores neither; the callbacks
    /// above avoid this by retrieving first.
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
    /// Takes and clears this thread's exception, decrementing the tally only when one was present;
    /// with nothing pending it returns null and changes nothing.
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
    /// Native code calls this delegate with C text to obtain a managed string.
    /// </summary>
    public delegate string SWIGStringDelegate(string message);
    /// <summary>
    /// Static so the delegate outlives every native call that might use its function pointer.
    /// </summary>
    static SWIGStringDelegate stringDelegate = CreateString;

    [DllImport("kcore", EntryPoint="SWIGRegisterStringCallback_kcore")]
    public static extern void SWIGRegisterStringCallback_kcore(SWIGStringDelegate stringDelegate);

    /// <summary>
    /// Identity: marshalling on the way in has already produced the managed string from the native
    /// text.
    /// </summary>
    static string CreateString(string cString) {
      return cString;
    }

    /// <summary>
    /// Hands the callback to kcore once, when this helper type is first initialized.
    /// </summary>
    static SWIGStringHelper() {
      SWIGRegisterStringCallback_kcore(stringDelegate);
    }
  }

  /// <summary>
  /// Triggers the string helper's static constructor during kcorePINVOKE's static initialization.
  /// </summary>
  static protected SWIGStringHelper swigStringHelper = new SWIGStringHelper();

  /// <summary>
  /// Constants are read through getter functions, so every call crosses into native code; their
  /// values exist only on the native side, and caching a value after one read is up to the caller.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_DEG2RAD_get")]
  public static extern double DEG2RAD_get();

  /// <summary>
  /// delete_ entry points free the native object behind the handle; the same handle reaches freed
  /// memory afterwards, so each object must be deleted at most once and not used after.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_connection")]
  public static extern void delete_connection(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_HMatrix")]
  public static extern void delete_HMatrix(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_ID")]
  public static extern void delete_ID(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_IndexSet")]
  public static extern void delete_IndexSet(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_IndexVector")]
  public static extern void delete_IndexVector(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_Logger")]
  public static extern void delete_Logger(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_Logger_Options")]
  public static extern void delete_Logger_Options(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_Matrix3x3")]
  public static extern void delete_Matrix3x3(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_PairAxisValue")]
  public static extern void delete_PairAxisValue(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_Quaterniond")]
  public static extern void delete_Quaterniond(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_RealInterval")]
  public static extern void delete_RealInterval(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_RealIntervalVector")]
  public static extern void delete_RealIntervalVector(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_SignalsVector")]
  public static extern void delete_SignalsVector(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_UnitTestUtilities")]
  public static extern void delete_UnitTestUtilities(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_uuid")]
  public static extern void delete_uuid(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_UuidFactory")]
  public static extern void delete_UuidFactory(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_Vector3")]
  public static extern void delete_Vector3(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_Vector3i")]
  public static extern void delete_Vector3i(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_Vector3s")]
  public static extern void delete_Vector3s(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_Vector6")]
  public static extern void delete_Vector6(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_VectorN")]
  public static extern void delete_VectorN(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_delete_VectorXd")]
  public static extern void delete_VectorXd(HandleRef jarg1);

  /// <summary>
  /// The three EPS_ getters, like the other constants, return plain doubles read from native code.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_EPS_EM03_get")]
  public static extern double EPS_EM03_get();

  [DllImport("kcore", EntryPoint="CSharp_kcore_EPS_EM06_get")]
  public static extern double EPS_EM06_get();

  [DllImport("kcore", EntryPoint="CSharp_kcore_EPS_EM10_get")]
  public static extern double EPS_EM10_get();

  [DllImport("kcore", EntryPoint="CSharp_kcore_GRAVITATIONAL_ACCELERATION_get")]
  public static extern double GRAVITATIONAL_ACCELERATION_get();

  /// <summary>
  /// Reads one element by two unsigned indices, so negative positions cannot be expressed; nothing
  /// here checks them against the matrix size.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_get")]
  public static extern double HMatrix_get(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// Returns a native address rather than copying values into managed memory; the caller has to
  /// wrap it.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_getRotationMatrix")]
  public static extern IntPtr HMatrix_getRotationMatrix(HandleRef jarg1);

  /// <summary>
  /// The three angle getters return plain doubles, so no native object is created by these calls.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_getRxRad")]
  public static extern double HMatrix_getRxRad(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_getRyRad")]
  public static extern double HMatrix_getRyRad(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_getRzRad")]
  public static extern double HMatrix_getRzRad(HandleRef jarg1);

  /// <summary>
  /// getTranslation returns a native address, while getX, getY and getZ below return the three
  /// components as doubles.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_getTranslation")]
  public static extern IntPtr HMatrix_getTranslation(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_getX")]
  public static extern double HMatrix_getX(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_getY")]
  public static extern double HMatrix_getY(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_getZ")]
  public static extern double HMatrix_getZ(HandleRef jarg1);

  /// <summary>
  /// Identity is called without an existing matrix and returns a native address.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_Identity")]
  public static extern IntPtr HMatrix_Identity();

  /// <summary>
  /// inverse and transpose return their result as a separate native address.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_inverse")]
  public static extern IntPtr HMatrix_inverse(HandleRef jarg1);

  /// <summary>
  /// Both multiply overloads have the same C# parameter types, two HandleRefs, so only the suffix
  /// tells them apart; HandleRef carries no type information, so passing the wrong kind of object
  /// is not caught on this side.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_multiply__SWIG_0")]
  public static extern IntPtr HMatrix_multiply__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_multiply__SWIG_1")]
  public static extern IntPtr HMatrix_multiply__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// set writes one element by two unsigned indices and a value and, unlike setIdentity, returns a
  /// native address.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_set")]
  public static extern IntPtr HMatrix_set(HandleRef jarg1, uint jarg2, uint jarg3, double jarg4);

  /// <summary>
  /// setIdentity acts on the existing matrix behind the handle and returns nothing.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_setIdentity")]
  public static extern void HMatrix_setIdentity(HandleRef jarg1);

  /// <summary>
  /// setRotation and setTranslation take another native object's handle as the second argument and
  /// also return native addresses.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_setRotation")]
  public static extern IntPtr HMatrix_setRotation(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_setTranslation")]
  public static extern IntPtr HMatrix_setTranslation(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// toString results arrive as managed strings through the default string marshalling.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_toString")]
  public static extern string HMatrix_toString(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_HMatrix_transpose")]
  public static extern IntPtr HMatrix_transpose(HandleRef jarg1);

  /// <summary>
  /// The createRef overloads take no handle, one without and one with a name string, and return a
  /// native address.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_ID_createRef__SWIG_0")]
  public static extern IntPtr ID_createRef__SWIG_0();

  [DllImport("kcore", EntryPoint="CSharp_kcore_ID_createRef__SWIG_1")]
  public static extern IntPtr ID_createRef__SWIG_1(string jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_ID_getName")]
  public static extern string ID_getName(HandleRef jarg1);

  /// <summary>
  /// getUUID returns a native address, while getUuidAsString returns the text form as a managed
  /// string.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_ID_getUUID")]
  public static extern IntPtr ID_getUUID(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_ID_getUuidAsString")]
  public static extern string ID_getUuidAsString(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_ID_setName")]
  public static extern void ID_setName(HandleRef jarg1, string jarg2);

  /// <summary>
  /// The UUID can be set either from another native object's handle or from a string.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_ID_setUUID")]
  public static extern void ID_setUUID(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_ID_setUuidFromString")]
  public static extern void ID_setUuidFromString(HandleRef jarg1, string jarg2);

  /// <summary>
  /// Compares two native index sets, both passed as handles, and returns a bool.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexSet_isEqual")]
  public static extern bool IndexSet_isEqual(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// IndexVector holds uint elements, so Add, Insert and setitem pass values directly rather than
  /// handles, and no native object is created per element.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_Add")]
  public static extern void IndexVector_Add(HandleRef jarg1, uint jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_AddRange")]
  public static extern void IndexVector_AddRange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_capacity")]
  public static extern uint IndexVector_capacity(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_Clear")]
  public static extern void IndexVector_Clear(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_empty")]
  public static extern bool IndexVector_empty(HandleRef jarg1);

  /// <summary>
  /// getitem and getitemcopy both return the uint element itself rather than a native address, so
  /// for this vector there is nothing to wrap or free.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_getitem")]
  public static extern uint IndexVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_getitemcopy")]
  public static extern uint IndexVector_getitemcopy(HandleRef jarg1, int jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_GetRange")]
  public static extern IntPtr IndexVector_GetRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_Insert")]
  public static extern void IndexVector_Insert(HandleRef jarg1, int jarg2, uint jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_InsertRange")]
  public static extern void IndexVector_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_RemoveAt")]
  public static extern void IndexVector_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_RemoveRange")]
  public static extern void IndexVector_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// Repeat takes the element value and an int count, is called without an existing vector, and
  /// returns a native address.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_Repeat")]
  public static extern IntPtr IndexVector_Repeat(uint jarg1, int jarg2);

  /// <summary>
  /// reserve takes a uint count, while positions and counts elsewhere are int; callers convert
  /// between the two.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_reserve")]
  public static extern void IndexVector_reserve(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// The Reverse overloads either reverse the whole vector or take two ints selecting part of it.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_Reverse__SWIG_0")]
  public static extern void IndexVector_Reverse__SWIG_0(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_Reverse__SWIG_1")]
  public static extern void IndexVector_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_setitem")]
  public static extern void IndexVector_setitem(HandleRef jarg1, int jarg2, uint jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_SetRange")]
  public static extern void IndexVector_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// size and capacity return uint; a count above int's range would not fit the int positions the
  /// other calls take.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_IndexVector_size")]
  public static extern uint IndexVector_size(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_getFullPathFilename")]
  public static extern string Logger_getFullPathFilename(HandleRef jarg1);

  /// <summary>
  /// Logger has a delete_ entry point but no new_ one here; getInstance, called without a handle,
  /// is how a Logger address is obtained.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_getInstance")]
  public static extern IntPtr Logger_getInstance();

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_getLogChannelName")]
  public static extern string Logger_getLogChannelName(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_getLogFilename")]
  public static extern string Logger_getLogFilename(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_getLoggingDirectory")]
  public static extern string Logger_getLoggingDirectory(HandleRef jarg1);

  /// <summary>
  /// Severity levels cross as plain ints, through getMinSeverityLevel, setMinSeverityLevel and the
  /// Options field accessors.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_getMinSeverityLevel")]
  public static extern int Logger_getMinSeverityLevel(HandleRef jarg1);

  /// <summary>
  /// init reports its outcome only as a bool return.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_init")]
  public static extern bool Logger_init(HandleRef jarg1);

  /// <summary>
  /// Each Options field has a get and a set entry point that read or write that field of the native
  /// object behind the handle.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_Options_logDir_get")]
  public static extern string Logger_Options_logDir_get(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_Options_logDir_set")]
  public static extern void Logger_Options_logDir_set(HandleRef jarg1, string jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_Options_logHistoryDir_get")]
  public static extern string Logger_Options_logHistoryDir_get(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_Options_logHistoryDir_set")]
  public static extern void Logger_Options_logHistoryDir_set(HandleRef jarg1, string jarg2);

  /// <summary>
  /// The file size and file count limits are uint, so negative values cannot be sent.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_Options_maxFileSize_get")]
  public static extern uint Logger_Options_maxFileSize_get(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_Options_maxFileSize_set")]
  public static extern void Logger_Options_maxFileSize_set(HandleRef jarg1, uint jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_Options_maxNumFiles_get")]
  public static extern uint Logger_Options_maxNumFiles_get(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_Options_maxNumFiles_set")]
  public static extern void Logger_Options_maxNumFiles_set(HandleRef jarg1, uint jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_Options_minSeverityLevel_get")]
  public static extern int Logger_Options_minSeverityLevel_get(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_Options_minSeverityLevel_set")]
  public static extern void Logger_Options_minSeverityLevel_set(HandleRef jarg1, int jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_Options_useConsoleOutput_get")]
  public static extern bool Logger_Options_useConsoleOutput_get(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_Options_useConsoleOutput_set")]
  public static extern void Logger_Options_useConsoleOutput_set(HandleRef jarg1, bool jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_Options_useFileOutput_get")]
  public static extern bool Logger_Options_useFileOutput_get(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_Options_useFileOutput_set")]
  public static extern void Logger_Options_useFileOutput_set(HandleRef jarg1, bool jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_Options_useFileRotation_get")]
  public static extern bool Logger_Options_useFileRotation_get(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_Options_useFileRotation_set")]
  public static extern void Logger_Options_useFileRotation_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Takes a path string and returns a string; the Logger handle is still required.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_pathToFilename")]
  public static extern string Logger_pathToFilename(HandleRef jarg1, string jarg2);

  /// <summary>
  /// setGetAttribute has an int and a string overload; both take a name and a value and return a
  /// value of the same type as the one passed.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_setGetAttribute__SWIG_0")]
  public static extern int Logger_setGetAttribute__SWIG_0(HandleRef jarg1, string jarg2, int jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_setGetAttribute__SWIG_1")]
  public static extern string Logger_setGetAttribute__SWIG_1(HandleRef jarg1, string jarg2, string jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Logger_setMinSeverityLevel")]
  public static extern void Logger_setMinSeverityLevel(HandleRef jarg1, int jarg2);

  /// <summary>
  /// row and col take an int index and return a native address.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_col")]
  public static extern IntPtr Matrix3x3_col(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Nine getters, R11 to R33, each return one element as a double.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_getR11")]
  public static extern double Matrix3x3_getR11(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_getR12")]
  public static extern double Matrix3x3_getR12(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_getR13")]
  public static extern double Matrix3x3_getR13(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_getR21")]
  public static extern double Matrix3x3_getR21(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_getR22")]
  public static extern double Matrix3x3_getR22(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_getR23")]
  public static extern double Matrix3x3_getR23(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_getR31")]
  public static extern double Matrix3x3_getR31(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_getR32")]
  public static extern double Matrix3x3_getR32(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_getR33")]
  public static extern double Matrix3x3_getR33(HandleRef jarg1);

  /// <summary>
  /// inverse and multiply return native addresses; multiply takes the other operand as a handle.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_inverse")]
  public static extern IntPtr Matrix3x3_inverse(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_multiply")]
  public static extern IntPtr Matrix3x3_multiply(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_row")]
  public static extern IntPtr Matrix3x3_row(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The nine setters write a single double and return nothing.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_setR11")]
  public static extern void Matrix3x3_setR11(HandleRef jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_setR12")]
  public static extern void Matrix3x3_setR12(HandleRef jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_setR13")]
  public static extern void Matrix3x3_setR13(HandleRef jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_setR21")]
  public static extern void Matrix3x3_setR21(HandleRef jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_setR22")]
  public static extern void Matrix3x3_setR22(HandleRef jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_setR23")]
  public static extern void Matrix3x3_setR23(HandleRef jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_setR31")]
  public static extern void Matrix3x3_setR31(HandleRef jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_setR32")]
  public static extern void Matrix3x3_setR32(HandleRef jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_setR33")]
  public static extern void Matrix3x3_setR33(HandleRef jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Matrix3x3_toString")]
  public static extern string Matrix3x3_toString(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_METER_TO_MILLIMETER_get")]
  public static extern double METER_TO_MILLIMETER_get();

  /// <summary>
  /// HMatrix has five constructors told apart only by suffix: none, six doubles, two handles in two
  /// variants, or sixteen doubles.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_HMatrix__SWIG_0")]
  public static extern IntPtr new_HMatrix__SWIG_0();

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_HMatrix__SWIG_1")]
  public static extern IntPtr new_HMatrix__SWIG_1(double jarg1, double jarg2, double jarg3, double jarg4, double jarg5, double jarg6);

  /// <summary>
  /// Overloads 2 and 3 share the signature of two HandleRefs, so the entry point name is the only
  /// difference and each must be given the kinds of object its native constructor expects.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_HMatrix__SWIG_2")]
  public static extern IntPtr new_HMatrix__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_HMatrix__SWIG_3")]
  public static extern IntPtr new_HMatrix__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The sixteen doubles are passed in argument order; what each position means is fixed by the
  /// native constructor.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_HMatrix__SWIG_4")]
  public static extern IntPtr new_HMatrix__SWIG_4(double jarg1, double jarg2, double jarg3, double jarg4, double jarg5, double jarg6, double jarg7, double jarg8, double jarg9, double jarg10, double jarg11, double jarg12, double jarg13, double jarg14, double jarg15, double jarg16);

  /// <summary>
  /// ID has a default constructor and one taking a name string.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_ID__SWIG_0")]
  public static extern IntPtr new_ID__SWIG_0();

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_ID__SWIG_1")]
  public static extern IntPtr new_ID__SWIG_1(string jarg1);

  /// <summary>
  /// IndexSet has a single constructor with no arguments.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_IndexSet")]
  public static extern IntPtr new_IndexSet();

  /// <summary>
  /// The list-shaped vector types share three constructors: empty, from another vector's handle, or
  /// from an int.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_IndexVector__SWIG_0")]
  public static extern IntPtr new_IndexVector__SWIG_0();

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_IndexVector__SWIG_1")]
  public static extern IntPtr new_IndexVector__SWIG_1(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_IndexVector__SWIG_2")]
  public static extern IntPtr new_IndexVector__SWIG_2(int jarg1);

  /// <summary>
  /// Logger_Options is built with no arguments; its fields are then set one by one through the
  /// accessors above.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_Logger_Options")]
  public static extern IntPtr new_Logger_Options();

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_Matrix3x3__SWIG_0")]
  public static extern IntPtr new_Matrix3x3__SWIG_0();

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_Matrix3x3__SWIG_1")]
  public static extern IntPtr new_Matrix3x3__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// Nine doubles, the same count as the R11 to R33 accessors.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_Matrix3x3__SWIG_2")]
  public static extern IntPtr new_Matrix3x3__SWIG_2(double jarg1, double jarg2, double jarg3, double jarg4, double jarg5, double jarg6, double jarg7, double jarg8, double jarg9);

  /// <summary>
  /// This overload builds the matrix from three handles of other native objects.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_Matrix3x3__SWIG_3")]
  public static extern IntPtr new_Matrix3x3__SWIG_3(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// PairAxisValue pairs an int with a double, as its first and second field accessors show; the
  /// third overload takes another pair's handle.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_PairAxisValue__SWIG_0")]
  public static extern IntPtr new_PairAxisValue__SWIG_0();

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_PairAxisValue__SWIG_1")]
  public static extern IntPtr new_PairAxisValue__SWIG_1(int jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_PairAxisValue__SWIG_2")]
  public static extern IntPtr new_PairAxisValue__SWIG_2(HandleRef jarg1);

  /// <summary>
  /// Quaterniond can be built with no argument, four doubles or another object's handle; getW,
  /// getX, getY and getZ read the components back.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_Quaterniond__SWIG_0")]
  public static extern IntPtr new_Quaterniond__SWIG_0();

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_Quaterniond__SWIG_1")]
  public static extern IntPtr new_Quaterniond__SWIG_1(double jarg1, double jarg2, double jarg3, double jarg4);

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_Quaterniond__SWIG_2")]
  public static extern IntPtr new_Quaterniond__SWIG_2(HandleRef jarg1);

  /// <summary>
  /// RealInterval has five constructors: none, one double, two doubles, another interval's handle,
  /// or two doubles and a bool.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_RealInterval__SWIG_0")]
  public static extern IntPtr new_RealInterval__SWIG_0();

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_RealInterval__SWIG_1")]
  public static extern IntPtr new_RealInterval__SWIG_1(double jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_RealInterval__SWIG_2")]
  public static extern IntPtr new_RealInterval__SWIG_2(double jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_RealInterval__SWIG_3")]
  public static extern IntPtr new_RealInterval__SWIG_3(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_RealInterval__SWIG_4")]
  public static extern IntPtr new_RealInterval__SWIG_4(double jarg1, double jarg2, bool jarg3);

  /// <summary>
  /// RealIntervalVector and SignalsVector share the three list constructor shapes.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_RealIntervalVector__SWIG_0")]
  public static extern IntPtr new_RealIntervalVector__SWIG_0();

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_RealIntervalVector__SWIG_1")]
  public static extern IntPtr new_RealIntervalVector__SWIG_1(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_RealIntervalVector__SWIG_2")]
  public static extern IntPtr new_RealIntervalVector__SWIG_2(int jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_SignalsVector__SWIG_0")]
  public static extern IntPtr new_SignalsVector__SWIG_0();

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_SignalsVector__SWIG_1")]
  public static extern IntPtr new_SignalsVector__SWIG_1(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_SignalsVector__SWIG_2")]
  public static extern IntPtr new_SignalsVector__SWIG_2(int jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_UnitTestUtilities")]
  public static extern IntPtr new_UnitTestUtilities();

  /// <summary>
  /// uuid has only a default constructor here; other ways to obtain one go through UuidFactory or
  /// ID_getUUID.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_uuid")]
  public static extern IntPtr new_uuid();

  /// <summary>
  /// Vector3 is built empty or from three doubles.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_Vector3__SWIG_0")]
  public static extern IntPtr new_Vector3__SWIG_0();

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_Vector3__SWIG_1")]
  public static extern IntPtr new_Vector3__SWIG_1(double jarg1, double jarg2, double jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_Vector3i")]
  public static extern IntPtr new_Vector3i();

  /// <summary>
  /// Vector3s uses the same three list constructor shapes as the other list types.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_Vector3s__SWIG_0")]
  public static extern IntPtr new_Vector3s__SWIG_0();

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_Vector3s__SWIG_1")]
  public static extern IntPtr new_Vector3s__SWIG_1(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_Vector3s__SWIG_2")]
  public static extern IntPtr new_Vector3s__SWIG_2(int jarg1);

  /// <summary>
  /// Vector6 is built empty or from six doubles.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_Vector6__SWIG_0")]
  public static extern IntPtr new_Vector6__SWIG_0();

  [DllImport("kcore", EntryPoint="CSharp_kcore_new_Vector6__SWIG_1")]
  public static extern IntPtr new_Vector6__SWIG_1(double jarg1, double jarg2, double jarg3, double jarg4, double jarg5, double jarg6);

  /// <summary>
  /// VectorN's constructor takes an int, while its getter index is a uint.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_VectorN")]
  public static extern IntPtr new_VectorN(int jarg1);

  /// <summary>
  /// VectorXd has only a default constructor here.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_new_VectorXd")]
  public static extern IntPtr new_VectorXd();

  /// <summary>
  /// first and second are field accessors of the native pair: first is an int, second a double.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_PairAxisValue_first_get")]
  public static extern int PairAxisValue_first_get(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_PairAxisValue_first_set")]
  public static extern void PairAxisValue_first_set(HandleRef jarg1, int jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_PairAxisValue_second_get")]
  public static extern double PairAxisValue_second_get(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_PairAxisValue_second_set")]
  public static extern void PairAxisValue_second_set(HandleRef jarg1, double jarg2);

  /// <summary>
  /// PI is read through a getter like the other constants.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_PI_get")]
  public static extern double PI_get();

  /// <summary>
  /// The four getters return components as doubles; the setters below write one at a time.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Quaterniond_getW")]
  public static extern double Quaterniond_getW(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Quaterniond_getX")]
  public static extern double Quaterniond_getX(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Quaterniond_getY")]
  public static extern double Quaterniond_getY(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Quaterniond_getZ")]
  public static extern double Quaterniond_getZ(HandleRef jarg1);

  /// <summary>
  /// inverse returns its result as a native address.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Quaterniond_inverse")]
  public static extern IntPtr Quaterniond_inverse(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Quaterniond_setW")]
  public static extern void Quaterniond_setW(HandleRef jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Quaterniond_setX")]
  public static extern void Quaterniond_setX(HandleRef jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Quaterniond_setY")]
  public static extern void Quaterniond_setY(HandleRef jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Quaterniond_setZ")]
  public static extern void Quaterniond_setZ(HandleRef jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Quaterniond_toString")]
  public static extern string Quaterniond_toString(HandleRef jarg1);

  /// <summary>
  /// RAD2DEG is read from native code on every call.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_RAD2DEG_get")]
  public static extern double RAD2DEG_get();

  /// <summary>
  /// assign and set both take two doubles and act on the existing interval behind the handle.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_RealInterval_assign")]
  public static extern void RealInterval_assign(HandleRef jarg1, double jarg2, double jarg3);

  /// <summary>
  /// empty, hull and whole take no handle and return a native address, from no input or from two
  /// doubles.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_RealInterval_empty")]
  public static extern IntPtr RealInterval_empty();

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealInterval_hull")]
  public static extern IntPtr RealInterval_hull(double jarg1, double jarg2);

  /// <summary>
  /// lower and upper read the two bounds as doubles.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_RealInterval_lower")]
  public static extern double RealInterval_lower(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealInterval_set")]
  public static extern void RealInterval_set(HandleRef jarg1, double jarg2, double jarg3);

  /// <summary>
  /// set_empty and set_whole change the existing interval through its handle and return nothing.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_RealInterval_set_empty")]
  public static extern void RealInterval_set_empty(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealInterval_set_whole")]
  public static extern void RealInterval_set_whole(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealInterval_upper")]
  public static extern double RealInterval_upper(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealInterval_whole")]
  public static extern IntPtr RealInterval_whole();

  /// <summary>
  /// RealIntervalVector elements are native objects, so element arguments are handles, unlike
  /// IndexVector's uint values.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_Add")]
  public static extern void RealIntervalVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_AddRange")]
  public static extern void RealIntervalVector_AddRange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_capacity")]
  public static extern uint RealIntervalVector_capacity(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_Clear")]
  public static extern void RealIntervalVector_Clear(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_empty")]
  public static extern bool RealIntervalVector_empty(HandleRef jarg1);

  /// <summary>
  /// getitem and getitemcopy return native addresses of elements, not values.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_getitem")]
  public static extern IntPtr RealIntervalVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_getitemcopy")]
  public static extern IntPtr RealIntervalVector_getitemcopy(HandleRef jarg1, int jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_GetRange")]
  public static extern IntPtr RealIntervalVector_GetRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_Insert")]
  public static extern void RealIntervalVector_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_InsertRange")]
  public static extern void RealIntervalVector_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_RemoveAt")]
  public static extern void RealIntervalVector_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_RemoveRange")]
  public static extern void RealIntervalVector_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// Repeat's first argument is the element's handle, followed by the count.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_Repeat")]
  public static extern IntPtr RealIntervalVector_Repeat(HandleRef jarg1, int jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_reserve")]
  public static extern void RealIntervalVector_reserve(HandleRef jarg1, uint jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_Reverse__SWIG_0")]
  public static extern void RealIntervalVector_Reverse__SWIG_0(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_Reverse__SWIG_1")]
  public static extern void RealIntervalVector_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_setitem")]
  public static extern void RealIntervalVector_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_SetRange")]
  public static extern void RealIntervalVector_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_RealIntervalVector_size")]
  public static extern uint RealIntervalVector_size(HandleRef jarg1);

  /// <summary>
  /// SignalsVector has the same list API; its element type is known here only through handles.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_Add")]
  public static extern void SignalsVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_AddRange")]
  public static extern void SignalsVector_AddRange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_capacity")]
  public static extern uint SignalsVector_capacity(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_Clear")]
  public static extern void SignalsVector_Clear(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_empty")]
  public static extern bool SignalsVector_empty(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_getitem")]
  public static extern IntPtr SignalsVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_getitemcopy")]
  public static extern IntPtr SignalsVector_getitemcopy(HandleRef jarg1, int jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_GetRange")]
  public static extern IntPtr SignalsVector_GetRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_Insert")]
  public static extern void SignalsVector_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_InsertRange")]
  public static extern void SignalsVector_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_RemoveAt")]
  public static extern void SignalsVector_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_RemoveRange")]
  public static extern void SignalsVector_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// As with the other list types, Repeat takes an element handle and a count.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_Repeat")]
  public static extern IntPtr SignalsVector_Repeat(HandleRef jarg1, int jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_reserve")]
  public static extern void SignalsVector_reserve(HandleRef jarg1, uint jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_Reverse__SWIG_0")]
  public static extern void SignalsVector_Reverse__SWIG_0(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_Reverse__SWIG_1")]
  public static extern void SignalsVector_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_setitem")]
  public static extern void SignalsVector_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_SetRange")]
  public static extern void SignalsVector_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_SignalsVector_size")]
  public static extern uint SignalsVector_size(HandleRef jarg1);

  /// <summary>
  /// The ref bool passes the address of a managed bool, so the native function can write a flag
  /// back alongside the returned address.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_UnitTestUtilities_getTransformation")]
  public static extern IntPtr UnitTestUtilities_getTransformation(double jarg1, double jarg2, ref bool jarg3);

  /// <summary>
  /// getYesOrNo and haveYouSeen take a string and return a bool.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_UnitTestUtilities_getYesOrNo")]
  public static extern bool UnitTestUtilities_getYesOrNo(string jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_UnitTestUtilities_haveYouSeen")]
  public static extern bool UnitTestUtilities_haveYouSeen(string jarg1);

  /// <summary>
  /// readUserInputAxisValuePair takes no argument and returns a native address; readUserInputValue
  /// takes a string and returns a double.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_UnitTestUtilities_readUserInputAxisValuePair")]
  public static extern IntPtr UnitTestUtilities_readUserInputAxisValuePair();

  [DllImport("kcore", EntryPoint="CSharp_kcore_UnitTestUtilities_readUserInputValue")]
  public static extern double UnitTestUtilities_readUserInputValue(string jarg1);

  /// <summary>
  /// getUuid has a no-argument overload and one taking a string; both return a native address.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_UuidFactory_getUuid__SWIG_0")]
  public static extern IntPtr UuidFactory_getUuid__SWIG_0();

  [DllImport("kcore", EntryPoint="CSharp_kcore_UuidFactory_getUuid__SWIG_1")]
  public static extern IntPtr UuidFactory_getUuid__SWIG_1(string jarg1);

  /// <summary>
  /// Vector3 arithmetic that yields a vector returns a native address; the other operand is passed
  /// as a handle.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3_add")]
  public static extern IntPtr Vector3_add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3_cross")]
  public static extern IntPtr Vector3_cross(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// dot and norm return plain doubles, so no native object is created.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3_dot")]
  public static extern double Vector3_dot(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3_getX")]
  public static extern double Vector3_getX(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3_getY")]
  public static extern double Vector3_getY(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3_getZ")]
  public static extern double Vector3_getZ(HandleRef jarg1);

  /// <summary>
  /// multiply and scale take a double factor and return a native address, as do negate and
  /// normalize.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3_multiply")]
  public static extern IntPtr Vector3_multiply(HandleRef jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3_negate")]
  public static extern IntPtr Vector3_negate(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3_norm")]
  public static extern double Vector3_norm(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3_normalize")]
  public static extern IntPtr Vector3_normalize(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3_scale")]
  public static extern IntPtr Vector3_scale(HandleRef jarg1, double jarg2);

  /// <summary>
  /// setX, setY and setZ write one component through the handle and return nothing.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3_setX")]
  public static extern void Vector3_setX(HandleRef jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3_setY")]
  public static extern void Vector3_setY(HandleRef jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3_setZ")]
  public static extern void Vector3_setZ(HandleRef jarg1, double jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3_subtract")]
  public static extern IntPtr Vector3_subtract(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3_toString")]
  public static extern string Vector3_toString(HandleRef jarg1);

  /// <summary>
  /// Vector3s follows the shared list API with handle elements.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_Add")]
  public static extern void Vector3s_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_AddRange")]
  public static extern void Vector3s_AddRange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_capacity")]
  public static extern uint Vector3s_capacity(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_Clear")]
  public static extern void Vector3s_Clear(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_empty")]
  public static extern bool Vector3s_empty(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_getitem")]
  public static extern IntPtr Vector3s_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_getitemcopy")]
  public static extern IntPtr Vector3s_getitemcopy(HandleRef jarg1, int jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_GetRange")]
  public static extern IntPtr Vector3s_GetRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_Insert")]
  public static extern void Vector3s_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_InsertRange")]
  public static extern void Vector3s_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_RemoveAt")]
  public static extern void Vector3s_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_RemoveRange")]
  public static extern void Vector3s_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// Repeat takes an element handle and a count.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_Repeat")]
  public static extern IntPtr Vector3s_Repeat(HandleRef jarg1, int jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_reserve")]
  public static extern void Vector3s_reserve(HandleRef jarg1, uint jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_Reverse__SWIG_0")]
  public static extern void Vector3s_Reverse__SWIG_0(HandleRef jarg1);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_Reverse__SWIG_1")]
  public static extern void Vector3s_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_setitem")]
  public static extern void Vector3s_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_SetRange")]
  public static extern void Vector3s_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector3s_size")]
  public static extern uint Vector3s_size(HandleRef jarg1);

  /// <summary>
  /// Vector6 offers add and subtract returning native addresses, and get and set by uint position.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector6_add")]
  public static extern IntPtr Vector6_add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector6_get")]
  public static extern double Vector6_get(HandleRef jarg1, uint jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector6_set")]
  public static extern void Vector6_set(HandleRef jarg1, uint jarg2, double jarg3);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector6_subtract")]
  public static extern IntPtr Vector6_subtract(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_Vector6_toString")]
  public static extern string Vector6_toString(HandleRef jarg1);

  /// <summary>
  /// VectorN_get takes a uint position, but VectorN_set takes an int one and returns a native
  /// address, so each call must convert the index to the type its own signature declares.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_VectorN_get")]
  public static extern double VectorN_get(HandleRef jarg1, uint jarg2);

  [DllImport("kcore", EntryPoint="CSharp_kcore_VectorN_set")]
  public static extern IntPtr VectorN_set(HandleRef jarg1, int jarg2, double jarg3);

  /// <summary>
  /// VectorXd exposes only construction, deletion and this toString here.
  /// </summary>
  [DllImport("kcore", EntryPoint="CSharp_kcore_VectorXd_toString")]
  public static extern string VectorXd_toString(HandleRef jarg1);
}

}
