namespace LANDALIA.klib.kplan {
   using System;
   using System.Runtime.InteropServices;
   
   /// <summary>
   ///     <br>
   ///        Category Motion planning related item 
   ///     </br><p>
   ///     Probabilistic Roadmap planner class
   /// </summary>
   public class PRMPlanner : OMPLAdapter {
      /// <summary>
      /// This is the derived PRMPlanner pointer; the base class holds the upcast OMPLAdapter
      /// pointer separately.
      /// </summary>
      private global::System.Runtime.InteropServices.HandleRef swigCPtr;
      /// <summary>
      /// Separate from the base flag so derived and base native handles are each released exactly
      /// once.
      /// </summary>
      private bool swigCMemOwnDerived;

      /// <summary>
      /// The upcast pointer is always handed to the base class as owned, whatever cMemoryOwn is, so
      /// the base Dispose releases its own reference.
      /// </summary>
      internal PRMPlanner(global::System.IntPtr cPtr, bool cMemoryOwn) : base(kplanPINVOKE.PRMPlanner_SWIGSmartPtrUpcast(cPtr), true) {
        swigCMemOwnDerived = cMemoryOwn;
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
      }

      internal static global::System.Runtime.InteropServices.HandleRef getCPtr(PRMPlanner obj) {
        return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
      }

      /// <summary>
      /// The derived handle is released first and the base after it; both run under the same lock
      /// so a concurrent finalizer cannot interleave.
      /// </summary>
      protected override void Dispose(bool disposing) {
        lock(this) {
          if(swigCPtr.Handle != global::System.IntPtr.Zero) {
            if (swigCMemOwnDerived) {
              swigCMemOwnDerived = false;
              kplanPINVOKE.delete_PRMPlanner(swigCPtr);
            }
            swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
          }
          // Called even when the derived handle is already zero, so the base handle is still
          // cleaned up on a repeated Dispose.
          base.Dispose(disposing);
        }
      }

      /// <summary>
      /// Planner can be specified by: PRMPlanner.Planner.XXX
      /// </summary>
      /// <returns>the planner object</returns>
      public static PRMPlanner createRef(LANDALIA.klib.kkin.KinematicsStructureRefVector robots, BaseStateValidator stateValidator, uint planner) {
        // planner is a raw uint; the Planner enum values are PRM = 0 and PRM_STAR = 1.
        global::System.IntPtr cPtr = kplanPINVOKE.PRMPlanner_createRef__SWIG_0(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), BaseStateValidator.getCPtr(stateValidator), planner);
        // A zero pointer from native creation yields null instead of a wrapper.
        PRMPlanner ret = (cPtr == global::System.IntPtr.Zero) ? null : new PRMPlanner(cPtr, true);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br> Planner can be specified by: PRMPlanner.Planner.XXX </br>
      /// </summary>
      public static PRMPlanner createRef(LANDALIA.klib.kkin.KinematicsStructureRefVector robots, BaseStateValidator stateValidator) {
        // Without a planner argument the native side picks its default planner.
        global::System.IntPtr cPtr = kplanPINVOKE.PRMPlanner_createRef__SWIG_1(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), BaseStateValidator.getCPtr(stateValidator));
        PRMPlanner ret = (cPtr == global::System.IntPtr.Zero) ? null : new PRMPlanner(cPtr, true);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>The KinematicsStructure pointer inputs and its kinematic constraint must match!</br><p>
      /// <VALUE Name="robot">Kinematics Structure of robot for which the path should be planned. Only have to be defined if the robot has motion capabilities. (directly connected to flange)</VALUE><p>
      /// <VALUE Name="stateValidator">the state validator constraint</VALUE><p>
      /// <VALUE Name="motionValidator">the motion validator constraint</VALUE><p>
      /// <VALUE Name="planner">the planner algorithm to use</VALUE></p>
      /// 
      /// </summary>
      public static PRMPlanner createRef(LANDALIA.klib.kkin.KinematicsStructureRefVector robots, BaseStateValidator stateValidator, BaseMotionValidator motionValidator, uint planner) {
        // The robot pointers and their kinematic constraint must match, or native creation may
        // fail and an exception will be rethrown below.
        global::System.IntPtr cPtr = kplanPINVOKE.PRMPlanner_createRef__SWIG_2(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), BaseStateValidator.getCPtr(stateValidator), BaseMotionValidator.getCPtr(motionValidator), planner);
        PRMPlanner ret = (cPtr == global::System.IntPtr.Zero) ? null : new PRMPlanner(cPtr, true);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>The KinematicsStructure pointer inputs and its kinematic constraint must match! Planner can be specified by: PRMPlanner.Planner.XXX</br>
      /// </summary>
      public static PRMPlanner createRef(LANDALIA.klib.kkin.KinematicsStructureRefVector robots, BaseStateValidator stateValidator, BaseMotionValidator motionValidator) {
        global::System.IntPtr cPtr = kplanPINVOKE.PRMPlanner_createRef__SWIG_3(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), BaseStateValidator.getCPtr(stateValidator), BaseMotionValidator.getCPtr(motionValidator));
        PRMPlanner ret = (cPtr == global::System.IntPtr.Zero) ? null : new PRMPlanner(cPtr, true);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Planner can be specified by: PRMPlanner.Planner.XXX</br>
      /// </summary>
      public static PRMPlanner createRef(LANDALIA.klib.kkin.KinematicsStructure robot, BaseStateValidator stateValidator, uint planner) {
        global::System.IntPtr cPtr = kplanPINVOKE.PRMPlanner_createRef__SWIG_4(LANDALIA.klib.kkin.KinematicsStructure.getCPtr(robot), BaseStateValidator.getCPtr(stateValidator), planner);
        PRMPlanner ret = (cPtr == global::System.IntPtr.Zero) ? null : new PRMPlanner(cPtr, true);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Planner can be specified by: PRMPlanner.Planner.XXX</br>
      /// </summary>
      public static PRMPlanner createRef(LANDALIA.klib.kkin.KinematicsStructure robot, BaseStateValidator stateValidator) {
        global::System.IntPtr cPtr = kplanPINVOKE.PRMPlanner_createRef__SWIG_5(LANDALIA.klib.kkin.KinematicsStructure.getCPtr(robot), BaseStateValidator.getCPtr(stateValidator));
        PRMPlanner ret = (cPtr == global::System.IntPtr.Zero) ? null : new PRMPlanner(cPtr, true);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Planner can be specified by: PRMPlanner.Planner.XXX</br>
      /// </summary>
      public static PRMPlanner createRef(LANDALIA.klib.kkin.KinematicsStructure robot, BaseStateValidator stateValidator, BaseMotionValidator motionValidator, uint planner) {
        global::System.IntPtr cPtr = kplanPINVOKE.PRMPlanner_createRef__SWIG_6(LANDALIA.klib.kkin.KinematicsStructure.getCPtr(robot), BaseStateValidator.getCPtr(stateValidator), BaseMotionValidator.getCPtr(motionValidator), planner);
        PRMPlanner ret = (cPtr == global::System.IntPtr.Zero) ? null : new PRMPlanner(cPtr, true);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Planner can be specified by: PRMPlanner.Planner.XXX</br>
      /// </summary>
      public static PRMPlanner createRef(LANDALIA.klib.kkin.KinematicsStructure robot, BaseStateValidator stateValidator, BaseMotionValidator motionValidator) {
        global::System.IntPtr cPtr = kplanPINVOKE.PRMPlanner_createRef__SWIG_7(LANDALIA.klib.kkin.KinematicsStructure.getCPtr(robot), BaseStateValidator.getCPtr(stateValidator), BaseMotionValidator.getCPtr(motionValidator));
        PRMPlanner ret = (cPtr == global::System.IntPtr.Zero) ? null : new PRMPlanner(cPtr, true);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>The KinematicsStructure pointer inputs and its kinematic constraint must match!</br><p>
      /// <VALUE Name="robots">Kinematics Structure Vector of robots for which the path should be planned.</VALUE><p>
      /// <VALUE Name="stateValidator">the state validator constraint</VALUE><p>
      /// <VALUE Name="planner">the planner algorithm to use</VALUE></p>
      /// 
      /// </summary>
      public PRMPlanner(LANDALIA.klib.kkin.KinematicsStructureRefVector robots, BaseStateValidator stateValidator, uint planner) : this(kplanPINVOKE.new_PRMPlanner__SWIG_0(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), BaseStateValidator.getCPtr(stateValidator), planner), true) {
        // The base constructor has already stored the pointer, so even if this throws, the
        // finalizer still releases it.
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>The KinematicsStructure pointer inputs and its kinematic constraint must match!<br />
      ///      The Planner constructor without Planner uses a default planner (see Planner enum class).</br><p>
      /// <VALUE Name="robots">Kinematics Structure Vector of robots for which the path should be planned.</VALUE><p>
      /// <VALUE Name="stateValidator">the state validator constraint</VALUE></p>
      /// 
      /// </summary>
      public PRMPlanner(LANDALIA.klib.kkin.KinematicsStructureRefVector robots, BaseStateValidator stateValidator) : this(kplanPINVOKE.new_PRMPlanner__SWIG_1(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), BaseStateValidator.getCPtr(stateValidator)), true) {
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>The KinematicsStructure pointer inputs and its kinematic constraint must match!</br><p>
      /// <VALUE Name="robots">Kinematics Structure Vector of robots for which the path should be planned.</VALUE><p>
      /// <VALUE Name="stateValidator">the state validator constraint</VALUE><p>
      /// <VALUE Name="motionValidator">the motion validator constraint</VALUE><p>
      /// <VALUE Name="planner">the planner algorithm to use</VALUE></p>
      /// 
      /// </summary>
      public PRMPlanner(LANDALIA.klib.kkin.KinematicsStructureRefVector robots, BaseStateValidator stateValidator, BaseMotionValidator motionValidator, uint planner) : this(kplanPINVOKE.new_PRMPlanner__SWIG_2(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), BaseStateValidator.getCPtr(stateValidator), BaseMotionValidator.getCPtr(motionValidator), planner), true) {
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>The KinematicsStructure pointer inputs and its kinematic constraint must match! 
      ///      The Planner constructor without Planner uses a default planner (see Planner enum class). </br>
      /// </summary>
      public PRMPlanner(LANDALIA.klib.kkin.KinematicsStructureRefVector robots, BaseStateValidator stateValidator, BaseMotionValidator motionValidator) : this(kplanPINVOKE.new_PRMPlanner__SWIG_3(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots), BaseStateValidator.getCPtr(stateValidator), BaseMotionValidator.getCPtr(motionValidator)), true) {
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Saves the planning graph as a serialized version in an own file stream.</br><p>
      /// <VALUE Name="filename">the name of the file to which the roadmap will be saved</VALUE></p>
      /// 
      /// </summary>
      ///<returns>1 on success and -1 on failure</returns>
      public int saveRoadmap(string filename) {
        // The result is 1 on success and -1 on failure, so check it; native exceptions still throw
        // instead of returning -1.
        int ret = kplanPINVOKE.PRMPlanner_saveRoadmap(swigCPtr, filename);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Loads the planning graph from an own file stream.</br><p>
      /// <VALUE Name="filename">the name of the file to load from</VALUE></p>
      /// 
      /// </summary>
      ///<returns>1 on success and -1 on failure</returns>
      public int loadRoadmap(string filename) {
        // A result of -1 means the roadmap was not loaded; the counts then reflect whatever
        // roadmap was already in place.
        int ret = kplanPINVOKE.PRMPlanner_loadRoadmap(swigCPtr, filename);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Constructs a roadmap in advance before a query is done. This is optional and not every planner supports roadmap construction.
      /// No problem definition necessary. <br />
      ///      StepWidth will be ignored and state space will be discretized as defined in e.g. Robot::discretize().</br><p>
      /// <VALUE Name="settings">PlanSettings settimgs (with StepWidth ignored) which expects an existing planner here.</VALUE></p>
      /// 
      /// </summary>
      public void constructRoadmap(PlanSettings settings) {
        // The StepWidth in settings is ignored here; discretization comes from the robot
        // definition.
        kplanPINVOKE.PRMPlanner_constructRoadmap(swigCPtr, PlanSettings.getCPtr(settings));
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Returns the number of milestones that are currently in the roadmap.</br>
      /// </summary>
      public uint milestoneCount() {
        // The count is read fresh from native code on every call, so it grows while a roadmap is
        // being constructed.
        uint ret = kplanPINVOKE.PRMPlanner_milestoneCount(swigCPtr);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Returns the number of edges in the roadmap.</br>
      /// </summary>
      public uint edgeCount() {
        uint ret = kplanPINVOKE.PRMPlanner_edgeCount(swigCPtr);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Gets the maximum number of nearest neighbors.</br>
      /// </summary>
      public uint getMaxNearestNeighbors() {
        uint ret = kplanPINVOKE.PRMPlanner_getMaxNearestNeighbors(swigCPtr);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      ///<summary>
      /// <br><b>Description</b><br>Static planner IDs</br>
      /// 
      /// </summary>
      public enum Planner {
        PRM,
        PRM_STAR
      }

  }

}
