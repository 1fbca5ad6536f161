namespace LANDALIA.klib.kplan {
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Base class for planners.
    /// </summary>
    public class PlannerBase : IDisposable {
        private global::System.Runtime.InteropServices.HandleRef swigCPtr;
        private bool swigCMemOwnBase;

        /// <summary>
        /// cMemoryOwn decides whether Dispose deletes the native object. Wrappers created with
        /// false only borrow it.
        /// </summary>
        internal PlannerBase(global::System.IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwnBase = cMemoryOwn;
            swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
        }

        /// <summary>
        /// A null wrapper is turned into a zero handle instead of throwing, so null reaches the
        /// native side as a null pointer.
        /// </summary>
        internal static global::System.Runtime.InteropServices.HandleRef getCPtr(PlannerBase obj) {
            return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
        }

        ~PlannerBase() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Possible result codes for the planning
        /// </summary>
        public enum PLANNER_RESULT_CODE {
            OK = 0,
            NO_START_CONFIG = -1,
            NO_GOAL_CONFIG = -2,
            NO_LIMITS_GIVEN = -3,
            DIM_MISMATCH = -4,
            START_VIOLATES_LIMITS = -5,
            GOAL_VIOLATES_LIMITS = -6,
            START_IN_COLLISION = -7,
            GOAL_IN_COLLISION = -8,
            START_AND_GOAL_IN_COLLISION = -9,
            START_VIOLATES_CONSTRAINT = -10,
            GOAL_VIOLATES_CONSTRAINT = -11,
            TIMEOUT = -12,
            RESOURCE_LIMIT_REACHED = -13,
            NOT_CONTINUOUSLY_COLLISION_FREE = -14,
            APPROXIMATE_SOLUTION = -15,
            CRASH = -16,
            ABORT = -17,
            UNKNOWN = -18,
            ONLY_DISCRETE_COLLISION_FREE = -19,
            // Names of the kLib modules (209).
            PRC_SUCCESS = OK,
            PRC_TIME_LIMIT_EXCEEDED = TIMEOUT,
        }

        /// <summary>
        /// disposing is not checked, because the same native cleanup is needed from both Dispose
        /// and the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            // Locking makes Dispose from user code and from the finalizer thread run one at a
            // time. Together with clearing the ownership flag first, this means the native object
            // is deleted at most once.
            lock(this) {
                if (swigCPtr.Handle != global::System.IntPtr.Zero) {
                    if (swigCMemOwnBase) {
                        swigCMemOwnBase = false;
                        kplanPINVOKE.delete_PlannerBase(swigCPtr);
                    }
                    // The handle is zeroed even when this wrapper does not own the memory, so
                    // later calls pass a null pointer instead of a possibly stale one.
                    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// Plans a joint configuration based on the start configuration and all goal configurations.
        /// </summary>
        /// <param name="solutions">vector of plannerPaths, empty if no solution was found.</param>
        /// <param name="planSettings">settings for the planning process</param>
        /// <returns>PLANNER_RESULT_CODE</returns>
        public int plan(klib.kplan.PathVector solutions, klib.kplan.PlanSettings planSettings) {
            // The result is returned as a plain int rather than PLANNER_RESULT_CODE, so compare it
            // against the enum by casting. Zero means OK and every failure is negative.
            int ret = kplanPINVOKE.PlannerBase_plan(swigCPtr, klib.kplan.PathVector.getCPtr(solutions), klib.kplan.PlanSettings.getCPtr(planSettings));
            // A failure reported by the native side is stored as pending during the call and
            // rethrown here, so the result code is returned only when the native call completed
            // without raising.
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Sets the starting configuration for the planning process.
        /// </summary>
        public virtual void setStartConfig(Config start) {
            kplanPINVOKE.PlannerBase_setStartConfig(swigCPtr, Config.getCPtr(start));
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Returns the start configuration for the planning process.
        /// </summary>
        /// <returns>start configuration as Config</returns>
        public virtual Config getStartConfig() {
            // The returned Config does not own its native memory (false), so disposing it never
            // frees the planner's start configuration. It stays valid only while this planner is
            // alive and not disposed.
            Config ret = new Config(kplanPINVOKE.PlannerBase_getStartConfig(swigCPtr), false);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Adds a configuration as a goal for the next plan calculation.
        /// </summary>
        public virtual void addGoalConfig(Config goal) {
            kplanPINVOKE.PlannerBase_addGoalConfig(swigCPtr, Config.getCPtr(goal));
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Returns the vector of goal configurations.
        /// </summary>
        /// <returns>ConfigVector</returns>
        public virtual ConfigVector getGoals() {
            // The vector wraps the planner's own goal list without ownership. It is valid only
            // while this planner is alive, and clearGoals or reset may change what it refers to.
            ConfigVector ret = new ConfigVector(kplanPINVOKE.PlannerBase_getGoals(swigCPtr), false);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Removes all goal configurations from the vector of goal configurations.
        /// </summary>
        public virtual void clearGoals() {
            kplanPINVOKE.PlannerBase_clearGoals(swigCPtr);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Get the lower limits of the configuration space the planner works with.
        /// </summary>
        /// <returns>Config</returns> 
        public Config getLowerLimits() {
            // Like the start configuration, the limits are wrapped without ownership and must not
            // be used after this planner is disposed.
            Config ret = new Config(kplanPINVOKE.PlannerBase_getLowerLimits(swigCPtr), false);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Get the upper limits of the configuration space the planner works with.
        /// </summary>
        /// <returns>Config</returns> 
        public Config getUpperLimits() {
            Config ret = new Config(kplanPINVOKE.PlannerBase_getUpperLimits(swigCPtr), false);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Translates a planner result code to a string representation
        /// </summary>
        /// <returns>string containing the name of the error</returns>
        public string errorToString(int errorCode) {
            // Only the names known to the native side are returned. Any int may be passed,
            // including values outside PLANNER_RESULT_CODE.
            string ret = kplanPINVOKE.PlannerBase_errorToString(swigCPtr, errorCode);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// The time taken by the last planning process.
        /// </summary>
        /// <returns>double</returns>
        public double getQueryTime() {
            double ret = kplanPINVOKE.PlannerBase_getQueryTime(swigCPtr);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Resets all data structures.
        /// </summary>
        public void reset() {
            kplanPINVOKE.PlannerBase_reset(swigCPtr);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }
    }
}
