/*
 * Wraps a native settings object through SWIG P/Invoke calls. Each property getter and setter
 * forwards to a kplanPINVOKE function with the held handle, then rethrows any exception the native
 * side left pending. The public constructor allocates a native object that this wrapper owns,
 * while the internal constructor wraps an existing pointer with the ownership it is given.
 * Dispose, the finalizer and swigRelease share swigCPtr and swigCMemOwn, so the native object is
 * deleted at most once, and only by an owning wrapper.
 */
namespace LANDALIA.klib.kplan {
   using System;
   using System.Runtime.InteropServices;
   
   /// <summary>
   ///     <br><b>Description</b><br>
   ///     PlanSettings holds the settings for the planners to use. If any parameter is negative, the default setting is used </br>
   /// </summary>
   public class PlanSettings : System.IDisposable {
      /// <summary>
      /// HandleRef keeps this wrapper reachable while a native call runs. After disposal it holds a
      /// zero pointer, and later property calls pass that zero pointer to native code.
      /// </summary>
      private global::System.Runtime.InteropServices.HandleRef swigCPtr;
      /// <summary>
      /// When true, Dispose deletes the native object. Protected, so derived wrappers can read it.
      /// </summary>
      protected bool swigCMemOwn;

      /// <summary>
      /// With cMemoryOwn false, this wrapper never deletes the native object.
      /// </summary>
      internal PlanSettings(global::System.IntPtr cPtr, bool cMemoryOwn) {
         swigCMemOwn = cMemoryOwn;
         swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
      }

      /// <summary>
      /// Null gives a zero handle, so native calls receive a null pointer instead of failing in
      /// managed code.
      /// </summary>
      internal static global::System.Runtime.InteropServices.HandleRef getCPtr(PlanSettings obj) {
         return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
      }

      /// <summary>
      /// Hands native ownership to the caller. The flag is cleared before Dispose, so Dispose only
      /// zeroes the handle and skips the delete, and the saved pointer is returned. It throws if
      /// this wrapper does not own the memory.
      /// </summary>
      internal static global::System.Runtime.InteropServices.HandleRef swigRelease(PlanSettings obj) {
         if (obj != null) {
           if (!obj.swigCMemOwn)
             throw new global::System.ApplicationException("Cannot release ownership as memory is not owned");
           // Saved first because Dispose replaces swigCPtr with a zero handle.
           global::System.Runtime.InteropServices.HandleRef ptr = obj.swigCPtr;
           obj.swigCMemOwn = false;
           obj.Dispose();
           return ptr;
         } else {
           return new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
         }
      }

      /// <summary>
      /// Runs only when Dispose was never called, and takes the same release path.
      /// </summary>
      ~PlanSettings() {
          Dispose(false);
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Calling this explicitly is required due to how the memory system works</br>
      /// </summary>
      public void Dispose() {
          Dispose(true);
          // The native memory is already released, so finalization would only repeat a no-op.
          global::System.GC.SuppressFinalize(this);
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Typically, this function is not called explicitly as Dispose is doing this</br>
      /// </summary>
      protected virtual void Dispose(bool disposing) {
        // The lock serializes concurrent Dispose calls. The flag is cleared before the delete and
        // the handle is then zeroed, so a second call skips both steps.
        lock(this) {
          if(swigCPtr.Handle != global::System.IntPtr.Zero) {
            if (swigCMemOwn) {
              swigCMemOwn = false;
              kplanPINVOKE.delete_PlanSettings(swigCPtr);
            }
            swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
          }
        }
      }

      /// <summary>
      /// No value is cached here; each read and write goes to native memory. Per the class comment,
      /// a negative value selects the default.
      /// </summary>
      public double timeLimit {
        set {
          kplanPINVOKE.PlanSettings_timeLimit_set(swigCPtr, value);
          if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        } 
        get {
          double ret = kplanPINVOKE.PlanSettings_timeLimit_get(swigCPtr);
          if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        } 
      }

      public bool doDirectStartGoalMotionCheck {
        set {
          kplanPINVOKE.PlanSettings_doDirectStartGoalMotionCheck_set(swigCPtr, value);
          if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        } 
        get {
          bool ret = kplanPINVOKE.PlanSettings_doDirectStartGoalMotionCheck_get(swigCPtr);
          if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        } 
      }

      public bool doContinuousMotionChecks {
        set {
          kplanPINVOKE.PlanSettings_doContinuousMotionChecks_set(swigCPtr, value);
          if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        } 
        get {
          bool ret = kplanPINVOKE.PlanSettings_doContinuousMotionChecks_get(swigCPtr);
          if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        } 
      }

      public bool doPostPlanningContinuousMotionCheck {
        set {
          kplanPINVOKE.PlanSettings_doPostPlanningContinuousMotionCheck_set(swigCPtr, value);
          if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        } 
        get {
          bool ret = kplanPINVOKE.PlanSettings_doPostPlanningContinuousMotionCheck_get(swigCPtr);
          if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        } 
      }

      public double discreteResolution {
        set {
          kplanPINVOKE.PlanSettings_discreteResolution_set(swigCPtr, value);
          if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        } 
        get {
          double ret = kplanPINVOKE.PlanSettings_discreteResolution_get(swigCPtr);
          if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        } 
      }

      public bool singleStep {
        set {
          kplanPINVOKE.PlanSettings_singleStep_set(swigCPtr, value);
          if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        } 
        get {
          bool ret = kplanPINVOKE.PlanSettings_singleStep_get(swigCPtr);
          if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
          return ret;
        } 
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>PlanSettings holds the settings for the planners to use. If any parameter is negative, the default setting is used</br>
      /// </summary>
      public PlanSettings() : this(kplanPINVOKE.new_PlanSettings(), true) {
        // By this point this(...) has already stored the owned pointer, so on a thrown exception
        // the finalizer can still release it.
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      }

  }

}
