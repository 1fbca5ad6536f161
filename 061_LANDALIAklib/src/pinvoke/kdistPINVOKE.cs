/*
 * Binds the managed side of kdist to its native library; each static extern forwards to one
 * exported symbol. During type initialization, two helper instances run static constructors that
 * register delegates for native error reports and string building. A failing native call then
 * stores a managed exception in the calling thread's SWIGPendingException slot, and the wrapper
 * must retrieve and throw it once the extern returns. Native objects go in as HandleRef and come
 * out as raw IntPtr. The upcast symbols convert pointers to their base type, and the delete_
 * symbols release objects.
 */
namespace LANDALIA.klib.kdist {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Entry points of the native kdist library. Native code reports C++ exceptions through the
/// registered callbacks; they are held as pending and rethrown by the wrapper after the call returns.
/// </summary>
internal partial class kdistPINVOKE {

  /// <summary>
  /// Turns native error reports into managed exceptions. Native code receives one function pointer
  /// per exception kind and calls it with a message, or with a message and a parameter name for
  /// argument errors. Each handler stores the resulting exception as pending for the current
  /// thread.
  /// </summary>
  protected class SWIGExceptionHelper {

    /// <summary>
    /// Shape of the message-only callbacks; the native text is marshalled into a managed string on
    /// each call.
    /// </summary>
    public delegate void ExceptionDelegate(string message);
    /// <summary>
    /// Shape of the argument-error callbacks, which also carry the name of the offending parameter.
    /// </summary>
    public delegate void ExceptionArgumentDelegate(string message, string paramName);

    /// <summary>
    /// Static fields keep these delegates alive for the life of the AppDomain. Native code holds
    /// only the raw function pointers handed over at registration, so if the delegates were
    /// collected, any later error report would call into released memory.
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
    /// The three argument delegates are registered through a different native function from the
    /// eleven message-only ones.
    /// </summary>
    static ExceptionArgumentDelegate argumentDelegate = SetPendingArgumentException;
    static ExceptionArgumentDelegate argumentNullDelegate = SetPendingArgumentNullException;
    static ExceptionArgumentDelegate argumentOutOfRangeDelegate = SetPendingArgumentOutOfRangeException;

    /// <summary>
    /// Parameters are matched by position, not by name, so the call in the static constructor must
    /// follow this order exactly. Swapping two would make native code raise the wrong managed
    /// exception type.
    /// </summary>
    [DllImport("kdist", EntryPoint="SWIGRegisterExceptionCallbacks_kdist")]
    public static extern void SWIGRegisterExceptionCallbacks_kdist(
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
    /// The C# method name and the exported symbol place the word Argument differently; only
    /// EntryPoint decides the binding.
    /// </summary>
    [DllImport("kdist", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_kdist")]
    public static extern void SWIGRegisterExceptionCallbacksArgument_kdist(
                                ExceptionArgumentDelegate argumentDelegate,
                                ExceptionArgumentDelegate argumentNullDelegate,
                                ExceptionArgumentDelegate argumentOutOfRangeDelegate);

    /// <summary>
    /// Every message-only handler takes two steps. First, Retrieve takes whatever is already
    /// pending on this thread, or null. Then Set stores the new exception with that one as its
    /// InnerException. Doing Retrieve first is what stops Set from throwing its FATAL error when
    /// native code reports twice before the wrapper checks. For example, a pending
    /// OverflowException followed by this call leaves one pending ApplicationException wrapping it,
    /// and the count stays at one.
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
    /// Uses the fully qualified System.IO.IOException because only the System namespace is
    /// imported.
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
    /// ArgumentException has a (message, paramName, innerException) constructor, so an earlier
    /// exception is kept as an object here.
    /// </summary>
    static void SetPendingArgumentException(string message, string paramName) {
      SWIGPendingException.Set(new ArgumentException(message, paramName, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// ArgumentNullException has no constructor that takes paramName, message and an inner
    /// exception together, so an earlier pending exception survives only as text appended to the
    /// message. With message "handle is null" and a pending exception saying "busy", the result
    /// reads "handle is null Inner Exception: busy", and InnerException stays null.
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
    /// null-argument handler.
    /// </summary>
    static void SetPendingArgumentOutOfRangeException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      SWIGPendingException.Set(new ArgumentOutOfRangeException(paramName, message));
    }

    /// <summary>
    /// Runs once, when the type initializes, and is the only place native error callbacks are
    /// installed. The message-only and argument callbacks are registered back to back, so both
    /// become available together.
    /// </summary>
    static SWIGExceptionHelper() {
      SWIGRegisterExceptionCallbacks_kdist(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate,
                                 invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate,
                                 outOfMemoryDelegate, overflowDelegate, systemDelegate);
      SWIGRegisterExceptionCallbacksArgument_kdist(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
    }
  }

  /// <summary>
  /// The field initializer creates an instance only to run SWIGExceptionHelper's static constructor
  /// during kdistPINVOKE's type initialization. The class is partial, so this single initialization
  /// serves every extern declared for kdistPINVOKE, including the TestPair ones.
  /// </summary>
  protected static SWIGExceptionHelper swigExceptionHelper = new SWIGExceptionHelper();

  /// <summary>
  /// One pending exception per thread; a second one set before the first is retrieved is a
  /// programming error in the wrapper.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// ThreadStatic gives each thread its own slot, so an exception reported during a native call
    /// is retrieved on the thread that made the call. The null initializer takes effect only on the
    /// first thread, which matches the default every other thread gets anyway.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException = null;
    /// <summary>
    /// Unlike the slot, this count is a single value shared by all threads. Set raises it and
    /// Retrieve lowers it, both under exceptionsLock, so it equals the number of threads that
    /// currently have an exception waiting.
    /// </summary>
    private static int numExceptionsPending = 0;
    private static readonly object exceptionsLock = new object();

    /// <summary>
    /// Checks the shared count first, so when no thread has anything pending, the thread-static
    /// slot is never read. A non-zero count alone is not enough, because it may belong to another
    /// thread, so this thread's slot must also be non-null.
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
    /// Enforces one pending exception per thread. An occupied slot means an earlier report was
    /// never retrieved and rethrown, so Set throws an ApplicationException instead of replacing it.
    /// That exception's message contains the old exception's ToString, its InnerException is the
    /// new one, and neither the slot nor the count changes.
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
    /// Takes this thread's exception, clears the slot and lowers the shared count. With nothing
    /// pending it returns null, which the handlers above pass straight through as an empty
    /// InnerException.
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
    /// Native code calls this when it needs a managed string. The parameter arrives already
    /// converted from native text by the marshaller, so CreateString only needs to return it.
    /// </summary>
    public delegate string SWIGStringDelegate(string message);
    /// <summary>
    /// Kept in a static field for the same reason as the exception delegates: native code holds
    /// only its function pointer.
    /// </summary>
    static SWIGStringDelegate stringDelegate = CreateString;

    [DllImport("kdist", EntryPoint="SWIGRegisterStringCallback_kdist")]
    public static extern void SWIGRegisterStringCallback_kdist(SWIGStringDelegate stringDelegate);

    static string CreateString(string cString) {
      return cString;
    }

    /// <summary>
    /// Registers the string callback once, during type initialization.
    /// </summary>
    static SWIGStringHelper() {
      SWIGRegisterStringCallback_kdist(stringDelegate);
    }
  }

  /// <summary>
  /// Like swigExceptionHelper, this field exists only to run the nested static constructor when
  /// kdistPINVOKE initializes.
  /// </summary>
  static protected SWIGStringHelper swigStringHelper = new SWIGStringHelper();

  /// <summary>
  /// In every instance entry point, jarg1 is the object the method runs on. HandleRef keeps its
  /// managed wrapper reachable until the native call returns, so a finalizer cannot release the
  /// object mid-call. A bool result without MarshalAs is read as a 4-byte BOOL.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_BaseCollisionChecker_determineCollisionState")]
  public static extern bool BaseCollisionChecker_determineCollisionState(HandleRef jarg1);

  /// <summary>
  /// The second handle is an argument to the query. The IntPtr result is a raw native pointer that
  /// the caller must wrap, and it carries no ownership information of its own.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_BaseCollisionChecker_getBroadPhaseCollisionStructure")]
  public static extern IntPtr BaseCollisionChecker_getBroadPhaseCollisionStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_BaseCollisionChecker_getNarrowPhaseCollisionStructure")]
  public static extern IntPtr BaseCollisionChecker_getNarrowPhaseCollisionStructure(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Returns the native result object as a raw pointer. A native error during the call is invisible
  /// here; the caller must collect it from SWIGPendingException.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_BaseCollisionChecker_getResult")]
  public static extern IntPtr BaseCollisionChecker_getResult(HandleRef jarg1);

  /// <summary>
  /// getTestPairSet and setTestPairSet exchange the set with the checker by handle. The set itself
  /// is read and filled through entry points such as TestPairSet_size and TestPairSet_Add.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_BaseCollisionChecker_getTestPairSet")]
  public static extern IntPtr BaseCollisionChecker_getTestPairSet(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_BaseCollisionChecker_setTestPairSet")]
  public static extern void BaseCollisionChecker_setTestPairSet(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The factory create calls take the factory as jarg1 and the source object as jarg2, and return
  /// the built structure as a raw pointer.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_BaseCollisionStructureFactory_create")]
  public static extern IntPtr BaseCollisionStructureFactory_create(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Returns a plain double with no reserved error value, so a failure shows up only in the
  /// pending-exception check after the call.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_BaseDistanceCalculator_calcDistance")]
  public static extern double BaseDistanceCalculator_calcDistance(HandleRef jarg1);

  /// <summary>
  /// This is a separate exported symbol from calcDistance; both take only the calculator handle and
  /// return a double.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_BaseDistanceCalculator_calcDistanceBetweenSafetyZones")]
  public static extern double BaseDistanceCalculator_calcDistanceBetweenSafetyZones(HandleRef jarg1);

  /// <summary>
  /// The upcast entry points take and return IntPtr instead of HandleRef, so nothing in the call
  /// keeps the source wrapper alive. The caller must keep it alive, for example with GC.KeepAlive,
  /// until the returned pointer has been wrapped.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_BaseDistanceCalculator_SWIGSmartPtrUpcast")]
  public static extern IntPtr BaseDistanceCalculator_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphere_createCopy")]
  public static extern IntPtr BoundingSphere_createCopy(HandleRef jarg1);

  /// <summary>
  /// The BoundingSphere_createRef overloads are distinct exported symbols: SWIG_0 takes nothing,
  /// and SWIG_1 takes two handles and a double. The suffix therefore fixes which native
  /// construction runs.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphere_createRef__SWIG_0")]
  public static extern IntPtr BoundingSphere_createRef__SWIG_0();

  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphere_createRef__SWIG_1")]
  public static extern IntPtr BoundingSphere_createRef__SWIG_1(HandleRef jarg1, HandleRef jarg2, double jarg3);

  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphere_getCenter")]
  public static extern IntPtr BoundingSphere_getCenter(HandleRef jarg1);

  /// <summary>
  /// The radius crosses as a double by value in both directions. The managed side does no range
  /// check, so a negative or NaN value reaches native code unchanged.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphere_getRadius")]
  public static extern double BoundingSphere_getRadius(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphere_getVisualRepresentation")]
  public static extern IntPtr BoundingSphere_getVisualRepresentation(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphere_setCenter")]
  public static extern void BoundingSphere_setCenter(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphere_setRadius")]
  public static extern void BoundingSphere_setRadius(HandleRef jarg1, double jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphere_SWIGSmartPtrUpcast")]
  public static extern IntPtr BoundingSphere_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// updateAbsValues returns nothing; its effect lives only in the native state of jarg1.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphere_updateAbsValues")]
  public static extern void BoundingSphere_updateAbsValues(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The two createProximityStructure overloads differ by an extra handle and a string. The string
  /// is passed as null-terminated ANSI text under DllImport's default CharSet.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphereFactoryMesh_createProximityStructure__SWIG_0")]
  public static extern IntPtr BoundingSphereFactoryMesh_createProximityStructure__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphereFactoryMesh_createProximityStructure__SWIG_1")]
  public static extern IntPtr BoundingSphereFactoryMesh_createProximityStructure__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, string jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphereFactoryMesh_createRef")]
  public static extern IntPtr BoundingSphereFactoryMesh_createRef();

  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphereFactoryMesh_SWIGSmartPtrUpcast")]
  public static extern IntPtr BoundingSphereFactoryMesh_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphereFactoryPointCloud_createProximityStructure__SWIG_0")]
  public static extern IntPtr BoundingSphereFactoryPointCloud_createProximityStructure__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphereFactoryPointCloud_createProximityStructure__SWIG_1")]
  public static extern IntPtr BoundingSphereFactoryPointCloud_createProximityStructure__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, string jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphereFactoryPointCloud_createRef")]
  public static extern IntPtr BoundingSphereFactoryPointCloud_createRef();

  [DllImport("kdist", EntryPoint="CSharp_kdist_BoundingSphereFactoryPointCloud_SWIGSmartPtrUpcast")]
  public static extern IntPtr BoundingSphereFactoryPointCloud_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// CollisionCondition has three createRef symbols taking zero, two or one double. The wrapper
  /// must call the one whose suffix matches the number of arguments it has.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionCondition_createRef__SWIG_0")]
  public static extern IntPtr CollisionCondition_createRef__SWIG_0();

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionCondition_createRef__SWIG_1")]
  public static extern IntPtr CollisionCondition_createRef__SWIG_1(double jarg1, double jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionCondition_createRef__SWIG_2")]
  public static extern IntPtr CollisionCondition_createRef__SWIG_2(double jarg1);

  /// <summary>
  /// The computation limit and the safety distance are read and written as doubles through separate
  /// getter and setter symbols; the values live only in the native object.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionCondition_getDistanceComputationLimit")]
  public static extern double CollisionCondition_getDistanceComputationLimit(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionCondition_getSafetyDistance")]
  public static extern double CollisionCondition_getSafetyDistance(HandleRef jarg1);

  /// <summary>
  /// Takes a distance by value and returns the native verdict as a 4-byte BOOL; the decision rule
  /// itself lives in native code.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionCondition_isCollision")]
  public static extern bool CollisionCondition_isCollision(HandleRef jarg1, double jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionCondition_setDistanceComputationLimit")]
  public static extern void CollisionCondition_setDistanceComputationLimit(HandleRef jarg1, double jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionCondition_setSafetyDistance")]
  public static extern void CollisionCondition_setSafetyDistance(HandleRef jarg1, double jarg2);

  /// <summary>
  /// The deserialize calls are static: they take only a file path and return a newly created native
  /// object as a raw pointer. Binary, text and XML formats each bind their own symbol, so the path
  /// must go to the call that matches the file's format.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionConditionRefSerializer_deserializeFromBinFile")]
  public static extern IntPtr CollisionConditionRefSerializer_deserializeFromBinFile(string jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionConditionRefSerializer_deserializeFromTextFile")]
  public static extern IntPtr CollisionConditionRefSerializer_deserializeFromTextFile(string jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionConditionRefSerializer_deserializeFromXmlFile")]
  public static extern IntPtr CollisionConditionRefSerializer_deserializeFromXmlFile(string jarg1);

  /// <summary>
  /// The serialize calls take the object handle and a path and return nothing. Any failure that
  /// native code reports arrives as a pending exception.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionConditionRefSerializer_serializeToBinFile")]
  public static extern void CollisionConditionRefSerializer_serializeToBinFile(HandleRef jarg1, string jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionConditionRefSerializer_serializeToTextFile")]
  public static extern void CollisionConditionRefSerializer_serializeToTextFile(HandleRef jarg1, string jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionConditionRefSerializer_serializeToXmlFile")]
  public static extern void CollisionConditionRefSerializer_serializeToXmlFile(HandleRef jarg1, string jarg2);

  /// <summary>
  /// CollisionDetectorBullet binds its own symbols for methods that BaseDistanceCalculator and
  /// BaseCollisionChecker also expose; each name is a separate native function.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionDetectorBullet_calcDistance")]
  public static extern double CollisionDetectorBullet_calcDistance(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionDetectorBullet_calcDistanceBetweenSafetyZones")]
  public static extern double CollisionDetectorBullet_calcDistanceBetweenSafetyZones(HandleRef jarg1);

  /// <summary>
  /// Takes two handles and returns a raw pointer, the same shape as new_CollisionDetectorBullet.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionDetectorBullet_createRef")]
  public static extern IntPtr CollisionDetectorBullet_createRef(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionDetectorBullet_determineCollisionState")]
  public static extern bool CollisionDetectorBullet_determineCollisionState(HandleRef jarg1);

  /// <summary>
  /// determineCollisionState returns one bool, whereas the ForAllTestPairs variant returns a
  /// pointer to a native collection that the caller must wrap.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionDetectorBullet_determineCollisionStateForAllTestPairs")]
  public static extern IntPtr CollisionDetectorBullet_determineCollisionStateForAllTestPairs(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionDetectorBullet_getBroadPhaseCollisionStructure")]
  public static extern IntPtr CollisionDetectorBullet_getBroadPhaseCollisionStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionDetectorBullet_getNarrowPhaseCollisionStructure")]
  public static extern IntPtr CollisionDetectorBullet_getNarrowPhaseCollisionStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionDetectorBullet_getTestPairSet")]
  public static extern IntPtr CollisionDetectorBullet_getTestPairSet(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionDetectorBullet_setTestPairSet")]
  public static extern void CollisionDetectorBullet_setTestPairSet(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionDetectorBullet_SWIGSmartPtrUpcast")]
  public static extern IntPtr CollisionDetectorBullet_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructure_createRef")]
  public static extern IntPtr CollisionStructure_createRef(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructure_getBroadPhaseCollisionStructure")]
  public static extern IntPtr CollisionStructure_getBroadPhaseCollisionStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructure_getCollisionObjects")]
  public static extern IntPtr CollisionStructure_getCollisionObjects(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructure_getNarrowPhaseCollisionStructure")]
  public static extern IntPtr CollisionStructure_getNarrowPhaseCollisionStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructure_hasCollisionObject")]
  public static extern bool CollisionStructure_hasCollisionObject(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructure_update")]
  public static extern void CollisionStructure_update(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureBullet_createRef")]
  public static extern IntPtr CollisionStructureBullet_createRef(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureBullet_getBroadPhaseCollisionStructure")]
  public static extern IntPtr CollisionStructureBullet_getBroadPhaseCollisionStructure(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The collision mask and group id come back as IntPtr, that is, as pointers to native values
  /// rather than plain integers, so they must be wrapped before they can be read.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureBullet_getCollisionMask")]
  public static extern IntPtr CollisionStructureBullet_getCollisionMask(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureBullet_getCollisionObjects")]
  public static extern IntPtr CollisionStructureBullet_getCollisionObjects(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureBullet_getGroupId")]
  public static extern IntPtr CollisionStructureBullet_getGroupId(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureBullet_getNarrowPhaseCollisionStructure")]
  public static extern IntPtr CollisionStructureBullet_getNarrowPhaseCollisionStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureBullet_hasCollisionObject")]
  public static extern bool CollisionStructureBullet_hasCollisionObject(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// setCollisionMask and setGroupId take the new value as a handle, matching the pointer-typed
  /// getters.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureBullet_setCollisionMask")]
  public static extern void CollisionStructureBullet_setCollisionMask(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureBullet_setGroupId")]
  public static extern void CollisionStructureBullet_setGroupId(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureBullet_update")]
  public static extern void CollisionStructureBullet_update(HandleRef jarg1);

  /// <summary>
  /// The Box, Mesh and Sphere factories each have create, createRef and upcast symbols with
  /// identical shapes; only the bound name differs.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureFactoryBox_create")]
  public static extern IntPtr CollisionStructureFactoryBox_create(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureFactoryBox_createRef")]
  public static extern IntPtr CollisionStructureFactoryBox_createRef();

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureFactoryBox_SWIGSmartPtrUpcast")]
  public static extern IntPtr CollisionStructureFactoryBox_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureFactoryMesh_create")]
  public static extern IntPtr CollisionStructureFactoryMesh_create(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureFactoryMesh_createRef")]
  public static extern IntPtr CollisionStructureFactoryMesh_createRef();

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureFactoryMesh_SWIGSmartPtrUpcast")]
  public static extern IntPtr CollisionStructureFactoryMesh_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureFactorySphere_create")]
  public static extern IntPtr CollisionStructureFactorySphere_create(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureFactorySphere_createRef")]
  public static extern IntPtr CollisionStructureFactorySphere_createRef();

  [DllImport("kdist", EntryPoint="CSharp_kdist_CollisionStructureFactorySphere_SWIGSmartPtrUpcast")]
  public static extern IntPtr CollisionStructureFactorySphere_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// The method is passed as a plain int with no range check on the managed side. The same int
  /// shape appears in new_CompareResults__SWIG_0.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_CompareResults_setMethod")]
  public static extern void CompareResults_setMethod(HandleRef jarg1, int jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexCollisionStructureFactory_create")]
  public static extern IntPtr ConvexCollisionStructureFactory_create(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexCollisionStructureFactory_createRef")]
  public static extern IntPtr ConvexCollisionStructureFactory_createRef();

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexCollisionStructureFactory_SWIGSmartPtrUpcast")]
  public static extern IntPtr ConvexCollisionStructureFactory_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexCollisionStructureFactoryBullet_create")]
  public static extern IntPtr ConvexCollisionStructureFactoryBullet_create(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexCollisionStructureFactoryBullet_createRef")]
  public static extern IntPtr ConvexCollisionStructureFactoryBullet_createRef();

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexCollisionStructureFactoryBullet_SWIGSmartPtrUpcast")]
  public static extern IntPtr ConvexCollisionStructureFactoryBullet_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// ConvexPolyhedron_createRef__SWIG_0 takes nothing, and SWIG_1 takes three handles, matching the
  /// two new_ConvexPolyhedron overloads.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexPolyhedron_createRef__SWIG_0")]
  public static extern IntPtr ConvexPolyhedron_createRef__SWIG_0();

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexPolyhedron_createRef__SWIG_1")]
  public static extern IntPtr ConvexPolyhedron_createRef__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexPolyhedron_getVisualRepresentation")]
  public static extern IntPtr ConvexPolyhedron_getVisualRepresentation(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexPolyhedron_SWIGSmartPtrUpcast")]
  public static extern IntPtr ConvexPolyhedron_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexPolyhedron_updateAbsValues")]
  public static extern void ConvexPolyhedron_updateAbsValues(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexPolyhedronFactory_createProximityStructure__SWIG_0")]
  public static extern IntPtr ConvexPolyhedronFactory_createProximityStructure__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexPolyhedronFactory_createProximityStructure__SWIG_1")]
  public static extern IntPtr ConvexPolyhedronFactory_createProximityStructure__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, string jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexPolyhedronFactory_createRef")]
  public static extern IntPtr ConvexPolyhedronFactory_createRef();

  /// <summary>
  /// addPsToFirstManager and addPsToSecondManager each pass one handle to one of the calculator's
  /// two managers. They return nothing, so the added structure is held only in native state.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexVsConvexDistCalculator_addPsToFirstManager")]
  public static extern void ConvexVsConvexDistCalculator_addPsToFirstManager(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexVsConvexDistCalculator_addPsToSecondManager")]
  public static extern void ConvexVsConvexDistCalculator_addPsToSecondManager(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// calculateDistance and checkCollision share a four-handle shape: the calculator plus three
  /// argument handles, returning a raw pointer to a native result.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexVsConvexDistCalculator_calculateDistance")]
  public static extern IntPtr ConvexVsConvexDistCalculator_calculateDistance(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexVsConvexDistCalculator_checkCollision")]
  public static extern IntPtr ConvexVsConvexDistCalculator_checkCollision(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// This cleanCreatedProximityStructures takes a second handle, unlike
  /// TwoPhaseDistanceCalculator's version, which takes only its own.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexVsConvexDistCalculator_cleanCreatedProximityStructures")]
  public static extern void ConvexVsConvexDistCalculator_cleanCreatedProximityStructures(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// SWIG_1 and SWIG_2 both take two handles, so their managed signatures cannot tell them apart;
  /// the calling wrapper decides which symbol to use.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexVsConvexDistCalculator_createRef__SWIG_0")]
  public static extern IntPtr ConvexVsConvexDistCalculator_createRef__SWIG_0();

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexVsConvexDistCalculator_createRef__SWIG_1")]
  public static extern IntPtr ConvexVsConvexDistCalculator_createRef__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexVsConvexDistCalculator_createRef__SWIG_2")]
  public static extern IntPtr ConvexVsConvexDistCalculator_createRef__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexVsConvexDistCalculator_getVisualRepresentation")]
  public static extern IntPtr ConvexVsConvexDistCalculator_getVisualRepresentation(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexVsConvexDistCalculator_SWIGSmartPtrUpcast")]
  public static extern IntPtr ConvexVsConvexDistCalculator_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ConvexVsConvexDistCalculator_updateProximityStructures")]
  public static extern void ConvexVsConvexDistCalculator_updateProximityStructures(HandleRef jarg1);

  /// <summary>
  /// Each delete_ entry point destroys the native object behind jarg1. It must run at most once per
  /// object, and the handle must not be passed to any other entry point afterwards. HandleRef only
  /// keeps the wrapper alive during the call; it does not block a second delete.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_BaseCollisionChecker")]
  public static extern void delete_BaseCollisionChecker(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_BaseCollisionStructureFactory")]
  public static extern void delete_BaseCollisionStructureFactory(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_BaseDistanceCalculator")]
  public static extern void delete_BaseDistanceCalculator(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_BoundingSphere")]
  public static extern void delete_BoundingSphere(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_BoundingSphereFactoryMesh")]
  public static extern void delete_BoundingSphereFactoryMesh(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_BoundingSphereFactoryPointCloud")]
  public static extern void delete_BoundingSphereFactoryPointCloud(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_Classcomp")]
  public static extern void delete_Classcomp(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_CollisionCondition")]
  public static extern void delete_CollisionCondition(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_CollisionConditionRefSerializer")]
  public static extern void delete_CollisionConditionRefSerializer(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_CollisionDetectorBullet")]
  public static extern void delete_CollisionDetectorBullet(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_CollisionStructure")]
  public static extern void delete_CollisionStructure(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_CollisionStructureBullet")]
  public static extern void delete_CollisionStructureBullet(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_CollisionStructureFactoryBox")]
  public static extern void delete_CollisionStructureFactoryBox(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_CollisionStructureFactoryMesh")]
  public static extern void delete_CollisionStructureFactoryMesh(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_CollisionStructureFactorySphere")]
  public static extern void delete_CollisionStructureFactorySphere(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_CompareResults")]
  public static extern void delete_CompareResults(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_ConvexCollisionStructureFactory")]
  public static extern void delete_ConvexCollisionStructureFactory(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_ConvexCollisionStructureFactoryBullet")]
  public static extern void delete_ConvexCollisionStructureFactoryBullet(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_ConvexPolyhedron")]
  public static extern void delete_ConvexPolyhedron(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_ConvexPolyhedronFactory")]
  public static extern void delete_ConvexPolyhedronFactory(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_ConvexVsConvexDistCalculator")]
  public static extern void delete_ConvexVsConvexDistCalculator(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_DistanceCalculatorFCL")]
  public static extern void delete_DistanceCalculatorFCL(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_GridFilter")]
  public static extern void delete_GridFilter(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_HybridCollisionDistanceCalculator")]
  public static extern void delete_HybridCollisionDistanceCalculator(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_IBoundingSphereFactory")]
  public static extern void delete_IBoundingSphereFactory(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_ICollisionStructureFactory")]
  public static extern void delete_ICollisionStructureFactory(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_ICollisionStructureFactoryBullet")]
  public static extern void delete_ICollisionStructureFactoryBullet(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_IIstFactory")]
  public static extern void delete_IIstFactory(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_InnerSphere")]
  public static extern void delete_InnerSphere(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_InnerSphereTree")]
  public static extern void delete_InnerSphereTree(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_IPairDistCalculator")]
  public static extern void delete_IPairDistCalculator(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_IProximityStructure")]
  public static extern void delete_IProximityStructure(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_IstFactoryMesh")]
  public static extern void delete_IstFactoryMesh(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_IstFactoryPointCloud")]
  public static extern void delete_IstFactoryPointCloud(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_IstNode")]
  public static extern void delete_IstNode(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_IstResult")]
  public static extern void delete_IstResult(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_IstVsIstDistCalculator")]
  public static extern void delete_IstVsIstDistCalculator(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_MeshCollisionStructureFactory")]
  public static extern void delete_MeshCollisionStructureFactory(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_MeshCollisionStructureFactoryBullet")]
  public static extern void delete_MeshCollisionStructureFactoryBullet(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_OctomapCollisionStructureFactory")]
  public static extern void delete_OctomapCollisionStructureFactory(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_orderIS")]
  public static extern void delete_orderIS(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_Point3Hash")]
  public static extern void delete_Point3Hash(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_PointCloudCollisionStructureFactoryBullet")]
  public static extern void delete_PointCloudCollisionStructureFactoryBullet(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_PrimitiveDistanceCalculator")]
  public static extern void delete_PrimitiveDistanceCalculator(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_PrimitiveResult")]
  public static extern void delete_PrimitiveResult(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_ProximityStructureManagerBoundingSphere")]
  public static extern void delete_ProximityStructureManagerBoundingSphere(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_ProximityStructureManagerConvexPolyhedron")]
  public static extern void delete_ProximityStructureManagerConvexPolyhedron(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_ProximityStructureManagerInnerSphereTree")]
  public static extern void delete_ProximityStructureManagerInnerSphereTree(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_Result")]
  public static extern void delete_Result(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_RitterAlgorithm")]
  public static extern void delete_RitterAlgorithm(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_SphereVsSphereDistCalculator")]
  public static extern void delete_SphereVsSphereDistCalculator(HandleRef jarg1);

  /// <summary>
  /// These release the containers whose size, getitem and Add symbols are declared under the
  /// TestPairRefVector and TestPairSet names.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_TestPairRefVector")]
  public static extern void delete_TestPairRefVector(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_TestPairSet")]
  public static extern void delete_TestPairSet(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_delete_TwoPhaseDistanceCalculator")]
  public static extern void delete_TwoPhaseDistanceCalculator(HandleRef jarg1);

  /// <summary>
  /// DistanceCalculatorFCL exposes the same set of calculator and checker symbols with the same
  /// shapes as CollisionDetectorBullet.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_DistanceCalculatorFCL_calcDistance")]
  public static extern double DistanceCalculatorFCL_calcDistance(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_DistanceCalculatorFCL_calcDistanceBetweenSafetyZones")]
  public static extern double DistanceCalculatorFCL_calcDistanceBetweenSafetyZones(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_DistanceCalculatorFCL_createRef")]
  public static extern IntPtr DistanceCalculatorFCL_createRef(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_DistanceCalculatorFCL_determineCollisionState")]
  public static extern bool DistanceCalculatorFCL_determineCollisionState(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_DistanceCalculatorFCL_determineCollisionStateForAllTestPairs")]
  public static extern IntPtr DistanceCalculatorFCL_determineCollisionStateForAllTestPairs(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_DistanceCalculatorFCL_getBroadPhaseCollisionStructure")]
  public static extern IntPtr DistanceCalculatorFCL_getBroadPhaseCollisionStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_DistanceCalculatorFCL_getNarrowPhaseCollisionStructure")]
  public static extern IntPtr DistanceCalculatorFCL_getNarrowPhaseCollisionStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_DistanceCalculatorFCL_getTestPairSet")]
  public static extern IntPtr DistanceCalculatorFCL_getTestPairSet(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_DistanceCalculatorFCL_setTestPairSet")]
  public static extern void DistanceCalculatorFCL_setTestPairSet(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_DistanceCalculatorFCL_SWIGSmartPtrUpcast")]
  public static extern IntPtr DistanceCalculatorFCL_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// addPoint comes in two shapes: three doubles, or one handle to a point object. isCellOccupied
  /// has the same two shapes.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_GridFilter_addPoint__SWIG_0")]
  public static extern void GridFilter_addPoint__SWIG_0(HandleRef jarg1, double jarg2, double jarg3, double jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_GridFilter_addPoint__SWIG_1")]
  public static extern void GridFilter_addPoint__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_GridFilter_clear")]
  public static extern void GridFilter_clear(HandleRef jarg1);

  /// <summary>
  /// createRef takes one double, the same shape as new_GridFilter.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_GridFilter_createRef")]
  public static extern IntPtr GridFilter_createRef(double jarg1);

  /// <summary>
  /// The cell count is a uint, so it is never negative. A value above int.MaxValue overflows if
  /// cast to int unchecked; 3000000000 becomes -1294967296.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_GridFilter_getNumCells")]
  public static extern uint GridFilter_getNumCells(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_GridFilter_isCellOccupied__SWIG_0")]
  public static extern bool GridFilter_isCellOccupied__SWIG_0(HandleRef jarg1, double jarg2, double jarg3, double jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_GridFilter_isCellOccupied__SWIG_1")]
  public static extern bool GridFilter_isCellOccupied__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// HybridCollisionDistanceCalculator repeats the same calculator and checker symbol set as the
  /// Bullet and FCL variants.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_HybridCollisionDistanceCalculator_calcDistance")]
  public static extern double HybridCollisionDistanceCalculator_calcDistance(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_HybridCollisionDistanceCalculator_calcDistanceBetweenSafetyZones")]
  public static extern double HybridCollisionDistanceCalculator_calcDistanceBetweenSafetyZones(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_HybridCollisionDistanceCalculator_createRef")]
  public static extern IntPtr HybridCollisionDistanceCalculator_createRef(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_HybridCollisionDistanceCalculator_determineCollisionState")]
  public static extern bool HybridCollisionDistanceCalculator_determineCollisionState(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_HybridCollisionDistanceCalculator_determineCollisionStateForAllTestPairs")]
  public static extern IntPtr HybridCollisionDistanceCalculator_determineCollisionStateForAllTestPairs(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_HybridCollisionDistanceCalculator_getBroadPhaseCollisionStructure")]
  public static extern IntPtr HybridCollisionDistanceCalculator_getBroadPhaseCollisionStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_HybridCollisionDistanceCalculator_getNarrowPhaseCollisionStructure")]
  public static extern IntPtr HybridCollisionDistanceCalculator_getNarrowPhaseCollisionStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_HybridCollisionDistanceCalculator_getTestPairSet")]
  public static extern IntPtr HybridCollisionDistanceCalculator_getTestPairSet(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_HybridCollisionDistanceCalculator_setTestPairSet")]
  public static extern void HybridCollisionDistanceCalculator_setTestPairSet(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_HybridCollisionDistanceCalculator_SWIGSmartPtrUpcast")]
  public static extern IntPtr HybridCollisionDistanceCalculator_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// The interface-level factories take the factory and a source handle and return a raw pointer,
  /// the same shape as their concrete counterparts.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_IBoundingSphereFactory_createProximityStructure")]
  public static extern IntPtr IBoundingSphereFactory_createProximityStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ICollisionStructureFactory_create")]
  public static extern IntPtr ICollisionStructureFactory_create(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ICollisionStructureFactoryBullet_create")]
  public static extern IntPtr ICollisionStructureFactoryBullet_create(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IIstFactory_createProximityStructure")]
  public static extern IntPtr IIstFactory_createProximityStructure(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Takes a uint and a double, the same types that getVoxelIndex and getDistance return below.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphere_createRef")]
  public static extern IntPtr InnerSphere_createRef(uint jarg1, double jarg2);

  /// <summary>
  /// getDistance and getNewestDistance are separate symbols, and only the newest value has a setter
  /// here.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphere_getDistance")]
  public static extern double InnerSphere_getDistance(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphere_getNewestDistance")]
  public static extern double InnerSphere_getNewestDistance(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphere_getVoxelIndex")]
  public static extern uint InnerSphere_getVoxelIndex(HandleRef jarg1);

  /// <summary>
  /// setUpdated takes a bool, passed as a 4-byte BOOL, whereas setRemove takes no value beyond the
  /// handle.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphere_isUpdated")]
  public static extern bool InnerSphere_isUpdated(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphere_setNewestDistance")]
  public static extern void InnerSphere_setNewestDistance(HandleRef jarg1, double jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphere_setRemove")]
  public static extern void InnerSphere_setRemove(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphere_setUpdated")]
  public static extern void InnerSphere_setUpdated(HandleRef jarg1, bool jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphere_toRemove")]
  public static extern bool InnerSphere_toRemove(HandleRef jarg1);

  /// <summary>
  /// addNode returns a uint, the same index type that getNodeAtIndex, getRootIndex and
  /// getMaxDepthFromNode use.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphereTree_addNode")]
  public static extern uint InnerSphereTree_addNode(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphereTree_createRef")]
  public static extern IntPtr InnerSphereTree_createRef(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphereTree_getAbsTransform")]
  public static extern IntPtr InnerSphereTree_getAbsTransform(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphereTree_getMaxDepthFromNode")]
  public static extern uint InnerSphereTree_getMaxDepthFromNode(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// The index is a uint, so a negative int cast to it wraps around: -1 arrives as 4294967295. The
  /// managed side leaves range checking to native code.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphereTree_getNodeAtIndex")]
  public static extern IntPtr InnerSphereTree_getNodeAtIndex(HandleRef jarg1, uint jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphereTree_getRootIndex")]
  public static extern uint InnerSphereTree_getRootIndex(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphereTree_getVisualRepresentation")]
  public static extern IntPtr InnerSphereTree_getVisualRepresentation(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphereTree_SWIGSmartPtrUpcast")]
  public static extern IntPtr InnerSphereTree_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_InnerSphereTree_updateAbsValues")]
  public static extern void InnerSphereTree_updateAbsValues(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The IPairDistCalculator entry points have the same shapes as the concrete pair calculators'
  /// symbols.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_IPairDistCalculator_addPsToFirstManager")]
  public static extern void IPairDistCalculator_addPsToFirstManager(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IPairDistCalculator_addPsToSecondManager")]
  public static extern void IPairDistCalculator_addPsToSecondManager(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IPairDistCalculator_calculateDistance")]
  public static extern IntPtr IPairDistCalculator_calculateDistance(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IPairDistCalculator_checkCollision")]
  public static extern IntPtr IPairDistCalculator_checkCollision(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IPairDistCalculator_cleanCreatedProximityStructures")]
  public static extern void IPairDistCalculator_cleanCreatedProximityStructures(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IPairDistCalculator_getVisualRepresentation")]
  public static extern IntPtr IPairDistCalculator_getVisualRepresentation(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IPairDistCalculator_updateProximityStructures")]
  public static extern void IPairDistCalculator_updateProximityStructures(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IProximityStructure_getVisualRepresentation")]
  public static extern IntPtr IProximityStructure_getVisualRepresentation(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IProximityStructure_updateAbsValues")]
  public static extern void IProximityStructure_updateAbsValues(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The buildHierarchyRecursively overloads drop trailing parameters: SWIG_0 passes a uint and a
  /// bool, SWIG_1 only the uint, and SWIG_2 neither. All three return a uint.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_IstFactoryMesh_buildHierarchyRecursively__SWIG_0")]
  public static extern uint IstFactoryMesh_buildHierarchyRecursively__SWIG_0(HandleRef jarg1, HandleRef jarg2, uint jarg3, bool jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstFactoryMesh_buildHierarchyRecursively__SWIG_1")]
  public static extern uint IstFactoryMesh_buildHierarchyRecursively__SWIG_1(HandleRef jarg1, HandleRef jarg2, uint jarg3);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstFactoryMesh_buildHierarchyRecursively__SWIG_2")]
  public static extern uint IstFactoryMesh_buildHierarchyRecursively__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstFactoryMesh_createProximityStructure__SWIG_0")]
  public static extern IntPtr IstFactoryMesh_createProximityStructure__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstFactoryMesh_createProximityStructure__SWIG_1")]
  public static extern IntPtr IstFactoryMesh_createProximityStructure__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// createRef takes three, two or one double, matching the three new_IstFactoryMesh overloads.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_IstFactoryMesh_createRef__SWIG_0")]
  public static extern IntPtr IstFactoryMesh_createRef__SWIG_0(double jarg1, double jarg2, double jarg3);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstFactoryMesh_createRef__SWIG_1")]
  public static extern IntPtr IstFactoryMesh_createRef__SWIG_1(double jarg1, double jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstFactoryMesh_createRef__SWIG_2")]
  public static extern IntPtr IstFactoryMesh_createRef__SWIG_2(double jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstFactoryMesh_SWIGSmartPtrUpcast")]
  public static extern IntPtr IstFactoryMesh_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstFactoryPointCloud_createProximityStructure__SWIG_0")]
  public static extern IntPtr IstFactoryPointCloud_createProximityStructure__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstFactoryPointCloud_createProximityStructure__SWIG_1")]
  public static extern IntPtr IstFactoryPointCloud_createProximityStructure__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// The point-cloud factory's createRef takes one double or none.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_IstFactoryPointCloud_createRef__SWIG_0")]
  public static extern IntPtr IstFactoryPointCloud_createRef__SWIG_0(double jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstFactoryPointCloud_createRef__SWIG_1")]
  public static extern IntPtr IstFactoryPointCloud_createRef__SWIG_1();

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstFactoryPointCloud_SWIGSmartPtrUpcast")]
  public static extern IntPtr IstFactoryPointCloud_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// addChild takes a uint index rather than a handle to the child node.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_IstNode_addChild")]
  public static extern void IstNode_addChild(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// IstNode_createRef takes a handle and, in SWIG_0, an additional uint.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_IstNode_createRef__SWIG_0")]
  public static extern IntPtr IstNode_createRef__SWIG_0(HandleRef jarg1, uint jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstNode_createRef__SWIG_1")]
  public static extern IntPtr IstNode_createRef__SWIG_1(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstNode_getCenter")]
  public static extern IntPtr IstNode_getCenter(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstNode_getChildIndex")]
  public static extern uint IstNode_getChildIndex(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// getChildrenIndices returns a pointer to a native collection, whereas getChildIndex reads one
  /// entry by position and getNumChildren gives the count.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_IstNode_getChildrenIndices")]
  public static extern IntPtr IstNode_getChildrenIndices(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstNode_getNumChildren")]
  public static extern uint IstNode_getNumChildren(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstNode_getRadius")]
  public static extern double IstNode_getRadius(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstNode_getSphere")]
  public static extern IntPtr IstNode_getSphere(HandleRef jarg1);

  /// <summary>
  /// IstResult exposes its fields through paired _get and _set symbols; each one reads or writes a
  /// single native field with no check on the managed side.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_IstResult_distance_get")]
  public static extern double IstResult_distance_get(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstResult_distance_set")]
  public static extern void IstResult_distance_set(HandleRef jarg1, double jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstResult_firstIndex_get")]
  public static extern uint IstResult_firstIndex_get(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstResult_firstIndex_set")]
  public static extern void IstResult_firstIndex_set(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// lowestLevel crosses as a 4-byte BOOL in both directions.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_IstResult_lowestLevel_get")]
  public static extern bool IstResult_lowestLevel_get(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstResult_lowestLevel_set")]
  public static extern void IstResult_lowestLevel_set(HandleRef jarg1, bool jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstResult_secondIndex_get")]
  public static extern uint IstResult_secondIndex_get(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstResult_secondIndex_set")]
  public static extern void IstResult_secondIndex_set(HandleRef jarg1, uint jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstVsIstDistCalculator_addPsToFirstManager")]
  public static extern void IstVsIstDistCalculator_addPsToFirstManager(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstVsIstDistCalculator_addPsToSecondManager")]
  public static extern void IstVsIstDistCalculator_addPsToSecondManager(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstVsIstDistCalculator_calculateDistance")]
  public static extern IntPtr IstVsIstDistCalculator_calculateDistance(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstVsIstDistCalculator_checkCollision")]
  public static extern IntPtr IstVsIstDistCalculator_checkCollision(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstVsIstDistCalculator_cleanCreatedProximityStructures")]
  public static extern void IstVsIstDistCalculator_cleanCreatedProximityStructures(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Both createRef overloads take two handles, so the caller's choice of suffix alone selects the
  /// native function.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_IstVsIstDistCalculator_createRef__SWIG_0")]
  public static extern IntPtr IstVsIstDistCalculator_createRef__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstVsIstDistCalculator_createRef__SWIG_1")]
  public static extern IntPtr IstVsIstDistCalculator_createRef__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstVsIstDistCalculator_getVisualRepresentation")]
  public static extern IntPtr IstVsIstDistCalculator_getVisualRepresentation(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstVsIstDistCalculator_SWIGSmartPtrUpcast")]
  public static extern IntPtr IstVsIstDistCalculator_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_IstVsIstDistCalculator_updateProximityStructures")]
  public static extern void IstVsIstDistCalculator_updateProximityStructures(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_MeshCollisionStructureFactory_create")]
  public static extern IntPtr MeshCollisionStructureFactory_create(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_MeshCollisionStructureFactory_createRef")]
  public static extern IntPtr MeshCollisionStructureFactory_createRef();

  [DllImport("kdist", EntryPoint="CSharp_kdist_MeshCollisionStructureFactory_SWIGSmartPtrUpcast")]
  public static extern IntPtr MeshCollisionStructureFactory_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_MeshCollisionStructureFactoryBullet_create")]
  public static extern IntPtr MeshCollisionStructureFactoryBullet_create(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_MeshCollisionStructureFactoryBullet_createRef")]
  public static extern IntPtr MeshCollisionStructureFactoryBullet_createRef();

  [DllImport("kdist", EntryPoint="CSharp_kdist_MeshCollisionStructureFactoryBullet_SWIGSmartPtrUpcast")]
  public static extern IntPtr MeshCollisionStructureFactoryBullet_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// The new_ entry points construct native objects and return raw pointers, which the matching
  /// delete_ symbols release. The wrapper that takes a pointer decides whether it is responsible
  /// for that delete call.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_new_BoundingSphere__SWIG_0")]
  public static extern IntPtr new_BoundingSphere__SWIG_0();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_BoundingSphere__SWIG_1")]
  public static extern IntPtr new_BoundingSphere__SWIG_1(HandleRef jarg1, HandleRef jarg2, double jarg3);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_BoundingSphere__SWIG_2")]
  public static extern IntPtr new_BoundingSphere__SWIG_2(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_BoundingSphereFactoryMesh")]
  public static extern IntPtr new_BoundingSphereFactoryMesh();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_BoundingSphereFactoryPointCloud")]
  public static extern IntPtr new_BoundingSphereFactoryPointCloud();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_Classcomp")]
  public static extern IntPtr new_Classcomp();

  /// <summary>
  /// new_CollisionCondition takes zero or two doubles; the one-double shape appears among the
  /// createRef overloads.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_new_CollisionCondition__SWIG_0")]
  public static extern IntPtr new_CollisionCondition__SWIG_0();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_CollisionCondition__SWIG_1")]
  public static extern IntPtr new_CollisionCondition__SWIG_1(double jarg1, double jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_CollisionConditionRefSerializer")]
  public static extern IntPtr new_CollisionConditionRefSerializer();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_CollisionDetectorBullet")]
  public static extern IntPtr new_CollisionDetectorBullet(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_CollisionStructure")]
  public static extern IntPtr new_CollisionStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_CollisionStructureBullet")]
  public static extern IntPtr new_CollisionStructureBullet(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_CollisionStructureFactoryBox")]
  public static extern IntPtr new_CollisionStructureFactoryBox();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_CollisionStructureFactoryMesh")]
  public static extern IntPtr new_CollisionStructureFactoryMesh();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_CollisionStructureFactorySphere")]
  public static extern IntPtr new_CollisionStructureFactorySphere();

  /// <summary>
  /// Takes an int, the same plain-int shape as CompareResults_setMethod.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_new_CompareResults__SWIG_0")]
  public static extern IntPtr new_CompareResults__SWIG_0(int jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_CompareResults__SWIG_1")]
  public static extern IntPtr new_CompareResults__SWIG_1();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_ConvexCollisionStructureFactory")]
  public static extern IntPtr new_ConvexCollisionStructureFactory();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_ConvexCollisionStructureFactoryBullet")]
  public static extern IntPtr new_ConvexCollisionStructureFactoryBullet();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_ConvexPolyhedron__SWIG_0")]
  public static extern IntPtr new_ConvexPolyhedron__SWIG_0();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_ConvexPolyhedron__SWIG_1")]
  public static extern IntPtr new_ConvexPolyhedron__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_ConvexPolyhedronFactory")]
  public static extern IntPtr new_ConvexPolyhedronFactory();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_ConvexVsConvexDistCalculator__SWIG_0")]
  public static extern IntPtr new_ConvexVsConvexDistCalculator__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_ConvexVsConvexDistCalculator__SWIG_1")]
  public static extern IntPtr new_ConvexVsConvexDistCalculator__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_DistanceCalculatorFCL")]
  public static extern IntPtr new_DistanceCalculatorFCL(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_GridFilter")]
  public static extern IntPtr new_GridFilter(double jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_HybridCollisionDistanceCalculator")]
  public static extern IntPtr new_HybridCollisionDistanceCalculator(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_InnerSphere")]
  public static extern IntPtr new_InnerSphere(uint jarg1, double jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_InnerSphereTree")]
  public static extern IntPtr new_InnerSphereTree(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_IstFactoryMesh__SWIG_0")]
  public static extern IntPtr new_IstFactoryMesh__SWIG_0(double jarg1, double jarg2, double jarg3);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_IstFactoryMesh__SWIG_1")]
  public static extern IntPtr new_IstFactoryMesh__SWIG_1(double jarg1, double jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_IstFactoryMesh__SWIG_2")]
  public static extern IntPtr new_IstFactoryMesh__SWIG_2(double jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_IstFactoryPointCloud__SWIG_0")]
  public static extern IntPtr new_IstFactoryPointCloud__SWIG_0(double jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_IstFactoryPointCloud__SWIG_1")]
  public static extern IntPtr new_IstFactoryPointCloud__SWIG_1();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_IstNode__SWIG_0")]
  public static extern IntPtr new_IstNode__SWIG_0(HandleRef jarg1, uint jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_IstNode__SWIG_1")]
  public static extern IntPtr new_IstNode__SWIG_1(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_IstResult__SWIG_0")]
  public static extern IntPtr new_IstResult__SWIG_0();

  /// <summary>
  /// Takes a double, a bool and two uints, the same types as the distance, lowestLevel and index
  /// accessors above.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_new_IstResult__SWIG_1")]
  public static extern IntPtr new_IstResult__SWIG_1(double jarg1, bool jarg2, uint jarg3, uint jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_IstVsIstDistCalculator__SWIG_0")]
  public static extern IntPtr new_IstVsIstDistCalculator__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_IstVsIstDistCalculator__SWIG_1")]
  public static extern IntPtr new_IstVsIstDistCalculator__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_MeshCollisionStructureFactory")]
  public static extern IntPtr new_MeshCollisionStructureFactory();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_MeshCollisionStructureFactoryBullet")]
  public static extern IntPtr new_MeshCollisionStructureFactoryBullet();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_OctomapCollisionStructureFactory")]
  public static extern IntPtr new_OctomapCollisionStructureFactory(double jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_orderIS")]
  public static extern IntPtr new_orderIS();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_Point3Hash")]
  public static extern IntPtr new_Point3Hash();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_PointCloudCollisionStructureFactoryBullet")]
  public static extern IntPtr new_PointCloudCollisionStructureFactoryBullet();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_PrimitiveDistanceCalculator")]
  public static extern IntPtr new_PrimitiveDistanceCalculator(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The PrimitiveResult constructors take a double alone, two handles and a double, or an int and
  /// a double. The int shape matches the return type of getObjectRelation.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_new_PrimitiveResult__SWIG_0")]
  public static extern IntPtr new_PrimitiveResult__SWIG_0(double jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_PrimitiveResult__SWIG_1")]
  public static extern IntPtr new_PrimitiveResult__SWIG_1(HandleRef jarg1, HandleRef jarg2, double jarg3);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_PrimitiveResult__SWIG_2")]
  public static extern IntPtr new_PrimitiveResult__SWIG_2(int jarg1, double jarg2);

  /// <summary>
  /// new_Result takes nothing or four handles, and its four-handle shape is the same as
  /// Result_createRef.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_new_Result__SWIG_0")]
  public static extern IntPtr new_Result__SWIG_0();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_Result__SWIG_1")]
  public static extern IntPtr new_Result__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_RitterAlgorithm")]
  public static extern IntPtr new_RitterAlgorithm();

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_SphereVsSphereDistCalculator__SWIG_0")]
  public static extern IntPtr new_SphereVsSphereDistCalculator__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_SphereVsSphereDistCalculator__SWIG_1")]
  public static extern IntPtr new_SphereVsSphereDistCalculator__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_new_TwoPhaseDistanceCalculator")]
  public static extern IntPtr new_TwoPhaseDistanceCalculator(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_OctomapCollisionStructureFactory_create")]
  public static extern IntPtr OctomapCollisionStructureFactory_create(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_OctomapCollisionStructureFactory_createRef")]
  public static extern IntPtr OctomapCollisionStructureFactory_createRef(double jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_OctomapCollisionStructureFactory_SWIGSmartPtrUpcast")]
  public static extern IntPtr OctomapCollisionStructureFactory_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_PointCloudCollisionStructureFactoryBullet_create")]
  public static extern IntPtr PointCloudCollisionStructureFactoryBullet_create(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_PointCloudCollisionStructureFactoryBullet_createRef")]
  public static extern IntPtr PointCloudCollisionStructureFactoryBullet_createRef();

  [DllImport("kdist", EntryPoint="CSharp_kdist_PointCloudCollisionStructureFactoryBullet_SWIGSmartPtrUpcast")]
  public static extern IntPtr PointCloudCollisionStructureFactoryBullet_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_PrimitiveDistanceCalculator_calcDistance")]
  public static extern double PrimitiveDistanceCalculator_calcDistance(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_PrimitiveDistanceCalculator_calcDistanceBetweenSafetyZones")]
  public static extern double PrimitiveDistanceCalculator_calcDistanceBetweenSafetyZones(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_PrimitiveDistanceCalculator_createRef")]
  public static extern IntPtr PrimitiveDistanceCalculator_createRef(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_PrimitiveDistanceCalculator_determineCollisionState")]
  public static extern bool PrimitiveDistanceCalculator_determineCollisionState(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_PrimitiveDistanceCalculator_determineCollisionStateForAllTestPairs")]
  public static extern IntPtr PrimitiveDistanceCalculator_determineCollisionStateForAllTestPairs(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_PrimitiveDistanceCalculator_getBroadPhaseCollisionStructure")]
  public static extern IntPtr PrimitiveDistanceCalculator_getBroadPhaseCollisionStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_PrimitiveDistanceCalculator_getNarrowPhaseCollisionStructure")]
  public static extern IntPtr PrimitiveDistanceCalculator_getNarrowPhaseCollisionStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_PrimitiveDistanceCalculator_getTestPairSet")]
  public static extern IntPtr PrimitiveDistanceCalculator_getTestPairSet(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_PrimitiveDistanceCalculator_setTestPairSet")]
  public static extern void PrimitiveDistanceCalculator_setTestPairSet(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_PrimitiveDistanceCalculator_SWIGSmartPtrUpcast")]
  public static extern IntPtr PrimitiveDistanceCalculator_SWIGSmartPtrUpcast(IntPtr jarg1);

  /// <summary>
  /// These overload numbers do not line up with new_PrimitiveResult. Here SWIG_1 is (int, double)
  /// and SWIG_2 is (handle, handle, double), the reverse of the new_ numbering, so the suffix alone
  /// does not identify the shape.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_PrimitiveResult_createRef__SWIG_0")]
  public static extern IntPtr PrimitiveResult_createRef__SWIG_0(double jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_PrimitiveResult_createRef__SWIG_1")]
  public static extern IntPtr PrimitiveResult_createRef__SWIG_1(int jarg1, double jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_PrimitiveResult_createRef__SWIG_2")]
  public static extern IntPtr PrimitiveResult_createRef__SWIG_2(HandleRef jarg1, HandleRef jarg2, double jarg3);

  /// <summary>
  /// Both closest points come back as raw pointers that the caller wraps.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_PrimitiveResult_getClosestPointFirst")]
  public static extern IntPtr PrimitiveResult_getClosestPointFirst(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_PrimitiveResult_getClosestPointSecond")]
  public static extern IntPtr PrimitiveResult_getClosestPointSecond(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_PrimitiveResult_getDistance")]
  public static extern double PrimitiveResult_getDistance(HandleRef jarg1);

  /// <summary>
  /// The relation is returned as a plain int whose meaning is defined by native code.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_PrimitiveResult_getObjectRelation")]
  public static extern int PrimitiveResult_getObjectRelation(HandleRef jarg1);

  /// <summary>
  /// The three ProximityStructureManager types expose six entry points each, with identical shapes;
  /// only the bound names differ.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerBoundingSphere_addProximityStructure")]
  public static extern void ProximityStructureManagerBoundingSphere_addProximityStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerBoundingSphere_cleanProximityStructureMap")]
  public static extern void ProximityStructureManagerBoundingSphere_cleanProximityStructureMap(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The manager's createRef takes one handle and returns a raw pointer.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerBoundingSphere_createRef")]
  public static extern IntPtr ProximityStructureManagerBoundingSphere_createRef(HandleRef jarg1);

  /// <summary>
  /// Looks up a structure by the handle in jarg2 and returns a raw pointer.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerBoundingSphere_getProximityStructure")]
  public static extern IntPtr ProximityStructureManagerBoundingSphere_getProximityStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerBoundingSphere_getVisualRepresentation")]
  public static extern IntPtr ProximityStructureManagerBoundingSphere_getVisualRepresentation(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerBoundingSphere_updateProximityStructures")]
  public static extern void ProximityStructureManagerBoundingSphere_updateProximityStructures(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerConvexPolyhedron_addProximityStructure")]
  public static extern void ProximityStructureManagerConvexPolyhedron_addProximityStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerConvexPolyhedron_cleanProximityStructureMap")]
  public static extern void ProximityStructureManagerConvexPolyhedron_cleanProximityStructureMap(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerConvexPolyhedron_createRef")]
  public static extern IntPtr ProximityStructureManagerConvexPolyhedron_createRef(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerConvexPolyhedron_getProximityStructure")]
  public static extern IntPtr ProximityStructureManagerConvexPolyhedron_getProximityStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerConvexPolyhedron_getVisualRepresentation")]
  public static extern IntPtr ProximityStructureManagerConvexPolyhedron_getVisualRepresentation(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerConvexPolyhedron_updateProximityStructures")]
  public static extern void ProximityStructureManagerConvexPolyhedron_updateProximityStructures(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerInnerSphereTree_addProximityStructure")]
  public static extern void ProximityStructureManagerInnerSphereTree_addProximityStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerInnerSphereTree_cleanProximityStructureMap")]
  public static extern void ProximityStructureManagerInnerSphereTree_cleanProximityStructureMap(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerInnerSphereTree_createRef")]
  public static extern IntPtr ProximityStructureManagerInnerSphereTree_createRef(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerInnerSphereTree_getProximityStructure")]
  public static extern IntPtr ProximityStructureManagerInnerSphereTree_getProximityStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerInnerSphereTree_getVisualRepresentation")]
  public static extern IntPtr ProximityStructureManagerInnerSphereTree_getVisualRepresentation(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_ProximityStructureManagerInnerSphereTree_updateProximityStructures")]
  public static extern void ProximityStructureManagerInnerSphereTree_updateProximityStructures(HandleRef jarg1);

  /// <summary>
  /// Takes four handles, the same shape as new_Result__SWIG_1.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_Result_createRef")]
  public static extern IntPtr Result_createRef(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_Result_getClosestPointFirst")]
  public static extern IntPtr Result_getClosestPointFirst(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_Result_getClosestPointSecond")]
  public static extern IntPtr Result_getClosestPointSecond(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_Result_getCollisionCondition")]
  public static extern IntPtr Result_getCollisionCondition(HandleRef jarg1);

  /// <summary>
  /// The distance and the safety-zone distance are separate double getters.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_Result_getDistance")]
  public static extern double Result_getDistance(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_Result_getDistanceBetweenSafetyZones")]
  public static extern double Result_getDistanceBetweenSafetyZones(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_Result_getGeometricNode1")]
  public static extern IntPtr Result_getGeometricNode1(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_Result_getGeometricNode2")]
  public static extern IntPtr Result_getGeometricNode2(HandleRef jarg1);

  /// <summary>
  /// These flags are read as 4-byte BOOL values.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_Result_getIsCollision")]
  public static extern bool Result_getIsCollision(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_Result_isTestedExact")]
  public static extern bool Result_isTestedExact(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_Result_isTestedWithBoundingVolumes")]
  public static extern bool Result_isTestedWithBoundingVolumes(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_Result_setClosestPointFirst")]
  public static extern void Result_setClosestPointFirst(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_Result_setClosestPointSecond")]
  public static extern void Result_setClosestPointSecond(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// setIsTestedExact and setIsTestedWithBoundingVolumes take only the result handle and pass no
  /// value.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_Result_setIsTestedExact")]
  public static extern void Result_setIsTestedExact(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_Result_setIsTestedWithBoundingVolumes")]
  public static extern void Result_setIsTestedWithBoundingVolumes(HandleRef jarg1);

  /// <summary>
  /// Takes the algorithm handle and an input handle, and returns the built sphere as a raw pointer.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_RitterAlgorithm_buildSphere")]
  public static extern IntPtr RitterAlgorithm_buildSphere(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// SphereVsSphereDistCalculator binds the same pair-calculator symbol set, with the same shapes,
  /// as ConvexVsConvexDistCalculator.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_SphereVsSphereDistCalculator_addPsToFirstManager")]
  public static extern void SphereVsSphereDistCalculator_addPsToFirstManager(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_SphereVsSphereDistCalculator_addPsToSecondManager")]
  public static extern void SphereVsSphereDistCalculator_addPsToSecondManager(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_SphereVsSphereDistCalculator_calculateDistance")]
  public static extern IntPtr SphereVsSphereDistCalculator_calculateDistance(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_SphereVsSphereDistCalculator_checkCollision")]
  public static extern IntPtr SphereVsSphereDistCalculator_checkCollision(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("kdist", EntryPoint="CSharp_kdist_SphereVsSphereDistCalculator_cleanCreatedProximityStructures")]
  public static extern void SphereVsSphereDistCalculator_cleanCreatedProximityStructures(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// There are three createRef symbols: SWIG_0 takes nothing, while SWIG_1 and SWIG_2 both take two
  /// handles.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_SphereVsSphereDistCalculator_createRef__SWIG_0")]
  public static extern IntPtr SphereVsSphereDistCalculator_createRef__SWIG_0();

  [DllImport("kdist", EntryPoint="CSharp_kdist_SphereVsSphereDistCalculator_createRef__SWIG_1")]
  public static extern IntPtr SphereVsSphereDistCalculator_createRef__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_SphereVsSphereDistCalculator_createRef__SWIG_2")]
  public static extern IntPtr SphereVsSphereDistCalculator_createRef__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_SphereVsSphereDistCalculator_getVisualRepresentation")]
  public static extern IntPtr SphereVsSphereDistCalculator_getVisualRepresentation(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_SphereVsSphereDistCalculator_SWIGSmartPtrUpcast")]
  public static extern IntPtr SphereVsSphereDistCalculator_SWIGSmartPtrUpcast(IntPtr jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_SphereVsSphereDistCalculator_updateProximityStructures")]
  public static extern void SphereVsSphereDistCalculator_updateProximityStructures(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TwoPhaseDistanceCalculator_calcDistance")]
  public static extern double TwoPhaseDistanceCalculator_calcDistance(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TwoPhaseDistanceCalculator_calcDistanceBetweenSafetyZones")]
  public static extern double TwoPhaseDistanceCalculator_calcDistanceBetweenSafetyZones(HandleRef jarg1);

  /// <summary>
  /// This cleanCreatedProximityStructures takes only the calculator handle, unlike the two-handle
  /// version on the pair calculators.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_TwoPhaseDistanceCalculator_cleanCreatedProximityStructures")]
  public static extern void TwoPhaseDistanceCalculator_cleanCreatedProximityStructures(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TwoPhaseDistanceCalculator_createRef")]
  public static extern IntPtr TwoPhaseDistanceCalculator_createRef(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TwoPhaseDistanceCalculator_determineCollisionState")]
  public static extern bool TwoPhaseDistanceCalculator_determineCollisionState(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TwoPhaseDistanceCalculator_determineCollisionStateForAllTestPairs")]
  public static extern IntPtr TwoPhaseDistanceCalculator_determineCollisionStateForAllTestPairs(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TwoPhaseDistanceCalculator_getBroadPhaseCollisionStructure")]
  public static extern IntPtr TwoPhaseDistanceCalculator_getBroadPhaseCollisionStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TwoPhaseDistanceCalculator_getNarrowPhaseCollisionStructure")]
  public static extern IntPtr TwoPhaseDistanceCalculator_getNarrowPhaseCollisionStructure(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TwoPhaseDistanceCalculator_getTestPairSet")]
  public static extern IntPtr TwoPhaseDistanceCalculator_getTestPairSet(HandleRef jarg1);

  [DllImport("kdist", EntryPoint="CSharp_kdist_TwoPhaseDistanceCalculator_setTestPairSet")]
  public static extern void TwoPhaseDistanceCalculator_setTestPairSet(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Follows the same raw-IntPtr contract as the other upcasts: the caller keeps the source wrapper
  /// alive until the result has been wrapped.
  /// </summary>
  [DllImport("kdist", EntryPoint="CSharp_kdist_TwoPhaseDistanceCalculator_SWIGSmartPtrUpcast")]
  public static extern IntPtr TwoPhaseDistanceCalculator_SWIGSmartPtrUpcast(IntPtr jarg1);
}

}
