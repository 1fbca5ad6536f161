/*
 * Wraps a native termination condition that a managed subclass can extend by overriding eval.
 * After the native object is created, the constructor uses reflection to check whether the runtime
 * type overrides eval. If it does, a delegate is registered with the native side so native
 * evaluations can call the managed override; otherwise a null delegate is registered. Ownership,
 * disposal and pending-exception handling follow the same pattern as the other planner wrappers.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

public class PlannerTerminationCondition : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  /// <summary>
  /// Held in a field so the delegate given to native code stays reachable and is not
  /// garbage-collected while native code may still call it. It stays null when eval is not
  /// overridden.
  /// </summary>
  private SwigDelegatePlannerTerminationCondition_0 swigDelegate0;

  internal PlannerTerminationCondition(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PlannerTerminationCondition obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clears ownership before Dispose so the native object survives, then returns its handle; throws
  /// if the wrapper is not the owner.
  /// </summary>
  internal static HandleRef swigRelease(PlannerTerminationCondition obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~PlannerTerminationCondition() {
    Dispose(false);
  }

  public void Dispose() {
      Dispose(true);
      global::System.GC.SuppressFinalize(this);
    }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kplanPINVOKE.delete_PlannerTerminationCondition(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Connecting must come after the native object exists, because SwigDirectorConnect passes this
  /// object's handle.
  /// </summary>
  public PlannerTerminationCondition(double maxSeconds) : this(kplanPINVOKE.new_PlannerTerminationCondition(maxSeconds), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    SwigDirectorConnect();
  }

  public virtual bool eval() {
    // Picks one of two native entry points depending on whether the runtime type overrides eval.
    bool ret = (SwigDerivedClassHasMethod("eval", swigMethodTypes0)) ? kplanPINVOKE.PlannerTerminationCondition_evalSwigExplicitPlannerTerminationCondition(swigCPtr) : kplanPINVOKE.PlannerTerminationCondition_eval(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double getMaxSeconds() {
    double ret = kplanPINVOKE.PlannerTerminationCondition_getMaxSeconds(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void reset() {
    kplanPINVOKE.PlannerTerminationCondition_reset(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("eval", swigMethodTypes0))
      swigDelegate0 = new SwigDelegatePlannerTerminationCondition_0(SwigDirectorMethodeval);
    kplanPINVOKE.PlannerTerminationCondition_director_connect(swigCPtr, swigDelegate0);
  }

  /// <summary>
  /// Scans the runtime type's public and non-public instance methods for one with the given name
  /// and exactly the given parameter types that is virtual, declared in a subclass, and not the
  /// original declaration. For a subclass overriding eval(), the MethodInfo is declared by the
  /// subclass while GetBaseDefinition points to PlannerTerminationCondition, so the result is true.
  /// Without an override, eval is declared by PlannerTerminationCondition itself, which is not its
  /// own subclass, so the result is false.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    MethodInfo[] candidates = this.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
    foreach (MethodInfo methodInfo in candidates) {
      if (methodInfo.DeclaringType == null || methodInfo.Name != methodName)
        continue;
      ParameterInfo[] parameters = methodInfo.GetParameters();
      if (parameters.Length != methodTypes.Length)
        continue;
      bool parametersMatch = true;
      for (int i = 0; i < parameters.Length; i++) {
        if (parameters[i].ParameterType != methodTypes[i]) {
          parametersMatch = false;
          break;
        }
      }
      bool hasDerivedMethod = parametersMatch && methodInfo.IsVirtual
        && methodInfo.DeclaringType.IsSubclassOf(typeof(PlannerTerminationCondition))
        && methodInfo.DeclaringType != methodInfo.GetBaseDefinition().DeclaringType;
      if (hasDerivedMethod)
        return true;
    }
    return false;
  }

  /// <summary>
  /// Target of the registered delegate; the call is virtual, so it reaches the subclass override.
  /// </summary>
  private bool SwigDirectorMethodeval() {
    return eval();
  }

  public delegate bool SwigDelegatePlannerTerminationCondition_0();

  /// <summary>
  /// Empty parameter list, matching the parameterless eval.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] {  };
}
}
