/*
 * Sets up the managed side of error and string passing for the native kcollisionutils library and
 * declares its collision check list, list utility and self-collision entry points. Creating the
 * two static helper instances runs their static constructors, which hand delegates to the native
 * library once. From then on, a native failure calls one delegate, which stores a managed
 * exception for the current thread, and the calling wrapper throws it after checking Pending.
 * Strings take the same route in the other direction, with native code calling the string delegate
 * to get a managed string.
 */
namespace LANDALIA.klib.kcollisionutils {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Entry points of the native kcollisionutils library. Native code reports C++ exceptions through the
/// registered callbacks; they are held as pending and rethrown by the wrapper after the call returns.
/// </summary>
internal partial class kcollisionutilsPINVOKE {

  /// <summary>
  /// Each delegate field maps one native error kind to a .NET exception type; the native side picks
  /// which one to call.
  /// </summary>
  protected class SWIGExceptionHelper {

    public delegate void ExceptionDelegate(string message);
    public delegate void ExceptionArgumentDelegate(string message, string paramName);

    /// <summary>
    /// Static fields keep these delegates reachable for the life of the process. This matters
    /// because native code keeps only function pointers, and a collected delegate would leave them
    /// dangling.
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
    /// The argument variants also carry the name of the offending parameter.
    /// </summary>
    static ExceptionArgumentDelegate argumentDelegate = SetPendingArgumentException;
    static ExceptionArgumentDelegate argumentNullDelegate = SetPendingArgumentNullException;
    static ExceptionArgumentDelegate argumentOutOfRangeDelegate = SetPendingArgumentOutOfRangeException;

    /// <summary>
    /// The parameter order here must match the order the native registration expects, since the
    /// delegates are matched by position, not by name.
    /// </summary>
    [DllImport("kcollisionutils", EntryPoint="SWIGRegisterExceptionCallbacks_kcollisionutils")]
    public static extern void SWIGRegisterExceptionCallbacks_kcollisionutils(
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
    /// The managed name differs from the exported symbol; EntryPoint is what binds the two.
    /// </summary>
    [DllImport("kcollisionutils", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_kcollisionutils")]
    public static extern void SWIGRegisterExceptionCallbacksArgument_kcollisionutils(
                                ExceptionArgumentDelegate argumentDelegate,
                                ExceptionArgumentDelegate argumentNullDelegate,
                                ExceptionArgumentDelegate argumentOutOfRangeDelegate);

    /// <summary>
    /// Retrieve first takes any exception already pending on this thread and nests it as the inner
    /// exception, so Set never finds a leftover one. Example: an ArithmeticException is pending and
    /// native code then reports an IO error. The new IOException gets the ArithmeticException as
    /// its inner exception, and the pending count stays at one.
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
    /// Unlike the two below, ArgumentException has a constructor taking a message, a parameter name
    /// and an inner exception, so chaining works as in the simple cases.
    /// </summary>
    static void SetPendingArgumentException(string message, string paramName) {
      SWIGPendingException.Set(new ArgumentException(message, paramName, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// ArgumentNullException offers no constructor with both a parameter name and an inner
    /// exception, so an earlier pending exception survives only as text appended to the message.
    /// Note the argument order (paramName, message), the reverse of ArgumentException's.
    /// </summary>
    static void SetPendingArgumentNullException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      SWIGPendingException.Set(new ArgumentNullException(paramName, message));
    }
    /// <summary>
    /// Uses the same text-appending approach as the null case; the earlier exception object is
    /// dropped once its message is copied.
    /// </summary>
    static void SetPendingArgumentOutOfRangeException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      SWIGPendingException.Set(new ArgumentOutOfRangeException(paramName, message));
    }

    /// <summary>
    /// Field initializers run before this body, so every delegate passed here is already assigned.
    /// Both registration calls run once, when the helper type first initializes.
    /// </summary>
    static SWIGExceptionHelper() {
      SWIGRegisterExceptionCallbacks_kcollisionutils(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate,
                                 invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate,
                                 outOfMemoryDelegate, overflowDelegate, systemDelegate);
      SWIGRegisterExceptionCallbacksArgument_kcollisionutils(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
    }
  }

  /// <summary>
  /// Creating this instance is what makes the helper's static constructor, and so the callback
  /// registration, run.
  /// </summary>
  protected static SWIGExceptionHelper swigExceptionHelper = new SWIGExceptionHelper();

  /// <summary>
  /// One pending exception per thread; a second one set before the first is retrieved is a
  /// programming error in the wrapper.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// ThreadStatic gives each thread its own slot, so an error recorded during one thread's native
    /// call cannot be thrown on another thread. The initializer applies only on the first thread,
    /// but null is the default everywhere anyway.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException = null;
    /// <summary>
    /// A process-wide count of threads that currently hold a pending exception; Pending and
    /// Retrieve check it before touching the thread-local slot. Example: thread A sets an
    /// exception, making the count 1. Thread B then asks Pending, sees a count of 1 but an empty
    /// slot of its own, and gets false.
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

    /// <summary>
    /// Throws instead of overwriting when this thread already holds an exception, with the new one
    /// as inner so neither is lost. The count rises only after the slot is filled.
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
    /// Returns null when nothing is pending for this thread. Otherwise it empties the slot and
    /// lowers the shared count under the lock, so a second call returns null.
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
    /// Native code calls this delegate with a string it wants turned into a managed one. By then
    /// the marshaler has already built the managed string from the native characters, so
    /// CreateString just returns it.
    /// </summary>
    public delegate string SWIGStringDelegate(string message);
    static SWIGStringDelegate stringDelegate = CreateString;

    [DllImport("kcollisionutils", EntryPoint="SWIGRegisterStringCallback_kcollisionutils")]
    public static extern void SWIGRegisterStringCallback_kcollisionutils(SWIGStringDelegate stringDelegate);

    static string CreateString(string cString) {
      return cString;
    }

    static SWIGStringHelper() {
      SWIGRegisterStringCallback_kcollisionutils(stringDelegate);
    }
  }

  /// <summary>
  /// Creating this instance runs the static constructor above and so registers the string callback.
  /// </summary>
  static protected SWIGStringHelper swigStringHelper = new SWIGStringHelper();

  /// <summary>
  /// The constructors and factories below return a raw IntPtr; the calling wrapper decides
  /// ownership and turns a zero pointer into null.
  /// </summary>
  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckList_createRef")]
  public static extern IntPtr CollisionCheckList_createRef(HandleRef jarg1);

  /// <summary>
  /// Both determine calls return a bool, marshaled by default as a 4-byte BOOL.
  /// </summary>
  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckList_determineCollisionState")]
  public static extern bool CollisionCheckList_determineCollisionState(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckList_getAllKinStructuresInCollisionList")]
  public static extern IntPtr CollisionCheckList_getAllKinStructuresInCollisionList(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckList_getCompositeKinematicsStructures")]
  public static extern IntPtr CollisionCheckList_getCompositeKinematicsStructures(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckList_getDistanceCalculator")]
  public static extern IntPtr CollisionCheckList_getDistanceCalculator(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckList_getExternalCompositeKinematicsStructures")]
  public static extern IntPtr CollisionCheckList_getExternalCompositeKinematicsStructures(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckList_getTestPairs")]
  public static extern IntPtr CollisionCheckList_getTestPairs(HandleRef jarg1);

  /// <summary>
  /// The numbered suffixes select native overloads: _0 and _2 take an extra double after the handle
  /// arguments, while _1, _3 and _4 do not.
  /// </summary>
  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckList_recalculateCollisionList__SWIG_0")]
  public static extern void CollisionCheckList_recalculateCollisionList__SWIG_0(HandleRef jarg1, HandleRef jarg2, double jarg3);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckList_recalculateCollisionList__SWIG_1")]
  public static extern void CollisionCheckList_recalculateCollisionList__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckList_recalculateCollisionList__SWIG_2")]
  public static extern void CollisionCheckList_recalculateCollisionList__SWIG_2(HandleRef jarg1, HandleRef jarg2, double jarg3);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckList_recalculateCollisionList__SWIG_3")]
  public static extern void CollisionCheckList_recalculateCollisionList__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckList_recalculateCollisionList__SWIG_4")]
  public static extern void CollisionCheckList_recalculateCollisionList__SWIG_4(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Self-collision recalculation comes in two overloads, one with a double and one without.
  /// </summary>
  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckList_recalculateCollisionListSelfCollision__SWIG_0")]
  public static extern void CollisionCheckList_recalculateCollisionListSelfCollision__SWIG_0(HandleRef jarg1, double jarg2);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckList_recalculateCollisionListSelfCollision__SWIG_1")]
  public static extern void CollisionCheckList_recalculateCollisionListSelfCollision__SWIG_1(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckList_setDistanceCalculator")]
  public static extern void CollisionCheckList_setDistanceCalculator(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckListUtility_mergeCollisionCheckLists")]
  public static extern IntPtr CollisionCheckListUtility_mergeCollisionCheckLists(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Three overloads with successively fewer trailing arguments: two handles, an int and a handle;
  /// then two handles and an int; then two handles only.
  /// </summary>
  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckListUtility_optimizeCollisionCheckList__SWIG_0")]
  public static extern IntPtr CollisionCheckListUtility_optimizeCollisionCheckList__SWIG_0(HandleRef jarg1, HandleRef jarg2, int jarg3, HandleRef jarg4);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckListUtility_optimizeCollisionCheckList__SWIG_1")]
  public static extern IntPtr CollisionCheckListUtility_optimizeCollisionCheckList__SWIG_1(HandleRef jarg1, HandleRef jarg2, int jarg3);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_CollisionCheckListUtility_optimizeCollisionCheckList__SWIG_2")]
  public static extern IntPtr CollisionCheckListUtility_optimizeCollisionCheckList__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Each of these deletes the native object behind the handle, so it belongs to whichever wrapper
  /// owns that object.
  /// </summary>
  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_delete_CollisionCheckList")]
  public static extern void delete_CollisionCheckList(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_delete_CollisionCheckListUtility")]
  public static extern void delete_CollisionCheckListUtility(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_delete_CollisionCheckListVector")]
  public static extern void delete_CollisionCheckListVector(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_delete_CollisionCheckTermination")]
  public static extern void delete_CollisionCheckTermination(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_delete_CompositeKinematicsStructureVector")]
  public static extern void delete_CompositeKinematicsStructureVector(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_delete_RobotSelfCollisionDetection")]
  public static extern void delete_RobotSelfCollisionDetection(HandleRef jarg1);

  /// <summary>
  /// new_CollisionCheckList and CollisionCheckList_createRef both take one handle and return a
  /// pointer, as separate exported symbols.
  /// </summary>
  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_new_CollisionCheckList")]
  public static extern IntPtr new_CollisionCheckList(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_new_CollisionCheckListUtility")]
  public static extern IntPtr new_CollisionCheckListUtility();

  /// <summary>
  /// Both self-collision constructors and both factories come in a two-handle and a one-handle
  /// form.
  /// </summary>
  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_new_RobotSelfCollisionDetection__SWIG_0")]
  public static extern IntPtr new_RobotSelfCollisionDetection__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_new_RobotSelfCollisionDetection__SWIG_1")]
  public static extern IntPtr new_RobotSelfCollisionDetection__SWIG_1(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_RobotSelfCollisionDetection_createRef__SWIG_0")]
  public static extern IntPtr RobotSelfCollisionDetection_createRef__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_RobotSelfCollisionDetection_createRef__SWIG_1")]
  public static extern IntPtr RobotSelfCollisionDetection_createRef__SWIG_1(HandleRef jarg1);

  [DllImport("kcollisionutils", EntryPoint="CSharp_kcollisionutils_RobotSelfCollisionDetection_determineSelfCollisionState")]
  public static extern bool RobotSelfCollisionDetection_determineSelfCollisionState(HandleRef jarg1);
}

}
