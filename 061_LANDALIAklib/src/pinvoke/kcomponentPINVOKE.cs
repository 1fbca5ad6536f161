/*
 * Declares the entry points into the native kcomponent library for component topologies, component
 * vectors, frame identifiers and the two component exception types, and connects native error
 * reporting to managed exceptions. Native objects go in as HandleRef arguments and come back as
 * IntPtr addresses, managed strings or primitives. Two nested helpers are created through static
 * field initializers so that their static constructors register managed callbacks with the native
 * library, one set for exceptions and one for strings. A native error waits in a per-thread slot
 * in SWIGPendingException until something retrieves it, and Set refuses to store a second error on
 * a thread whose first is still waiting.
 */
namespace LANDALIA.klib.kcomponent {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Entry points of the native kcomponent library. Native code reports C++ exceptions through the
/// registered callbacks; they are held as pending and rethrown by the wrapper after the call returns.
/// </summary>
internal class kcomponentPINVOKE {

  /// <summary>
  /// Turns native error reports into managed exception objects. Native code calls one of the
  /// registered delegates with a message, and the matching method stores a new exception of that
  /// type as pending on the current thread instead of throwing across the native boundary.
  /// </summary>
  protected class SWIGExceptionHelper {

    /// <summary>
    /// These are the two callback shapes native code invokes: one passes only a message, the other
    /// also names the offending parameter.
    /// </summary>
    public delegate void ExceptionDelegate(string message);
    public delegate void ExceptionArgumentDelegate(string message, string paramName);

    /// <summary>
    /// Each callback is held in a static field so the delegate stays reachable for as long as the
    /// type is loaded. Native code keeps only a raw function pointer, which does not stop the
    /// garbage collector from reclaiming the delegate, and a reclaimed delegate would leave that
    /// pointer dangling the next time native code reports an error.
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
    /// The argument-style errors have their own three callbacks and are registered through a
    /// separate native call.
    /// </summary>
    static ExceptionArgumentDelegate argumentDelegate = SetPendingArgumentException;
    static ExceptionArgumentDelegate argumentNullDelegate = SetPendingArgumentNullException;
    static ExceptionArgumentDelegate argumentOutOfRangeDelegate = SetPendingArgumentOutOfRangeException;

    /// <summary>
    /// Passes the eleven single-message callbacks in one call. The binding is purely positional, so
    /// the order of arguments here and in the static constructor must follow the native parameter
    /// order, or errors would surface as the wrong exception type.
    /// </summary>
    [DllImport("kcomponent", EntryPoint="SWIGRegisterExceptionCallbacks_kcomponent")]
    public static extern void SWIGRegisterExceptionCallbacks_kcomponent(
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
    /// The C# method name and the exported symbol use a different word order. Only the EntryPoint
    /// string decides which native function is bound, so the method can be renamed without effect
    /// but the string cannot be changed.
    /// </summary>
    [DllImport("kcomponent", EntryPoint="SWIGRegisterExceptionArgumentCallbacks_kcomponent")]
    public static extern void SWIGRegisterExceptionCallbacksArgument_kcomponent(
                                ExceptionArgumentDelegate argumentDelegate,
                                ExceptionArgumentDelegate argumentNullDelegate,
                                ExceptionArgumentDelegate argumentOutOfRangeDelegate);

    /// <summary>
    /// Every callback first takes whatever exception is already pending on this thread and nests it
    /// as the inner exception, so these paths never hit Set's guard. Example: if native code
    /// reports an IO error and then an application error during one call, Retrieve returns an
    /// ApplicationException whose InnerException is the IOException.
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
    /// ArgumentException has a constructor taking message, parameter name and inner exception, so
    /// this callback chains the earlier error just like the single-message ones.
    /// </summary>
    static void SetPendingArgumentException(string message, string paramName) {
      SWIGPendingException.Set(new ArgumentException(message, paramName, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// ArgumentNullException is built with its (paramName, message) constructor, which takes no
    /// inner exception, so an earlier pending exception is consumed and only its Message is kept,
    /// appended to the text. Example: a pending IOException with message "disk full" and a new
    /// report "value is null" produce "value is null Inner Exception: disk full"; the IOException
    /// object itself is not kept.
    /// </summary>
    static void SetPendingArgumentNullException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      SWIGPendingException.Set(new ArgumentNullException(paramName, message));
    }
    /// <summary>
    /// Folds an earlier error into the message the same way, because this constructor overload has
    /// no inner-exception parameter either; the parameter name goes first.
    /// </summary>
    static void SetPendingArgumentOutOfRangeException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      SWIGPendingException.Set(new ArgumentOutOfRangeException(paramName, message));
    }

    /// <summary>
    /// Runs once, when the helper type is first initialized, and hands both callback sets to native
    /// code; registration happens nowhere else in this class.
    /// </summary>
    static SWIGExceptionHelper() {
      SWIGRegisterExceptionCallbacks_kcomponent(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, indexOutOfRangeDelegate,
                                 invalidCastDelegate, invalidOperationDelegate, ioDelegate, nullReferenceDelegate,
                                 outOfMemoryDelegate, overflowDelegate, systemDelegate);
      SWIGRegisterExceptionCallbacksArgument_kcomponent(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
    }
  }

  /// <summary>
  /// Creating an instance in a static field initializer is what forces the helper's static
  /// constructor to run, so callback registration is tied to this class's own static
  /// initialization.
  /// </summary>
  protected static SWIGExceptionHelper swigExceptionHelper = new SWIGExceptionHelper();

  /// <summary>
  /// One pending exception per thread; a second one set before the first is retrieved is a
  /// programming error in the wrapper.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// Each thread has its own slot, so an error raised during a native call on one thread is seen
    /// only by that thread. The field initializer applies only on the thread that runs the static
    /// initializer; every other thread starts with null anyway.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException = null;
    /// <summary>
    /// Unlike the slot above, this count is shared by all threads and equals the number of threads
    /// holding a pending exception. Pending and Retrieve use it to skip the thread-static read when
    /// it is zero. It changes only under exceptionsLock.
    /// </summary>
    private static int numExceptionsPending = 0;
    private static readonly object exceptionsLock = new object();

    /// <summary>
    /// True only when the shared count is nonzero and the calling thread holds an exception itself;
    /// the count alone would also be nonzero because of another thread's error.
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
    /// Refuses to overwrite: if this thread already holds an exception, it throws an
    /// ApplicationException carrying the old exception's text with e as its inner exception, and
    /// leaves both the slot and the count untouched. Otherwise it stores e and raises the shared
    /// count by one.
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
    /// Hands back this thread's exception and clears the slot, so a second call returns null. The
    /// count drops only when something was taken, which keeps it equal to the number of occupied
    /// slots. A null result is also how the callbacks above start a fresh chain.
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
    /// <summary>
    /// Kept in a static field for the same reason as the exception delegates: native code holds
    /// only the function pointer.
    /// </summary>
    static SWIGStringDelegate stringDelegate = CreateString;

    [DllImport("kcomponent", EntryPoint="SWIGRegisterStringCallback_kcomponent")]
    public static extern void SWIGRegisterStringCallback_kcomponent(SWIGStringDelegate stringDelegate);

    /// <summary>
    /// The marshaller has already turned the native text into a managed string on the way in, so
    /// returning it unchanged is the entire conversion.
    /// </summary>
    static string CreateString(string cString) {
      return cString;
    }

    /// <summary>
    /// Registers the string callback once, when this helper type is first initialized.
    /// </summary>
    static SWIGStringHelper() {
      SWIGRegisterStringCallback_kcomponent(stringDelegate);
    }
  }

  /// <summary>
  /// Like swigExceptionHelper, this instance is created so the helper's static constructor runs
  /// during this class's static initialization.
  /// </summary>
  static protected SWIGStringHelper swigStringHelper = new SWIGStringHelper();

  /// <summary>
  /// Each extern takes the native object as jarg1, wrapped in a HandleRef so the managed owner
  /// stays reachable until the native call returns; later arguments are handles of other native
  /// objects or plain values.
  /// </summary>
  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_addComponent")]
  public static extern void ComponentTopology_addComponent(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_addComponents")]
  public static extern void ComponentTopology_addComponents(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_clearComponents")]
  public static extern void ComponentTopology_clearComponents(HandleRef jarg1);

  /// <summary>
  /// Component names cross as managed strings that the default marshaller copies into native text
  /// for the duration of the call.
  /// </summary>
  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_containsComponent")]
  public static extern bool ComponentTopology_containsComponent(HandleRef jarg1, string jarg2);

  /// <summary>
  /// The __SWIG_0 and __SWIG_1 suffixes tell two overloads of one native method apart: this one
  /// takes a name string, the next one only the topology.
  /// </summary>
  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_createRef__SWIG_0")]
  public static extern IntPtr ComponentTopology_createRef__SWIG_0(HandleRef jarg1, string jarg2);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_createRef__SWIG_1")]
  public static extern IntPtr ComponentTopology_createRef__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// Calls returning IntPtr hand back a raw native address with no ownership information attached;
  /// whoever wraps it decides whether the matching delete_ entry point is called later.
  /// </summary>
  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_getAllComponentNames")]
  public static extern IntPtr ComponentTopology_getAllComponentNames(HandleRef jarg1);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_getAllComponents")]
  public static extern IntPtr ComponentTopology_getAllComponents(HandleRef jarg1);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_getChildComponentsOf")]
  public static extern IntPtr ComponentTopology_getChildComponentsOf(HandleRef jarg1, string jarg2);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_getComponent")]
  public static extern IntPtr ComponentTopology_getComponent(HandleRef jarg1, string jarg2);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_getParentComponentOf")]
  public static extern IntPtr ComponentTopology_getParentComponentOf(HandleRef jarg1, string jarg2);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_getRootComponent")]
  public static extern IntPtr ComponentTopology_getRootComponent(HandleRef jarg1);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_hasChildComponents")]
  public static extern bool ComponentTopology_hasChildComponents(HandleRef jarg1, string jarg2);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_hasParentComponent")]
  public static extern bool ComponentTopology_hasParentComponent(HandleRef jarg1, string jarg2);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_removeComponent")]
  public static extern void ComponentTopology_removeComponent(HandleRef jarg1, string jarg2);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_removeComponents")]
  public static extern void ComponentTopology_removeComponents(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_renameComponent")]
  public static extern void ComponentTopology_renameComponent(HandleRef jarg1, string jarg2, string jarg3);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentTopology_toString")]
  public static extern string ComponentTopology_toString(HandleRef jarg1);

  /// <summary>
  /// ComponentVector offers a list-shaped API over a native sequence: positions and counts are
  /// passed as int, while size and capacity come back as uint.
  /// </summary>
  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_Add")]
  public static extern void ComponentVector_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_AddRange")]
  public static extern void ComponentVector_AddRange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_capacity")]
  public static extern uint ComponentVector_capacity(HandleRef jarg1);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_Clear")]
  public static extern void ComponentVector_Clear(HandleRef jarg1);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_empty")]
  public static extern bool ComponentVector_empty(HandleRef jarg1);

  /// <summary>
  /// The signatures carry no status result, only a pointer, so an invalid index can only be
  /// reported through the pending-exception slot.
  /// </summary>
  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_getitem")]
  public static extern IntPtr ComponentVector_getitem(HandleRef jarg1, int jarg2);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_getitemcopy")]
  public static extern IntPtr ComponentVector_getitemcopy(HandleRef jarg1, int jarg2);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_GetRange")]
  public static extern IntPtr ComponentVector_GetRange(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_Insert")]
  public static extern void ComponentVector_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_InsertRange")]
  public static extern void ComponentVector_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_RemoveAt")]
  public static extern void ComponentVector_RemoveAt(HandleRef jarg1, int jarg2);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_RemoveRange")]
  public static extern void ComponentVector_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// As with IndexVector_Repeat in kcore, whose first argument is a plain element value, the first
  /// argument here is the element to repeat and the int is the count; the result comes back as a
  /// pointer.
  /// </summary>
  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_Repeat")]
  public static extern IntPtr ComponentVector_Repeat(HandleRef jarg1, int jarg2);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_reserve")]
  public static extern void ComponentVector_reserve(HandleRef jarg1, uint jarg2);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_Reverse__SWIG_0")]
  public static extern void ComponentVector_Reverse__SWIG_0(HandleRef jarg1);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_Reverse__SWIG_1")]
  public static extern void ComponentVector_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_setitem")]
  public static extern void ComponentVector_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_SetRange")]
  public static extern void ComponentVector_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_ComponentVector_size")]
  public static extern uint ComponentVector_size(HandleRef jarg1);

  /// <summary>
  /// Each delete_ entry point releases the native object behind the handle; afterwards that address
  /// is dangling, so the handle must not be passed to any other entry point and must be deleted at
  /// most once.
  /// </summary>
  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_delete_Component")]
  public static extern void delete_Component(HandleRef jarg1);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_delete_ComponentException")]
  public static extern void delete_ComponentException(HandleRef jarg1);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_delete_ComponentTopology")]
  public static extern void delete_ComponentTopology(HandleRef jarg1);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_delete_ComponentTopologyException")]
  public static extern void delete_ComponentTopologyException(HandleRef jarg1);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_delete_ComponentVector")]
  public static extern void delete_ComponentVector(HandleRef jarg1);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_delete_FrameIdentifier")]
  public static extern void delete_FrameIdentifier(HandleRef jarg1);

  /// <summary>
  /// getFrame returns a native address, while getName returns a managed string and setName sends
  /// one the other way.
  /// </summary>
  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_FrameIdentifier_getFrame")]
  public static extern IntPtr FrameIdentifier_getFrame(HandleRef jarg1);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_FrameIdentifier_getName")]
  public static extern string FrameIdentifier_getName(HandleRef jarg1);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_FrameIdentifier_setName")]
  public static extern void FrameIdentifier_setName(HandleRef jarg1, string jarg2);

  /// <summary>
  /// Each exception type has three constructor overloads: no argument, a message string, or another
  /// exception object's handle.
  /// </summary>
  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_new_ComponentException__SWIG_0")]
  public static extern IntPtr new_ComponentException__SWIG_0();

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_new_ComponentException__SWIG_1")]
  public static extern IntPtr new_ComponentException__SWIG_1(string jarg1);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_new_ComponentException__SWIG_2")]
  public static extern IntPtr new_ComponentException__SWIG_2(HandleRef jarg1);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_new_ComponentTopologyException__SWIG_0")]
  public static extern IntPtr new_ComponentTopologyException__SWIG_0();

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_new_ComponentTopologyException__SWIG_1")]
  public static extern IntPtr new_ComponentTopologyException__SWIG_1(string jarg1);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_new_ComponentTopologyException__SWIG_2")]
  public static extern IntPtr new_ComponentTopologyException__SWIG_2(HandleRef jarg1);

  /// <summary>
  /// The vector constructors come in the same three shapes: no argument, another vector's handle,
  /// or an int.
  /// </summary>
  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_new_ComponentVector__SWIG_0")]
  public static extern IntPtr new_ComponentVector__SWIG_0();

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_new_ComponentVector__SWIG_1")]
  public static extern IntPtr new_ComponentVector__SWIG_1(HandleRef jarg1);

  [DllImport("kcomponent", EntryPoint="CSharp_kcomponent_new_ComponentVector__SWIG_2")]
  public static extern IntPtr new_ComponentVector__SWIG_2(int jarg1);
}

}
