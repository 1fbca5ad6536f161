/*
 * Binds managed code to the native kkin library through static extern entry points, and installs
 * the callbacks that native code uses to report errors and to build strings. Two static fields
 * create one instance of each nested helper, and that runs their static constructors, which hand
 * the static delegate fields to the native registration functions. When native code reports a
 * failure, the matching callback wraps any exception already pending on that thread and stores the
 * new one as pending. The caller collects it with Retrieve once the native call has returned. The
 * remaining declarations cover creation and deletion entry points, pointer upcasts, expression
 * functions and operators, solvers, scene serialization and two vector containers.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Entry points of the native kkin library. Native code reports C++ exceptions through the
/// registered callbacks; they are held as pending and rethrown by the wrapper after the call returns.
/// </summary>
internal partial class kkinPINVOKE {

  /// <summary>
  /// Holds one delegate per managed exception type and registers them all with native code from its
  /// static constructor. An instance carries no state of its own; creating one only forces that
  /// static constructor to run, and this is why the outer class keeps an instance in a static
  /// field.
  /// </summary>
  protected class SWIGExceptionHelper {

    /// <summary>
    /// Signature for the eleven callbacks that receive only a message. Native code passes a C
    /// string, and delegate marshaling turns it into a managed string before the callback body
    /// runs.
    /// </summary>
    public delegate void ExceptionDelegate(string message);
    /// <summary>
    /// Signature for the three argument callbacks, which receive a parameter name as a second
    /// string after the message.
    /// </summary>
    public delegate void ExceptionArgumentDelegate(string message, string paramName);

    /// <summary>
    /// The delegates live in static fields so they stay reachable for the whole process. Native
    /// code keeps only function pointers to them. A delegate that the garbage collector reclaimed
    /// would leave those pointers calling into freed thunks, so these fields must not become locals
    /// or be cleared.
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
    /// The argument callbacks have their own delegate type and a separate registration entry point,
    /// so they form a second group of fields.
    /// </summary>
    static ExceptionArgumentDelegate argumentDelegate = SetPendingArgumentException;
    static ExceptionArgumentDelegate argumentNullDelegate = SetPendingArgumentNullException;
    static ExceptionArgumentDelegate argumentOutOfRangeDelegate = SetPendingArgumentOutOfRangeException;

    /// <summary>
    /// Native code receives these eleven delegates by position only. Swapping two arguments here,
    /// or in the call in the static constructor, would still compile but would make native errors
    /// surface as the wrong managed exception type.
    /// </summary>
    [DllImport("kkin", EntryPoint="SWIGRegisterExceptionCallbacks_kkin")]
    public static extern void SWIGRegisterExceptionCallbacks_kkin(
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
    /// The managed method name differs from the EntryPoint string in word order. Only the
    /// EntryPoint value has to match the native export; the managed name is what the static
    /// constructor calls.
    /// </summary>
    [DllImport("kkin", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_kkin")]
    public static extern void SWIGRegisterExceptionCallbacksArgument_kkin(
                                ExceptionArgumentDelegate argumentDelegate,
                                ExceptionArgumentDelegate argumentNullDelegate,
                                ExceptionArgumentDelegate argumentOutOfRangeDelegate);

    /// <summary>
    /// Each SetPending method calls Retrieve first. Any exception already pending on this thread
    /// then becomes the InnerException of the new one and is cleared, so Set never meets its
    /// already-pending check on this path. Example: if native code reports an IOException and then
    /// an overflow before returning, an OverflowException is left pending with the IOException as
    /// its InnerException.
    /// </summary>
    static void SetPendingApplicationException(string message) {
      SWIGPendingException.Set(new ApplicationException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingArithmeticException(string message) {
      SWIGPendingException.Set(new ArithmeticException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// The managed DivideByZeroException is only built and stored here. Nothing is thrown until the
    /// pending exception is retrieved after the native call returns.
    /// </summary>
    static void SetPendingDivideByZeroException(string message) {
      SWIGPendingException.Set(new DivideByZeroException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// An IndexOutOfRangeException from this callback describes a native failure rather than a
    /// managed array access, and it reaches managed code only when the pending exception is
    /// retrieved.
    /// </summary>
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
    /// Fully qualified because only System and System.Runtime.InteropServices are imported, not
    /// System.IO.
    /// </summary>
    static void SetPendingIOException(string message) {
      SWIGPendingException.Set(new System.IO.IOException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// A NullReferenceException created here comes from a native report, not from a managed null
    /// dereference. Its InnerException chain holds any earlier report pending on this thread.
    /// </summary>
    static void SetPendingNullReferenceException(string message) {
      SWIGPendingException.Set(new NullReferenceException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// Creates an ordinary OutOfMemoryException object that carries the native message. No managed
    /// allocation has failed at this point; the type only tells managed code what kind of failure
    /// native code reported.
    /// </summary>
    static void SetPendingOutOfMemoryException(string message) {
      SWIGPendingException.Set(new OutOfMemoryException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingOverflowException(string message) {
      SWIGPendingException.Set(new OverflowException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// SystemException is the last of the eleven message-only delegates, matching the final
    /// position in the registration call.
    /// </summary>
    static void SetPendingSystemException(string message) {
      SWIGPendingException.Set(new SystemException(message, SWIGPendingException.Retrieve()));
    }

    /// <summary>
    /// ArgumentException has a constructor that takes a message, a parameter name and an inner
    /// exception, so the earlier pending exception is kept here as a real InnerException, unlike in
    /// the two methods below.
    /// </summary>
    static void SetPendingArgumentException(string message, string paramName) {
      SWIGPendingException.Set(new ArgumentException(message, paramName, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// ArgumentNullException is built with only a parameter name and a message, so an earlier
    /// pending exception survives only as text appended to the message. Example: message "value
    /// missing", paramName "frame" and a pending IOException "read failed" give the message text
    /// "value missing Inner Exception: read failed", with ParamName "frame" and no InnerException.
    /// </summary>
    static void SetPendingArgumentNullException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      // This constructor takes paramName first and message second, the reverse of the callback's
      // own parameter order.
      SWIGPendingException.Set(new ArgumentNullException(paramName, message));
    }
    /// <summary>
    /// Handled like the null case: Retrieve clears the earlier pending exception, only its Message
    /// is copied into the new text, and the exception object itself is dropped.
    /// </summary>
    static void SetPendingArgumentOutOfRangeException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      // ArgumentOutOfRangeException(paramName, message) also takes the parameter name first. The
      // actual value stays unset because the native callback does not supply one.
      SWIGPendingException.Set(new ArgumentOutOfRangeException(paramName, message));
    }

    /// <summary>
    /// Runs once, before the class is first used, and passes every delegate field to native code.
    /// Static field initializers run before a static constructor body, so all fourteen fields
    /// already hold their delegates when they are registered.
    /// </summary>
    static SWIGExceptionHelper() {
      SWIGRegisterExceptionCallbacks_kkin(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate,
                                 invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate,
                                 outOfMemoryDelegate, overflowDelegate, systemDelegate);
      // The argument callbacks are registered in a second call; both registrations must have
      // happened before native code can report any kind of error through them.
      SWIGRegisterExceptionCallbacksArgument_kkin(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
    }
  }

  /// <summary>
  /// Creating an instance is what triggers the nested static constructor. This field initializer
  /// therefore registers the exception callbacks as part of the outer class's own static
  /// initialization.
  /// </summary>
  protected static SWIGExceptionHelper swigExceptionHelper = new SWIGExceptionHelper();

  /// <summary>
  /// One pending exception per thread; a second one set before the first is retrieved is a
  /// programming error in the wrapper.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// ThreadStatic gives each thread its own pending slot. An exception stored by a callback is
    /// seen only by Retrieve on the thread that ran that callback. Pending and Retrieve must
    /// therefore be called on the thread that made the native call.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException = null;
    /// <summary>
    /// Shared by all threads, this counts the exceptions pending anywhere in the process. Pending
    /// and Retrieve test it first, so when it is zero they return at once without reading the
    /// thread-static slot.
    /// </summary>
    private static int numExceptionsPending = 0;
    /// <summary>
    /// Guards only the counter updates. The pending slot needs no lock because each thread has its
    /// own copy.
    /// </summary>
    private static readonly object exceptionsLock = new object();

    /// <summary>
    /// True only when the shared counter is positive and the calling thread's own slot is non-null.
    /// The counter is read without the lock as a quick filter; the thread-static slot decides the
    /// result, so another thread's pending exception alone never makes this true.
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
    /// Stores e as this thread's pending exception and increments the shared counter. If one is
    /// already pending, it throws an ApplicationException whose message includes the earlier
    /// exception's text and whose InnerException is e. The earlier exception stays in the slot, and
    /// the counter does not change.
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
    /// Returns and clears this thread's pending exception, or returns null. Example: thread A
    /// stores one (count 1); thread B calls Retrieve and gets null, leaving the count at 1; thread
    /// A then calls Retrieve, gets its exception, and the count drops to 0.
    /// </summary>
    public static Exception Retrieve() {
      Exception e = null;
      if (numExceptionsPending > 0) {
        if (pendingException != null) {
          e = pendingException;
          pendingException = null;
          // Decremented only when this thread actually held an exception, so the counter keeps
          // matching the number of filled slots across all threads.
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
    /// Native code calls this delegate with a C string. Marshaling converts it to a managed string
    /// on the way in and converts the returned string back to a native string on the way out.
    /// </summary>
    public delegate string SWIGStringDelegate(string message);
    /// <summary>
    /// Kept in a static field for the same reason as the exception delegates: native code holds
    /// only a function pointer to it, so the delegate must stay reachable for the whole process.
    /// </summary>
    static SWIGStringDelegate stringDelegate = CreateString;

    [DllImport("kkin", EntryPoint="SWIGRegisterStringCallback_kkin")]
    public static extern void SWIGRegisterStringCallback_kkin(SWIGStringDelegate stringDelegate);

    /// <summary>
    /// The identity body is enough, because the delegate marshaling on entry and on return does all
    /// of the conversion.
    /// </summary>
    static string CreateString(string cString) {
      return cString;
    }

    /// <summary>
    /// Registers the single string callback once, before the class is first used; static field
    /// initialization has already set stringDelegate by then.
    /// </summary>
    static SWIGStringHelper() {
      SWIGRegisterStringCallback_kkin(stringDelegate);
    }
  }

  /// <summary>
  /// As with the exception helper, creating this instance forces the nested static constructor to
  /// run and so registers the string callback during the outer class's static initialization.
  /// </summary>
  static protected SWIGStringHelper swigStringHelper = new SWIGStringHelper();

  /// <summary>
  /// Each delete_ entry point takes a HandleRef. The interop marshaler passes its pointer and keeps
  /// the owning managed object reachable until the call returns, so that object's finalizer cannot
  /// run in the middle of the call. Every wrapped type has its own delete_ entry point, chosen by
  /// the type name in the EntryPoint string.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_Context")]
  public static extern void delete_Context(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_Expression")]
  public static extern void delete_Expression(HandleRef jarg1);

  /// <summary>
  /// The RefVector types have delete_ entry points of their own, separate from those of the element
  /// types. A container handle and an element handle go to different entry points.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_ExpressionRefVector")]
  public static extern void delete_ExpressionRefVector(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionACos")]
  public static extern void delete_FunctionACos(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionASin")]
  public static extern void delete_FunctionASin(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionATan")]
  public static extern void delete_FunctionATan(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionATan2")]
  public static extern void delete_FunctionATan2(HandleRef jarg1);

  /// <summary>
  /// FunctionCallbackObject has only this entry point and an execute entry point in this class. No
  /// new_ or createRef entry point names it.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionCallbackObject")]
  public static extern void delete_FunctionCallbackObject(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionCos")]
  public static extern void delete_FunctionCos(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionCosh")]
  public static extern void delete_FunctionCosh(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionCreateIdentityMatrix")]
  public static extern void delete_FunctionCreateIdentityMatrix(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionCreatePosMatrix")]
  public static extern void delete_FunctionCreatePosMatrix(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionCreateRxMatrix")]
  public static extern void delete_FunctionCreateRxMatrix(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionCreateRyMatrix")]
  public static extern void delete_FunctionCreateRyMatrix(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionCreateRzMatrix")]
  public static extern void delete_FunctionCreateRzMatrix(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionCreateSxMatrix")]
  public static extern void delete_FunctionCreateSxMatrix(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionCreateSyMatrix")]
  public static extern void delete_FunctionCreateSyMatrix(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionCreateSzMatrix")]
  public static extern void delete_FunctionCreateSzMatrix(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionCreateTxMatrix")]
  public static extern void delete_FunctionCreateTxMatrix(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionCreateTyMatrix")]
  public static extern void delete_FunctionCreateTyMatrix(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionCreateTzMatrix")]
  public static extern void delete_FunctionCreateTzMatrix(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionCreateVector")]
  public static extern void delete_FunctionCreateVector(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionDegree")]
  public static extern void delete_FunctionDegree(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionExp")]
  public static extern void delete_FunctionExp(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionInRange")]
  public static extern void delete_FunctionInRange(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionLength")]
  public static extern void delete_FunctionLength(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionLog")]
  public static extern void delete_FunctionLog(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionLog10")]
  public static extern void delete_FunctionLog10(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionMax")]
  public static extern void delete_FunctionMax(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionMin")]
  public static extern void delete_FunctionMin(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionMod")]
  public static extern void delete_FunctionMod(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionPow")]
  public static extern void delete_FunctionPow(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionRadian")]
  public static extern void delete_FunctionRadian(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionRange")]
  public static extern void delete_FunctionRange(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionRx")]
  public static extern void delete_FunctionRx(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionRy")]
  public static extern void delete_FunctionRy(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionRz")]
  public static extern void delete_FunctionRz(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionSasa")]
  public static extern void delete_FunctionSasa(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionSasasa")]
  public static extern void delete_FunctionSasasa(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionSasass")]
  public static extern void delete_FunctionSasass(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionSass")]
  public static extern void delete_FunctionSass(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionSasssa1")]
  public static extern void delete_FunctionSasssa1(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionSasssa2")]
  public static extern void delete_FunctionSasssa2(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionSetMatrix")]
  public static extern void delete_FunctionSetMatrix(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionSin")]
  public static extern void delete_FunctionSin(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionSinh")]
  public static extern void delete_FunctionSinh(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionSqrt")]
  public static extern void delete_FunctionSqrt(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionSssa")]
  public static extern void delete_FunctionSssa(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionSx")]
  public static extern void delete_FunctionSx(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionSy")]
  public static extern void delete_FunctionSy(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionSz")]
  public static extern void delete_FunctionSz(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionTan")]
  public static extern void delete_FunctionTan(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionTanh")]
  public static extern void delete_FunctionTanh(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionTx")]
  public static extern void delete_FunctionTx(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_FunctionTy")]
  public static extern void delete_FunctionTy(HandleRef jarg1);

  /// <summary>
  /// IDynamicModelCreator appears only in this delete_ declaration; no other entry point in the
  /// class takes or returns it by name.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_IDynamicModelCreator")]
  public static extern void delete_IDynamicModelCreator(HandleRef jarg1);

  /// <summary>
  /// IKinematicsSolver has a delete_ entry point and the solver calls further down, but no new_ or
  /// createRef entry point of its own here.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_IKinematicsSolver")]
  public static extern void delete_IKinematicsSolver(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_IParameterModifier")]
  public static extern void delete_IParameterModifier(HandleRef jarg1);

  /// <summary>
  /// Like the other RefVector types, IParameterModifierRefVector is released through its own entry
  /// point, independent of the delete_IParameterModifier entry point above.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_IParameterModifierRefVector")]
  public static extern void delete_IParameterModifierRefVector(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_Joint")]
  public static extern void delete_Joint(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_JointPath")]
  public static extern void delete_JointPath(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_JointRefVector")]
  public static extern void delete_JointRefVector(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_JointValues")]
  public static extern void delete_JointValues(HandleRef jarg1);

  /// <summary>
  /// KinematicsStructure and KinematicsStructureRefVector have separate delete_ entries. A pointer
  /// must go to the entry that matches the type it was obtained as.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_KinematicsStructure")]
  public static extern void delete_KinematicsStructure(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_KinematicsStructureRefVector")]
  public static extern void delete_KinematicsStructureRefVector(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_LbrKinematicsSolver")]
  public static extern void delete_LbrKinematicsSolver(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_LbrTCPConfiguration")]
  public static extern void delete_LbrTCPConfiguration(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_LinearModifier")]
  public static extern void delete_LinearModifier(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_Mechanism")]
  public static extern void delete_Mechanism(HandleRef jarg1);

  /// <summary>
  /// The two member callback object types each have their own delete_ and execute entry points;
  /// they differ in how many handles execute takes.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_MemberFunctionCallbackObject")]
  public static extern void delete_MemberFunctionCallbackObject(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_MemberGetterCallbackObject")]
  public static extern void delete_MemberGetterCallbackObject(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_OperatorBitwiseNot")]
  public static extern void delete_OperatorBitwiseNot(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_OperatorBitwiseOr")]
  public static extern void delete_OperatorBitwiseOr(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_OperatorBitwiseXor")]
  public static extern void delete_OperatorBitwiseXor(HandleRef jarg1);

  /// <summary>
  /// OperatorCallbackObject, like FunctionCallbackObject, has a delete_ entry point and an execute
  /// entry point but no creation entry point in this class.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_OperatorCallbackObject")]
  public static extern void delete_OperatorCallbackObject(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_OperatorDivide")]
  public static extern void delete_OperatorDivide(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_OperatorEqual")]
  public static extern void delete_OperatorEqual(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_OperatorGreater")]
  public static extern void delete_OperatorGreater(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_OperatorGreaterOrEqual")]
  public static extern void delete_OperatorGreaterOrEqual(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_OperatorIffThenElse")]
  public static extern void delete_OperatorIffThenElse(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_OperatorLess")]
  public static extern void delete_OperatorLess(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_OperatorLessOrEqual")]
  public static extern void delete_OperatorLessOrEqual(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_OperatorLogicalAnd")]
  public static extern void delete_OperatorLogicalAnd(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_OperatorLogicalOr")]
  public static extern void delete_OperatorLogicalOr(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_OperatorSubtractAssignment")]
  public static extern void delete_OperatorSubtractAssignment(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_Parser")]
  public static extern void delete_Parser(HandleRef jarg1);

  /// <summary>
  /// PhysicsScene and PhysicsSceneRefSerializer are deleted separately; the serializer's entry
  /// points further down return scenes as raw pointers that need their own wrappers.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_PhysicsScene")]
  public static extern void delete_PhysicsScene(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_PhysicsSceneRefSerializer")]
  public static extern void delete_PhysicsSceneRefSerializer(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_PrismaticJoint")]
  public static extern void delete_PrismaticJoint(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_PropertyLength")]
  public static extern void delete_PropertyLength(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_PropertyW")]
  public static extern void delete_PropertyW(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_PropertyX")]
  public static extern void delete_PropertyX(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_PropertyY")]
  public static extern void delete_PropertyY(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_PropertyZ")]
  public static extern void delete_PropertyZ(HandleRef jarg1);

  /// <summary>
  /// RedundancyParameterRefVector has a delete_ entry point here, while its elements are passed
  /// around only through TCPConfiguration's getter and setter.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_RedundancyParameterRefVector")]
  public static extern void delete_RedundancyParameterRefVector(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_Scope")]
  public static extern void delete_Scope(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_Segment")]
  public static extern void delete_Segment(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_SegmentRefVector")]
  public static extern void delete_SegmentRefVector(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_TCPConfiguration")]
  public static extern void delete_TCPConfiguration(HandleRef jarg1);

  /// <summary>
  /// Value and ValueFactory have separate delete_ entry points, even though the ValueFactory entry
  /// points below take no factory handle.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_Value")]
  public static extern void delete_Value(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_ValueFactory")]
  public static extern void delete_ValueFactory(HandleRef jarg1);

  /// <summary>
  /// The last delete_ entry point. ValueRefVector pointers from new_, GetRange or Repeat go here
  /// and not to delete_Value.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_delete_ValueRefVector")]
  public static extern void delete_ValueRefVector(HandleRef jarg1);

  /// <summary>
  /// createRef entry points take no managed wrapper, so they return a bare IntPtr instead of a
  /// HandleRef. The caller wraps it. Native failures arrive through the exception callbacks, not
  /// through the return value, so any pending exception should be retrieved before the pointer is
  /// wrapped.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionACos_createRef")]
  public static extern IntPtr FunctionACos_createRef();

  /// <summary>
  /// The three HandleRef arguments are positional native objects whose roles follow the native
  /// signature. Every one of them is kept reachable during the call. The returned IntPtr is a new
  /// bare pointer that the caller must wrap.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionACos_execute")]
  public static extern IntPtr FunctionACos_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Works on a bare IntPtr in both directions, so it can convert a pointer that no managed object
  /// owns yet, such as a result of FunctionACos_createRef, into the pointer form expected
  /// elsewhere.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionACos_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionACos_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionASin_createRef")]
  public static extern IntPtr FunctionASin_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionASin_execute")]
  public static extern IntPtr FunctionASin_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionASin_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionASin_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionATan_createRef")]
  public static extern IntPtr FunctionATan_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionATan_execute")]
  public static extern IntPtr FunctionATan_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionATan_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionATan_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// FunctionATan2 has the same three-handle execute shape as the one-argument trigonometric
  /// functions, so the number of handles does not reveal how many operands a function uses.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionATan2_createRef")]
  public static extern IntPtr FunctionATan2_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionATan2_execute")]
  public static extern IntPtr FunctionATan2_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionATan2_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionATan2_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Unlike the Function types above, this execute has no matching createRef or upcast entry point
  /// here; its handle must come from some other call.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCallbackObject_execute")]
  public static extern IntPtr FunctionCallbackObject_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCos_createRef")]
  public static extern IntPtr FunctionCos_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCos_execute")]
  public static extern IntPtr FunctionCos_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCos_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionCos_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCosh_createRef")]
  public static extern IntPtr FunctionCosh_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCosh_execute")]
  public static extern IntPtr FunctionCosh_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCosh_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionCosh_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Every Create…Matrix function follows the same triple of createRef, execute with three handles,
  /// and upcast on a bare pointer.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateIdentityMatrix_createRef")]
  public static extern IntPtr FunctionCreateIdentityMatrix_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateIdentityMatrix_execute")]
  public static extern IntPtr FunctionCreateIdentityMatrix_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateIdentityMatrix_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionCreateIdentityMatrix_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreatePosMatrix_createRef")]
  public static extern IntPtr FunctionCreatePosMatrix_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreatePosMatrix_execute")]
  public static extern IntPtr FunctionCreatePosMatrix_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreatePosMatrix_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionCreatePosMatrix_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateRxMatrix_createRef")]
  public static extern IntPtr FunctionCreateRxMatrix_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateRxMatrix_execute")]
  public static extern IntPtr FunctionCreateRxMatrix_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateRxMatrix_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionCreateRxMatrix_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateRyMatrix_createRef")]
  public static extern IntPtr FunctionCreateRyMatrix_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateRyMatrix_execute")]
  public static extern IntPtr FunctionCreateRyMatrix_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateRyMatrix_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionCreateRyMatrix_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateRzMatrix_createRef")]
  public static extern IntPtr FunctionCreateRzMatrix_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateRzMatrix_execute")]
  public static extern IntPtr FunctionCreateRzMatrix_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateRzMatrix_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionCreateRzMatrix_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateSxMatrix_createRef")]
  public static extern IntPtr FunctionCreateSxMatrix_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateSxMatrix_execute")]
  public static extern IntPtr FunctionCreateSxMatrix_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateSxMatrix_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionCreateSxMatrix_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateSyMatrix_createRef")]
  public static extern IntPtr FunctionCreateSyMatrix_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateSyMatrix_execute")]
  public static extern IntPtr FunctionCreateSyMatrix_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateSyMatrix_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionCreateSyMatrix_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateSzMatrix_createRef")]
  public static extern IntPtr FunctionCreateSzMatrix_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateSzMatrix_execute")]
  public static extern IntPtr FunctionCreateSzMatrix_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateSzMatrix_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionCreateSzMatrix_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateTxMatrix_createRef")]
  public static extern IntPtr FunctionCreateTxMatrix_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateTxMatrix_execute")]
  public static extern IntPtr FunctionCreateTxMatrix_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateTxMatrix_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionCreateTxMatrix_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateTyMatrix_createRef")]
  public static extern IntPtr FunctionCreateTyMatrix_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateTyMatrix_execute")]
  public static extern IntPtr FunctionCreateTyMatrix_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateTyMatrix_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionCreateTyMatrix_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateTzMatrix_createRef")]
  public static extern IntPtr FunctionCreateTzMatrix_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateTzMatrix_execute")]
  public static extern IntPtr FunctionCreateTzMatrix_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateTzMatrix_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionCreateTzMatrix_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// FunctionCreateVector keeps the same three-handle execute shape, so the signature does not show
  /// how many components a vector takes.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateVector_createRef")]
  public static extern IntPtr FunctionCreateVector_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateVector_execute")]
  public static extern IntPtr FunctionCreateVector_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionCreateVector_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionCreateVector_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionDegree_createRef")]
  public static extern IntPtr FunctionDegree_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionDegree_execute")]
  public static extern IntPtr FunctionDegree_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionDegree_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionDegree_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionExp_createRef")]
  public static extern IntPtr FunctionExp_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionExp_execute")]
  public static extern IntPtr FunctionExp_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionExp_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionExp_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionInRange_createRef")]
  public static extern IntPtr FunctionInRange_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionInRange_execute")]
  public static extern IntPtr FunctionInRange_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionInRange_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionInRange_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionLength_createRef")]
  public static extern IntPtr FunctionLength_createRef();

  /// <summary>
  /// FunctionLength_execute takes four handles instead of three, so it cannot share a call site
  /// with the three-handle execute entry points.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionLength_execute")]
  public static extern IntPtr FunctionLength_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionLength_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionLength_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionLog_createRef")]
  public static extern IntPtr FunctionLog_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionLog_execute")]
  public static extern IntPtr FunctionLog_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionLog_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionLog_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionLog10_createRef")]
  public static extern IntPtr FunctionLog10_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionLog10_execute")]
  public static extern IntPtr FunctionLog10_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionLog10_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionLog10_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionMax_createRef")]
  public static extern IntPtr FunctionMax_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionMax_execute")]
  public static extern IntPtr FunctionMax_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionMax_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionMax_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionMin_createRef")]
  public static extern IntPtr FunctionMin_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionMin_execute")]
  public static extern IntPtr FunctionMin_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionMin_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionMin_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionMod_createRef")]
  public static extern IntPtr FunctionMod_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionMod_execute")]
  public static extern IntPtr FunctionMod_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionMod_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionMod_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionPow_createRef")]
  public static extern IntPtr FunctionPow_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionPow_execute")]
  public static extern IntPtr FunctionPow_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionPow_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionPow_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionRadian_createRef")]
  public static extern IntPtr FunctionRadian_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionRadian_execute")]
  public static extern IntPtr FunctionRadian_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionRadian_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionRadian_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionRange_createRef")]
  public static extern IntPtr FunctionRange_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionRange_execute")]
  public static extern IntPtr FunctionRange_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionRange_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionRange_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionRx_createRef")]
  public static extern IntPtr FunctionRx_createRef();

  /// <summary>
  /// Rx, Ry and Rz also take four handles in execute, unlike the CreateR…Matrix functions, which
  /// take three.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionRx_execute")]
  public static extern IntPtr FunctionRx_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionRx_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionRx_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionRy_createRef")]
  public static extern IntPtr FunctionRy_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionRy_execute")]
  public static extern IntPtr FunctionRy_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionRy_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionRy_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionRz_createRef")]
  public static extern IntPtr FunctionRz_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionRz_execute")]
  public static extern IntPtr FunctionRz_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionRz_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionRz_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Sasa and the similarly named entries follow the standard three-handle shape. Each has its own
  /// createRef, execute and upcast entry points, and they must not be mixed between types.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSasa_createRef")]
  public static extern IntPtr FunctionSasa_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSasa_execute")]
  public static extern IntPtr FunctionSasa_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSasa_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionSasa_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSasasa_createRef")]
  public static extern IntPtr FunctionSasasa_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSasasa_execute")]
  public static extern IntPtr FunctionSasasa_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSasasa_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionSasasa_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSasass_createRef")]
  public static extern IntPtr FunctionSasass_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSasass_execute")]
  public static extern IntPtr FunctionSasass_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSasass_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionSasass_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSass_createRef")]
  public static extern IntPtr FunctionSass_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSass_execute")]
  public static extern IntPtr FunctionSass_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSass_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionSass_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSasssa1_createRef")]
  public static extern IntPtr FunctionSasssa1_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSasssa1_execute")]
  public static extern IntPtr FunctionSasssa1_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSasssa1_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionSasssa1_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSasssa2_createRef")]
  public static extern IntPtr FunctionSasssa2_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSasssa2_execute")]
  public static extern IntPtr FunctionSasssa2_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSasssa2_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionSasssa2_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// FunctionSetMatrix uses the same three-handle execute as the matrix constructors above.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSetMatrix_createRef")]
  public static extern IntPtr FunctionSetMatrix_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSetMatrix_execute")]
  public static extern IntPtr FunctionSetMatrix_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSetMatrix_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionSetMatrix_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSin_createRef")]
  public static extern IntPtr FunctionSin_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSin_execute")]
  public static extern IntPtr FunctionSin_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSin_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionSin_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSinh_createRef")]
  public static extern IntPtr FunctionSinh_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSinh_execute")]
  public static extern IntPtr FunctionSinh_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSinh_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionSinh_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSqrt_createRef")]
  public static extern IntPtr FunctionSqrt_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSqrt_execute")]
  public static extern IntPtr FunctionSqrt_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSqrt_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionSqrt_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSssa_createRef")]
  public static extern IntPtr FunctionSssa_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSssa_execute")]
  public static extern IntPtr FunctionSssa_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSssa_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionSssa_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Sx, Sy and Sz take four handles in execute, matching Rx, Ry and Rz rather than the
  /// CreateS…Matrix functions.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSx_createRef")]
  public static extern IntPtr FunctionSx_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSx_execute")]
  public static extern IntPtr FunctionSx_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSx_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionSx_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSy_createRef")]
  public static extern IntPtr FunctionSy_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSy_execute")]
  public static extern IntPtr FunctionSy_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSy_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionSy_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSz_createRef")]
  public static extern IntPtr FunctionSz_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSz_execute")]
  public static extern IntPtr FunctionSz_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionSz_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionSz_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionTan_createRef")]
  public static extern IntPtr FunctionTan_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionTan_execute")]
  public static extern IntPtr FunctionTan_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionTan_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionTan_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionTanh_createRef")]
  public static extern IntPtr FunctionTanh_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionTanh_execute")]
  public static extern IntPtr FunctionTanh_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionTanh_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionTanh_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Tx and Ty also take four handles in execute; the FunctionTy entries below close the Function
  /// group.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionTx_createRef")]
  public static extern IntPtr FunctionTx_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionTx_execute")]
  public static extern IntPtr FunctionTx_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionTx_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionTx_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionTy_createRef")]
  public static extern IntPtr FunctionTy_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionTy_execute")]
  public static extern IntPtr FunctionTy_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_FunctionTy_SWIGSmartPtrUpcast")]
  public static extern IntPtr FunctionTy_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// The two overloads differ only by the trailing bool, which appears in __SWIG_0 and is absent in
  /// __SWIG_1. By default a bool is marshaled as a 4-byte Win32 BOOL, with nonzero read back as
  /// true. The int result is returned unchanged for the caller to interpret.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_IKinematicsSolver_getBackwardKinematics__SWIG_0")]
  public static extern int IKinematicsSolver_getBackwardKinematics__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, bool jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_IKinematicsSolver_getBackwardKinematics__SWIG_1")]
  public static extern int IKinematicsSolver_getBackwardKinematics__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Forward kinematics has the same pair of shapes as the backward entry points: three handles
  /// plus an optional trailing bool, with an int result.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_IKinematicsSolver_getForwardKinematics__SWIG_0")]
  public static extern int IKinematicsSolver_getForwardKinematics__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, bool jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_IKinematicsSolver_getForwardKinematics__SWIG_1")]
  public static extern int IKinematicsSolver_getForwardKinematics__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Takes and returns plain doubles through the modifier's handle; no new native object is made,
  /// so nothing has to be wrapped or deleted afterwards.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_IParameterModifier_getModifiedValue")]
  public static extern double IParameterModifier_getModifiedValue(HandleRef jarg1, double jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_IParameterModifier_getOriginalValue")]
  public static extern double IParameterModifier_getOriginalValue(HandleRef jarg1, double jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Joint_SWIGSmartPtrUpcast")]
  public static extern IntPtr Joint_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Takes four handles and one int, with the int in the second position. Since the handles all
  /// share the type HandleRef, passing them in the wrong order still compiles.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_LbrKinematicsSolver_createRef")]
  public static extern IntPtr LbrKinematicsSolver_createRef(HandleRef jarg1, int jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);

  /// <summary>
  /// LbrKinematicsSolver has its own backward and forward entry points with the same shapes as
  /// IKinematicsSolver's, so either set can be called with matching arguments.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_LbrKinematicsSolver_getBackwardKinematics__SWIG_0")]
  public static extern int LbrKinematicsSolver_getBackwardKinematics__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, bool jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_LbrKinematicsSolver_getBackwardKinematics__SWIG_1")]
  public static extern int LbrKinematicsSolver_getBackwardKinematics__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_LbrKinematicsSolver_getForwardKinematics__SWIG_0")]
  public static extern int LbrKinematicsSolver_getForwardKinematics__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, bool jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_LbrKinematicsSolver_getForwardKinematics__SWIG_1")]
  public static extern int LbrKinematicsSolver_getForwardKinematics__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Returns the variant as a plain int; no enum type is declared for it in this class.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_LbrKinematicsSolver_getVariant")]
  public static extern int LbrKinematicsSolver_getVariant(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_LbrKinematicsSolver_SWIGSmartPtrUpcast")]
  public static extern IntPtr LbrKinematicsSolver_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// Returns a bare pointer obtained from an existing handle. The result gets its own wrapper,
  /// independent of the handle it was read from.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_LbrTCPConfiguration_createCopy")]
  public static extern IntPtr LbrTCPConfiguration_createCopy(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_LbrTCPConfiguration_createRef__SWIG_0")]
  public static extern IntPtr LbrTCPConfiguration_createRef__SWIG_0();

  [DllImport("kkin", EntryPoint="CSharp_kkin_LbrTCPConfiguration_createRef__SWIG_1")]
  public static extern IntPtr LbrTCPConfiguration_createRef__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// The third overload adds a double and a uint. An int variable passed as the uint must be cast,
  /// and a negative value wraps; for example, -1 becomes 4294967295.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_LbrTCPConfiguration_createRef__SWIG_2")]
  public static extern IntPtr LbrTCPConfiguration_createRef__SWIG_2(HandleRef jarg1, double jarg2, uint jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_LbrTCPConfiguration_getAlpha")]
  public static extern double LbrTCPConfiguration_getAlpha(HandleRef jarg1);

  /// <summary>
  /// The status comes back as an unsigned 32-bit value and is not converted to any enum here.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_LbrTCPConfiguration_getStatus")]
  public static extern uint LbrTCPConfiguration_getStatus(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_LbrTCPConfiguration_initRedundancyParameters")]
  public static extern void LbrTCPConfiguration_initRedundancyParameters(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_LbrTCPConfiguration_SWIGSmartPtrUpcast")]
  public static extern IntPtr LbrTCPConfiguration_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// LinearModifier offers separate factor-only, offset-only, identity and two-double constructors.
  /// Because both doubles of createRef share a type, swapping the arguments still compiles but
  /// builds a different modifier.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_LinearModifier_createFactorRef")]
  public static extern IntPtr LinearModifier_createFactorRef(double jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_LinearModifier_createIdentityRef")]
  public static extern IntPtr LinearModifier_createIdentityRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_LinearModifier_createOffsetRef")]
  public static extern IntPtr LinearModifier_createOffsetRef(double jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_LinearModifier_createRef")]
  public static extern IntPtr LinearModifier_createRef(double jarg1, double jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_LinearModifier_getFactor")]
  public static extern double LinearModifier_getFactor(HandleRef jarg1);

  /// <summary>
  /// getModifiedValue and getOriginalValue each take one double and return one double through the
  /// modifier handle. They are declared separately from the IParameterModifier entry points with
  /// the same names.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_LinearModifier_getModifiedValue")]
  public static extern double LinearModifier_getModifiedValue(HandleRef jarg1, double jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_LinearModifier_getOffset")]
  public static extern double LinearModifier_getOffset(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_LinearModifier_getOriginalValue")]
  public static extern double LinearModifier_getOriginalValue(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Takes only the handle and no value, so any change it makes depends on native state alone.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_LinearModifier_setIsIdentity")]
  public static extern void LinearModifier_setIsIdentity(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_LinearModifier_SWIGSmartPtrUpcast")]
  public static extern IntPtr LinearModifier_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// The string argument is marshaled as a null-terminated ANSI C string by default. A null C#
  /// string is passed as a null pointer. The four overloads differ in how many handles follow the
  /// string: two, three, one and two.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Mechanism_createRef__SWIG_0")]
  public static extern IntPtr Mechanism_createRef__SWIG_0(string jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Mechanism_createRef__SWIG_1")]
  public static extern IntPtr Mechanism_createRef__SWIG_1(string jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Mechanism_createRef__SWIG_2")]
  public static extern IntPtr Mechanism_createRef__SWIG_2(string jarg1, HandleRef jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Mechanism_createRef__SWIG_3")]
  public static extern IntPtr Mechanism_createRef__SWIG_3(string jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Returns the ID as a bare IntPtr rather than a string, so the caller wraps it as a native
  /// object instead of receiving text.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Mechanism_getID")]
  public static extern IntPtr Mechanism_getID(HandleRef jarg1);

  /// <summary>
  /// Takes the gravity vector as a handle; the vector's managed wrapper stays reachable only for
  /// the duration of this call.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Mechanism_setGravityVector")]
  public static extern void Mechanism_setGravityVector(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Mechanism_SWIGSmartPtrUpcast")]
  public static extern IntPtr Mechanism_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// The member function object's execute takes four handles and the member getter's takes three,
  /// so the two are not interchangeable.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_MemberFunctionCallbackObject_execute")]
  public static extern IntPtr MemberFunctionCallbackObject_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_MemberGetterCallbackObject_execute")]
  public static extern IntPtr MemberGetterCallbackObject_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// new_ entry points return a bare pointer to a newly made object, like createRef does. Many
  /// types have both kinds of entry point, and the shown signatures are the same for each pair.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionACos")]
  public static extern IntPtr new_FunctionACos();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionASin")]
  public static extern IntPtr new_FunctionASin();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionATan")]
  public static extern IntPtr new_FunctionATan();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionATan2")]
  public static extern IntPtr new_FunctionATan2();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionCos")]
  public static extern IntPtr new_FunctionCos();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionCosh")]
  public static extern IntPtr new_FunctionCosh();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionCreateIdentityMatrix")]
  public static extern IntPtr new_FunctionCreateIdentityMatrix();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionCreatePosMatrix")]
  public static extern IntPtr new_FunctionCreatePosMatrix();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionCreateRxMatrix")]
  public static extern IntPtr new_FunctionCreateRxMatrix();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionCreateRyMatrix")]
  public static extern IntPtr new_FunctionCreateRyMatrix();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionCreateRzMatrix")]
  public static extern IntPtr new_FunctionCreateRzMatrix();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionCreateSxMatrix")]
  public static extern IntPtr new_FunctionCreateSxMatrix();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionCreateSyMatrix")]
  public static extern IntPtr new_FunctionCreateSyMatrix();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionCreateSzMatrix")]
  public static extern IntPtr new_FunctionCreateSzMatrix();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionCreateTxMatrix")]
  public static extern IntPtr new_FunctionCreateTxMatrix();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionCreateTyMatrix")]
  public static extern IntPtr new_FunctionCreateTyMatrix();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionCreateTzMatrix")]
  public static extern IntPtr new_FunctionCreateTzMatrix();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionCreateVector")]
  public static extern IntPtr new_FunctionCreateVector();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionDegree")]
  public static extern IntPtr new_FunctionDegree();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionExp")]
  public static extern IntPtr new_FunctionExp();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionInRange")]
  public static extern IntPtr new_FunctionInRange();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionLength")]
  public static extern IntPtr new_FunctionLength();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionLog")]
  public static extern IntPtr new_FunctionLog();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionLog10")]
  public static extern IntPtr new_FunctionLog10();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionMax")]
  public static extern IntPtr new_FunctionMax();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionMin")]
  public static extern IntPtr new_FunctionMin();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionMod")]
  public static extern IntPtr new_FunctionMod();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionPow")]
  public static extern IntPtr new_FunctionPow();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionRadian")]
  public static extern IntPtr new_FunctionRadian();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionRange")]
  public static extern IntPtr new_FunctionRange();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionRx")]
  public static extern IntPtr new_FunctionRx();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionRy")]
  public static extern IntPtr new_FunctionRy();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionRz")]
  public static extern IntPtr new_FunctionRz();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionSasa")]
  public static extern IntPtr new_FunctionSasa();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionSasasa")]
  public static extern IntPtr new_FunctionSasasa();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionSasass")]
  public static extern IntPtr new_FunctionSasass();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionSass")]
  public static extern IntPtr new_FunctionSass();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionSasssa1")]
  public static extern IntPtr new_FunctionSasssa1();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionSasssa2")]
  public static extern IntPtr new_FunctionSasssa2();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionSetMatrix")]
  public static extern IntPtr new_FunctionSetMatrix();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionSin")]
  public static extern IntPtr new_FunctionSin();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionSinh")]
  public static extern IntPtr new_FunctionSinh();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionSqrt")]
  public static extern IntPtr new_FunctionSqrt();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionSssa")]
  public static extern IntPtr new_FunctionSssa();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionSx")]
  public static extern IntPtr new_FunctionSx();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionSy")]
  public static extern IntPtr new_FunctionSy();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionSz")]
  public static extern IntPtr new_FunctionSz();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionTan")]
  public static extern IntPtr new_FunctionTan();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionTanh")]
  public static extern IntPtr new_FunctionTanh();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionTx")]
  public static extern IntPtr new_FunctionTx();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_FunctionTy")]
  public static extern IntPtr new_FunctionTy();

  /// <summary>
  /// Same five parameters, in the same order, as LbrKinematicsSolver_createRef; the two differ only
  /// in entry point.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_new_LbrKinematicsSolver")]
  public static extern IntPtr new_LbrKinematicsSolver(HandleRef jarg1, int jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);

  /// <summary>
  /// The parameterless and one-handle forms of LbrTCPConfiguration use separate entry points with
  /// the suffixes __SWIG_0 and __SWIG_1.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_new_LbrTCPConfiguration__SWIG_0")]
  public static extern IntPtr new_LbrTCPConfiguration__SWIG_0();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_LbrTCPConfiguration__SWIG_1")]
  public static extern IntPtr new_LbrTCPConfiguration__SWIG_1(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_LinearModifier__SWIG_0")]
  public static extern IntPtr new_LinearModifier__SWIG_0();

  /// <summary>
  /// Same two-double shape as LinearModifier_createRef, with the same risk of swapped arguments
  /// compiling silently.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_new_LinearModifier__SWIG_1")]
  public static extern IntPtr new_LinearModifier__SWIG_1(double jarg1, double jarg2);

  /// <summary>
  /// The Operator types follow the same new_, createRef, execute and upcast pattern as the Function
  /// types.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_new_OperatorBitwiseNot")]
  public static extern IntPtr new_OperatorBitwiseNot();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_OperatorBitwiseOr")]
  public static extern IntPtr new_OperatorBitwiseOr();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_OperatorBitwiseXor")]
  public static extern IntPtr new_OperatorBitwiseXor();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_OperatorDivide")]
  public static extern IntPtr new_OperatorDivide();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_OperatorEqual")]
  public static extern IntPtr new_OperatorEqual();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_OperatorGreater")]
  public static extern IntPtr new_OperatorGreater();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_OperatorGreaterOrEqual")]
  public static extern IntPtr new_OperatorGreaterOrEqual();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_OperatorIffThenElse")]
  public static extern IntPtr new_OperatorIffThenElse();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_OperatorLess")]
  public static extern IntPtr new_OperatorLess();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_OperatorLessOrEqual")]
  public static extern IntPtr new_OperatorLessOrEqual();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_OperatorLogicalAnd")]
  public static extern IntPtr new_OperatorLogicalAnd();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_OperatorLogicalOr")]
  public static extern IntPtr new_OperatorLogicalOr();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_OperatorSubtractAssignment")]
  public static extern IntPtr new_OperatorSubtractAssignment();

  /// <summary>
  /// A Parser is constructed from one handle, and that handle is kept reachable only during this
  /// call.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_new_Parser")]
  public static extern IntPtr new_Parser(HandleRef jarg1);

  /// <summary>
  /// PhysicsScene has a parameterless form and a two-handle form, matching the two handles taken by
  /// PhysicsScene_createRef.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_new_PhysicsScene__SWIG_0")]
  public static extern IntPtr new_PhysicsScene__SWIG_0();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_PhysicsScene__SWIG_1")]
  public static extern IntPtr new_PhysicsScene__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_PhysicsSceneRefSerializer")]
  public static extern IntPtr new_PhysicsSceneRefSerializer();

  /// <summary>
  /// PrismaticJoint constructors take zero, three, four or five handles. The same
  /// three-to-five-handle shapes appear again in PrismaticJoint_createRef.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_new_PrismaticJoint__SWIG_0")]
  public static extern IntPtr new_PrismaticJoint__SWIG_0();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_PrismaticJoint__SWIG_1")]
  public static extern IntPtr new_PrismaticJoint__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_PrismaticJoint__SWIG_2")]
  public static extern IntPtr new_PrismaticJoint__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_PrismaticJoint__SWIG_3")]
  public static extern IntPtr new_PrismaticJoint__SWIG_3(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_PropertyLength")]
  public static extern IntPtr new_PropertyLength();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_PropertyW")]
  public static extern IntPtr new_PropertyW();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_PropertyX")]
  public static extern IntPtr new_PropertyX();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_PropertyY")]
  public static extern IntPtr new_PropertyY();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_PropertyZ")]
  public static extern IntPtr new_PropertyZ();

  /// <summary>
  /// Scope is constructed either empty or from one handle, as is Segment below; Segment also has a
  /// two-handle form.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_new_Scope__SWIG_0")]
  public static extern IntPtr new_Scope__SWIG_0();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_Scope__SWIG_1")]
  public static extern IntPtr new_Scope__SWIG_1(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_Segment__SWIG_0")]
  public static extern IntPtr new_Segment__SWIG_0();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_Segment__SWIG_1")]
  public static extern IntPtr new_Segment__SWIG_1(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_Segment__SWIG_2")]
  public static extern IntPtr new_Segment__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The three container constructors take nothing, a handle or an int. The int form passes its
  /// argument to native code unchanged, negative values included.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_new_SegmentRefVector__SWIG_0")]
  public static extern IntPtr new_SegmentRefVector__SWIG_0();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_SegmentRefVector__SWIG_1")]
  public static extern IntPtr new_SegmentRefVector__SWIG_1(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_SegmentRefVector__SWIG_2")]
  public static extern IntPtr new_SegmentRefVector__SWIG_2(int jarg1);

  /// <summary>
  /// TCPConfiguration has four constructor entry points. __SWIG_1 and __SWIG_3 both take a single
  /// HandleRef, so the wrapper must pick the entry point by name.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_new_TCPConfiguration__SWIG_0")]
  public static extern IntPtr new_TCPConfiguration__SWIG_0();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_TCPConfiguration__SWIG_1")]
  public static extern IntPtr new_TCPConfiguration__SWIG_1(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_TCPConfiguration__SWIG_2")]
  public static extern IntPtr new_TCPConfiguration__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_TCPConfiguration__SWIG_3")]
  public static extern IntPtr new_TCPConfiguration__SWIG_3(HandleRef jarg1);

  /// <summary>
  /// ValueFactory is constructed without arguments, although its from and vector entry points below
  /// take no factory handle.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_new_ValueFactory")]
  public static extern IntPtr new_ValueFactory();

  /// <summary>
  /// ValueRefVector has the same three constructor shapes as SegmentRefVector.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_new_ValueRefVector__SWIG_0")]
  public static extern IntPtr new_ValueRefVector__SWIG_0();

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_ValueRefVector__SWIG_1")]
  public static extern IntPtr new_ValueRefVector__SWIG_1(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_new_ValueRefVector__SWIG_2")]
  public static extern IntPtr new_ValueRefVector__SWIG_2(int jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorBitwiseNot_createRef")]
  public static extern IntPtr OperatorBitwiseNot_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorBitwiseNot_execute")]
  public static extern IntPtr OperatorBitwiseNot_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorBitwiseNot_SWIGSmartPtrUpcast")]
  public static extern IntPtr OperatorBitwiseNot_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorBitwiseOr_createRef")]
  public static extern IntPtr OperatorBitwiseOr_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorBitwiseOr_execute")]
  public static extern IntPtr OperatorBitwiseOr_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorBitwiseOr_SWIGSmartPtrUpcast")]
  public static extern IntPtr OperatorBitwiseOr_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorBitwiseXor_createRef")]
  public static extern IntPtr OperatorBitwiseXor_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorBitwiseXor_execute")]
  public static extern IntPtr OperatorBitwiseXor_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorBitwiseXor_SWIGSmartPtrUpcast")]
  public static extern IntPtr OperatorBitwiseXor_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// The operator callback object's execute takes three handles, the same shape as the built-in
  /// operators' execute entry points.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorCallbackObject_execute")]
  public static extern IntPtr OperatorCallbackObject_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorDivide_createRef")]
  public static extern IntPtr OperatorDivide_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorDivide_execute")]
  public static extern IntPtr OperatorDivide_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorDivide_SWIGSmartPtrUpcast")]
  public static extern IntPtr OperatorDivide_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorEqual_createRef")]
  public static extern IntPtr OperatorEqual_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorEqual_execute")]
  public static extern IntPtr OperatorEqual_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorEqual_SWIGSmartPtrUpcast")]
  public static extern IntPtr OperatorEqual_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorGreater_createRef")]
  public static extern IntPtr OperatorGreater_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorGreater_execute")]
  public static extern IntPtr OperatorGreater_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorGreater_SWIGSmartPtrUpcast")]
  public static extern IntPtr OperatorGreater_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorGreaterOrEqual_createRef")]
  public static extern IntPtr OperatorGreaterOrEqual_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorGreaterOrEqual_execute")]
  public static extern IntPtr OperatorGreaterOrEqual_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorGreaterOrEqual_SWIGSmartPtrUpcast")]
  public static extern IntPtr OperatorGreaterOrEqual_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// OperatorIffThenElse also takes three handles in execute, the same count as the two-operand
  /// operators.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorIffThenElse_createRef")]
  public static extern IntPtr OperatorIffThenElse_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorIffThenElse_execute")]
  public static extern IntPtr OperatorIffThenElse_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorIffThenElse_SWIGSmartPtrUpcast")]
  public static extern IntPtr OperatorIffThenElse_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorLess_createRef")]
  public static extern IntPtr OperatorLess_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorLess_execute")]
  public static extern IntPtr OperatorLess_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorLess_SWIGSmartPtrUpcast")]
  public static extern IntPtr OperatorLess_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorLessOrEqual_createRef")]
  public static extern IntPtr OperatorLessOrEqual_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorLessOrEqual_execute")]
  public static extern IntPtr OperatorLessOrEqual_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorLessOrEqual_SWIGSmartPtrUpcast")]
  public static extern IntPtr OperatorLessOrEqual_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorLogicalAnd_createRef")]
  public static extern IntPtr OperatorLogicalAnd_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorLogicalAnd_execute")]
  public static extern IntPtr OperatorLogicalAnd_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorLogicalAnd_SWIGSmartPtrUpcast")]
  public static extern IntPtr OperatorLogicalAnd_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorLogicalOr_createRef")]
  public static extern IntPtr OperatorLogicalOr_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorLogicalOr_execute")]
  public static extern IntPtr OperatorLogicalOr_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorLogicalOr_SWIGSmartPtrUpcast")]
  public static extern IntPtr OperatorLogicalOr_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorSubtractAssignment_createRef")]
  public static extern IntPtr OperatorSubtractAssignment_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorSubtractAssignment_execute")]
  public static extern IntPtr OperatorSubtractAssignment_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_OperatorSubtractAssignment_SWIGSmartPtrUpcast")]
  public static extern IntPtr OperatorSubtractAssignment_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// The expression text is marshaled as a null-terminated ANSI C string, so characters missing
  /// from the current code page may be altered. A parse error is reported through the exception
  /// callbacks and not through the returned pointer, so the pending exception should be retrieved
  /// before the result is wrapped.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Parser_parse")]
  public static extern IntPtr Parser_parse(HandleRef jarg1, string jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PhysicsScene_createRef")]
  public static extern IntPtr PhysicsScene_createRef(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// getKinematicsStructures and getRoot return bare pointers read from the scene; each result gets
  /// its own wrapper, separate from the scene's.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_PhysicsScene_getKinematicsStructures")]
  public static extern IntPtr PhysicsScene_getKinematicsStructures(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PhysicsScene_getRoot")]
  public static extern IntPtr PhysicsScene_getRoot(HandleRef jarg1);

  /// <summary>
  /// Takes the factor as a plain double and returns nothing. The result can only be observed
  /// through later calls on the same scene.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_PhysicsScene_scale")]
  public static extern void PhysicsScene_scale(HandleRef jarg1, double jarg2);

  /// <summary>
  /// The three deserialize entry points each take a file path as a marshaled string and return a
  /// bare scene pointer. File errors arrive through the exception callbacks, for example as an
  /// IOException, rather than through the return value.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_PhysicsSceneRefSerializer_deserializeFromBinFile")]
  public static extern IntPtr PhysicsSceneRefSerializer_deserializeFromBinFile(string jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PhysicsSceneRefSerializer_deserializeFromTextFile")]
  public static extern IntPtr PhysicsSceneRefSerializer_deserializeFromTextFile(string jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PhysicsSceneRefSerializer_deserializeFromXmlFile")]
  public static extern IntPtr PhysicsSceneRefSerializer_deserializeFromXmlFile(string jarg1);

  /// <summary>
  /// The serialize entry points take the scene handle first and the path second, the reverse of
  /// nothing else in this class but distinct from the path-only deserialize entries.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_PhysicsSceneRefSerializer_serializeToBinFile")]
  public static extern void PhysicsSceneRefSerializer_serializeToBinFile(HandleRef jarg1, string jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PhysicsSceneRefSerializer_serializeToTextFile")]
  public static extern void PhysicsSceneRefSerializer_serializeToTextFile(HandleRef jarg1, string jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PhysicsSceneRefSerializer_serializeToXmlFile")]
  public static extern void PhysicsSceneRefSerializer_serializeToXmlFile(HandleRef jarg1, string jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PrismaticJoint_createRef__SWIG_0")]
  public static extern IntPtr PrismaticJoint_createRef__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PrismaticJoint_createRef__SWIG_1")]
  public static extern IntPtr PrismaticJoint_createRef__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PrismaticJoint_createRef__SWIG_2")]
  public static extern IntPtr PrismaticJoint_createRef__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);

  /// <summary>
  /// Takes a handle and returns a bare pointer for the caller to wrap. It is declared only for
  /// PrismaticJoint here.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_PrismaticJoint_dynamicCast")]
  public static extern IntPtr PrismaticJoint_dynamicCast(HandleRef jarg1);

  /// <summary>
  /// Takes a joint handle, a double and a second handle, and returns a new bare pointer. Both
  /// handles stay reachable for the duration of the call.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_PrismaticJoint_renderAsGeometricNode")]
  public static extern IntPtr PrismaticJoint_renderAsGeometricNode(HandleRef jarg1, double jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PrismaticJoint_scale")]
  public static extern void PrismaticJoint_scale(HandleRef jarg1, double jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PrismaticJoint_SWIGSmartPtrUpcast")]
  public static extern IntPtr PrismaticJoint_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PropertyLength_createRef")]
  public static extern IntPtr PropertyLength_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_PropertyLength_execute")]
  public static extern IntPtr PropertyLength_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PropertyLength_SWIGSmartPtrUpcast")]
  public static extern IntPtr PropertyLength_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PropertyW_createRef")]
  public static extern IntPtr PropertyW_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_PropertyW_execute")]
  public static extern IntPtr PropertyW_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PropertyW_SWIGSmartPtrUpcast")]
  public static extern IntPtr PropertyW_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PropertyX_createRef")]
  public static extern IntPtr PropertyX_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_PropertyX_execute")]
  public static extern IntPtr PropertyX_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PropertyX_SWIGSmartPtrUpcast")]
  public static extern IntPtr PropertyX_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PropertyY_createRef")]
  public static extern IntPtr PropertyY_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_PropertyY_execute")]
  public static extern IntPtr PropertyY_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PropertyY_SWIGSmartPtrUpcast")]
  public static extern IntPtr PropertyY_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PropertyZ_createRef")]
  public static extern IntPtr PropertyZ_createRef();

  [DllImport("kkin", EntryPoint="CSharp_kkin_PropertyZ_execute")]
  public static extern IntPtr PropertyZ_execute(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_PropertyZ_SWIGSmartPtrUpcast")]
  public static extern IntPtr PropertyZ_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Scope_createRef")]
  public static extern IntPtr Scope_createRef(HandleRef jarg1);

  /// <summary>
  /// __SWIG_0 takes two strings before the handle, and __SWIG_1 takes one. Two string arguments in
  /// swapped order compile without error, so argument order has to be checked by hand.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Scope_defineVariable__SWIG_0")]
  public static extern void Scope_defineVariable__SWIG_0(HandleRef jarg1, string jarg2, string jarg3, HandleRef jarg4);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Scope_defineVariable__SWIG_1")]
  public static extern void Scope_defineVariable__SWIG_1(HandleRef jarg1, string jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Scope_getFunction")]
  public static extern IntPtr Scope_getFunction(HandleRef jarg1, string jarg2);

  /// <summary>
  /// getMemberFunction and getMemberGetter take an int before the name string. Both return bare
  /// pointers to the callback object types whose execute entry points are declared above.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Scope_getMemberFunction")]
  public static extern IntPtr Scope_getMemberFunction(HandleRef jarg1, int jarg2, string jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Scope_getMemberGetter")]
  public static extern IntPtr Scope_getMemberGetter(HandleRef jarg1, int jarg2, string jarg3);

  /// <summary>
  /// Looks up by name string and returns a bare pointer; a null C# string goes to native code as a
  /// null pointer.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Scope_getVariable")]
  public static extern IntPtr Scope_getVariable(HandleRef jarg1, string jarg2);

  /// <summary>
  /// Segment_createRef has one-handle and two-handle forms, matching new_Segment's __SWIG_1 and
  /// __SWIG_2.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Segment_createRef__SWIG_0")]
  public static extern IntPtr Segment_createRef__SWIG_0(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Segment_createRef__SWIG_1")]
  public static extern IntPtr Segment_createRef__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The Segment getters each take only the segment handle and return a bare pointer that needs its
  /// own wrapper.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Segment_getBase")]
  public static extern IntPtr Segment_getBase(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Segment_getGeometricNodes")]
  public static extern IntPtr Segment_getGeometricNodes(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Segment_getInertia")]
  public static extern IntPtr Segment_getInertia(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Segment_getJoint")]
  public static extern IntPtr Segment_getJoint(HandleRef jarg1);

  /// <summary>
  /// SegmentRefVector exposes list-style operations by entry point. Index and count parameters are
  /// int, while size and capacity come back as uint. Converting between them needs explicit casts;
  /// for example, a size of 3u becomes int 3 for indices 0 to 2.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_Add")]
  public static extern void SegmentRefVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_AddRange")]
  public static extern void SegmentRefVector_AddRange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_capacity")]
  public static extern uint SegmentRefVector_capacity(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_Clear")]
  public static extern void SegmentRefVector_Clear(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_empty")]
  public static extern bool SegmentRefVector_empty(HandleRef jarg1);

  /// <summary>
  /// getitem and getitemcopy have the same signature and differ only in entry point, so the wrapper
  /// must choose the one whose result it intends to own.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_getitem")]
  public static extern IntPtr SegmentRefVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_getitemcopy")]
  public static extern IntPtr SegmentRefVector_getitemcopy(HandleRef jarg1, int jarg2);

  /// <summary>
  /// GetRange takes two ints of the same type, so swapping them compiles; the result is a new
  /// container pointer to wrap.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_GetRange")]
  public static extern IntPtr SegmentRefVector_GetRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_Insert")]
  public static extern void SegmentRefVector_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_InsertRange")]
  public static extern void SegmentRefVector_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_RemoveAt")]
  public static extern void SegmentRefVector_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_RemoveRange")]
  public static extern void SegmentRefVector_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// Repeat takes an element handle and an int and returns a new container pointer.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_Repeat")]
  public static extern IntPtr SegmentRefVector_Repeat(HandleRef jarg1, int jarg2);

  /// <summary>
  /// reserve takes a uint, so a negative int passed through a cast becomes a very large request;
  /// for example, -1 becomes 4294967295.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_reserve")]
  public static extern void SegmentRefVector_reserve(HandleRef jarg1, uint jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_Reverse__SWIG_0")]
  public static extern void SegmentRefVector_Reverse__SWIG_0(HandleRef jarg1);

  /// <summary>
  /// The second Reverse form takes two ints, like RemoveRange, and both have the same swap risk as
  /// GetRange.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_Reverse__SWIG_1")]
  public static extern void SegmentRefVector_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_setitem")]
  public static extern void SegmentRefVector_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_SetRange")]
  public static extern void SegmentRefVector_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// size returns uint, and empty returns bool marshaled as a 4-byte BOOL by default.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_SegmentRefVector_size")]
  public static extern uint SegmentRefVector_size(HandleRef jarg1);

  /// <summary>
  /// TCPConfiguration_createCopy returns a bare pointer, like LbrTCPConfiguration_createCopy, and
  /// the result needs its own wrapper.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_TCPConfiguration_createCopy")]
  public static extern IntPtr TCPConfiguration_createCopy(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_TCPConfiguration_createRef__SWIG_0")]
  public static extern IntPtr TCPConfiguration_createRef__SWIG_0();

  [DllImport("kkin", EntryPoint="CSharp_kkin_TCPConfiguration_createRef__SWIG_1")]
  public static extern IntPtr TCPConfiguration_createRef__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// The createRef forms take zero, one or two handles; the two-handle form has the same shape as
  /// new_TCPConfiguration__SWIG_2.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_TCPConfiguration_createRef__SWIG_2")]
  public static extern IntPtr TCPConfiguration_createRef__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The getters return bare pointers to redundancy parameters and the TCP frame; the matching
  /// setters take handles and return nothing.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_TCPConfiguration_getRedundancyParameters")]
  public static extern IntPtr TCPConfiguration_getRedundancyParameters(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_TCPConfiguration_getTcpFrame")]
  public static extern IntPtr TCPConfiguration_getTcpFrame(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_TCPConfiguration_setRedundancyParameters")]
  public static extern void TCPConfiguration_setRedundancyParameters(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_TCPConfiguration_setTcpFrame")]
  public static extern void TCPConfiguration_setTcpFrame(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Each bool result here is marshaled as a 4-byte Win32 BOOL by default, with any nonzero value
  /// read as true.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Value_boolValue")]
  public static extern bool Value_boolValue(HandleRef jarg1);

  /// <summary>
  /// getKind returns a plain int, which is exactly the parameter type of Value_mapValueKindToString
  /// below; the two are meant to be used as a pair.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Value_getKind")]
  public static extern int Value_getKind(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Value_intValue")]
  public static extern int Value_intValue(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Value_isBool")]
  public static extern bool Value_isBool(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Value_isInt")]
  public static extern bool Value_isInt(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Value_isMatrix")]
  public static extern bool Value_isMatrix(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Value_isNumber")]
  public static extern bool Value_isNumber(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Value_isString")]
  public static extern bool Value_isString(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Value_isVector")]
  public static extern bool Value_isVector(HandleRef jarg1);

  /// <summary>
  /// Returns a string. The marshaler converts the returned C string into a managed string when the
  /// call returns.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Value_mapValueKindToString")]
  public static extern string Value_mapValueKindToString(int jarg1);

  /// <summary>
  /// matrixValue and vectorValue return bare pointers, while numberValue, intValue and boolValue
  /// return plain values.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_Value_matrixValue")]
  public static extern IntPtr Value_matrixValue(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Value_numberValue")]
  public static extern double Value_numberValue(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Value_stringValue")]
  public static extern string Value_stringValue(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_Value_vectorValue")]
  public static extern IntPtr Value_vectorValue(HandleRef jarg1);

  /// <summary>
  /// Each scalar type has its own entry point, chosen by suffix rather than by overload resolution.
  /// Passing an int to the double entry point converts it implicitly; for example, 3 goes to native
  /// code as 3.0.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueFactory_from__SWIG_0")]
  public static extern IntPtr ValueFactory_from__SWIG_0(bool jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueFactory_from__SWIG_1")]
  public static extern IntPtr ValueFactory_from__SWIG_1(double jarg1);

  /// <summary>
  /// The string form marshals its argument as a C string, and a null C# string is passed as a null
  /// pointer.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueFactory_from__SWIG_2")]
  public static extern IntPtr ValueFactory_from__SWIG_2(string jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueFactory_from__SWIG_3")]
  public static extern IntPtr ValueFactory_from__SWIG_3(int jarg1);

  /// <summary>
  /// null_ takes no arguments and returns a bare pointer like the other factory entry points.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueFactory_null_")]
  public static extern IntPtr ValueFactory_null_();

  /// <summary>
  /// Builds a value from a container handle; the container's wrapper stays reachable only for the
  /// duration of this call.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueFactory_vector")]
  public static extern IntPtr ValueFactory_vector(HandleRef jarg1);

  /// <summary>
  /// ValueRefVector mirrors the SegmentRefVector entry points one for one, with the same int index
  /// and uint size types.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_Add")]
  public static extern void ValueRefVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_AddRange")]
  public static extern void ValueRefVector_AddRange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_capacity")]
  public static extern uint ValueRefVector_capacity(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_Clear")]
  public static extern void ValueRefVector_Clear(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_empty")]
  public static extern bool ValueRefVector_empty(HandleRef jarg1);

  /// <summary>
  /// As with SegmentRefVector, getitem and getitemcopy share one signature and are told apart only
  /// by entry point.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_getitem")]
  public static extern IntPtr ValueRefVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_getitemcopy")]
  public static extern IntPtr ValueRefVector_getitemcopy(HandleRef jarg1, int jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_GetRange")]
  public static extern IntPtr ValueRefVector_GetRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_Insert")]
  public static extern void ValueRefVector_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_InsertRange")]
  public static extern void ValueRefVector_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_RemoveAt")]
  public static extern void ValueRefVector_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_RemoveRange")]
  public static extern void ValueRefVector_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_Repeat")]
  public static extern IntPtr ValueRefVector_Repeat(HandleRef jarg1, int jarg2);

  /// <summary>
  /// reserve takes a uint here too, so a negative int cast to uint wraps to a large value.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_reserve")]
  public static extern void ValueRefVector_reserve(HandleRef jarg1, uint jarg2);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_Reverse__SWIG_0")]
  public static extern void ValueRefVector_Reverse__SWIG_0(HandleRef jarg1);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_Reverse__SWIG_1")]
  public static extern void ValueRefVector_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_setitem")]
  public static extern void ValueRefVector_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_SetRange")]
  public static extern void ValueRefVector_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Returns the element count as uint. An explicit cast is needed before it can be compared with
  /// or used as an int index.
  /// </summary>
  [DllImport("kkin", EntryPoint="CSharp_kkin_ValueRefVector_size")]
  public static extern uint ValueRefVector_size(HandleRef jarg1);
}

}
