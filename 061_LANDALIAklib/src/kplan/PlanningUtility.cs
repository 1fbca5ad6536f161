namespace LANDALIA.klib.kplan {
   using System;
   using System.Runtime.InteropServices;
   
   ///<summary>
   ///  <br><B>Category</B> Motion optimization related item</br> 
   /// 
   ///  PlanningUtility is a class providing majorly functionalities, that are useful during movement planning.
   ///  It offers a set of static functions that can be used for common problems.
   /// 
   /// 
   /// </summary>
   public class PlanningUtility : System.IDisposable {
      /// <summary>
      /// HandleRef keeps this wrapper reachable for as long as a native call that uses it is
      /// running.
      /// </summary>
      private global::System.Runtime.InteropServices.HandleRef swigCPtr;
      /// <summary>
      /// Protected so derived wrappers can share ownership state; it decides whether Dispose
      /// deletes the native object.
      /// </summary>
      protected bool swigCMemOwn;

      internal PlanningUtility(global::System.IntPtr cPtr, bool cMemoryOwn) {
         swigCMemOwn = cMemoryOwn;
         swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
      }

      internal static global::System.Runtime.InteropServices.HandleRef getCPtr(PlanningUtility obj) {
         return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
      }

      /// <summary>
      /// Transfers ownership of the native object to the caller: the wrapper is disposed without
      /// deleting it, and the raw handle is returned.
      /// </summary>
      internal static global::System.Runtime.InteropServices.HandleRef swigRelease(PlanningUtility obj) {
         if (obj != null) {
           // A wrapper that does not own its memory cannot hand ownership on, so this throws
           // rather than returning a pointer someone else frees.
           if (!obj.swigCMemOwn)
             throw new global::System.ApplicationException("Cannot release ownership as memory is not owned");
           global::System.Runtime.InteropServices.HandleRef ptr = obj.swigCPtr;
           // Ownership is cleared before Dispose, so Dispose only zeroes the handle and leaves the
           // native object alive for the new owner.
           obj.swigCMemOwn = false;
           obj.Dispose();
           return ptr;
         } else {
           // A null wrapper releases to a zero handle instead of throwing.
           return new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
         }
      }

      ~PlanningUtility() {
          Dispose(false);
      }

      /// <summary>
      /// <br><b>Description</b><br> Calling this explicitly is required due to how the memory system works</br>
      /// </summary>
      public void Dispose() {
          Dispose(true);
          global::System.GC.SuppressFinalize(this);
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Typically, this function is not called explicitly as Dispose is doing this</br>
      /// </summary>
      protected virtual void Dispose(bool disposing) {
        // Serializes Dispose against the finalizer so the native delete runs at most once.
        lock(this) {
          if(swigCPtr.Handle != global::System.IntPtr.Zero) {
            if (swigCMemOwn) {
              swigCMemOwn = false;
              // Runs only for owned memory; borrowed pointers are just dropped.
              kplanPINVOKE.delete_PlanningUtility(swigCPtr);
            }
            swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
          }
        }
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Creates a simple KinematicsStructure of one prismatic axis.</br><p>
      /// <VALUE Name="linkDiameter">the diameter of the link that moved by the prismatic axis</VALUE><p>
      /// <VALUE Name="linkLength">the length of the link that moved by the prismatic axis</VALUE></p>
      /// 
      /// </summary>
      ///<returns>a new robot kinematics structure</returns>
      public static LANDALIA.klib.kkin.KinematicsStructure createOneAxesRobot(double linkDiameter, double linkLength) {
        global::System.IntPtr cPtr = kplanPINVOKE.PlanningUtility_createOneAxesRobot(linkDiameter, linkLength);
        // Each result is newly created and owned by the returned wrapper, so the caller must
        // dispose it; a zero pointer gives null.
        LANDALIA.klib.kkin.KinematicsStructure ret = (cPtr == global::System.IntPtr.Zero) ? null : new LANDALIA.klib.kkin.KinematicsStructure(cPtr, true);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Creates a simple KinematicsStructure of two prismatic axis.</br><p>
      /// <VALUE Name="linkDiameter">the diameter of the link that moved by the prismatic axis</VALUE><p>
      /// <VALUE Name="linkLength">the length of the link that moved by the prismatic axis</VALUE></p>
      /// 
      /// </summary>
      ///<returns>a new robot kinematics structure</returns>
      public static LANDALIA.klib.kkin.KinematicsStructure createTwoAxesRobot(double linkDiameter, double linkLength) {
        global::System.IntPtr cPtr = kplanPINVOKE.PlanningUtility_createTwoAxesRobot(linkDiameter, linkLength);
        LANDALIA.klib.kkin.KinematicsStructure ret = (cPtr == global::System.IntPtr.Zero) ? null : new LANDALIA.klib.kkin.KinematicsStructure(cPtr, true);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Creates a simple KinematicsStructure of three prismatic axis.</br><p>
      /// <VALUE Name="linkDiameter">the diameter of the link that moved by the prismatic axis</VALUE><p>
      /// <VALUE Name="linkLength">the length of the link that moved by the prismatic axis</VALUE></p>
      /// 
      /// </summary>
      ///<returns>a new robot kinematics structure</returns>
      public static LANDALIA.klib.kkin.KinematicsStructure createThreeAxesRobot(double linkDiameter, double linkLength) {
        global::System.IntPtr cPtr = kplanPINVOKE.PlanningUtility_createThreeAxesRobot(linkDiameter, linkLength);
        LANDALIA.klib.kkin.KinematicsStructure ret = (cPtr == global::System.IntPtr.Zero) ? null : new LANDALIA.klib.kkin.KinematicsStructure(cPtr, true);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Creates a simple KinematicsStructure of a prismatic axis.</br><p>
      /// <VALUE Name="linkDiameter">the diameter of the link that moved by the prismatic axis</VALUE><p>
      /// <VALUE Name="linkLength">the length of the link that moved by the prismatic axis</VALUE></p>
      /// 
      /// </summary>
      ///<returns>a new robot kinematics structure</returns>
      public static LANDALIA.klib.kkin.KinematicsStructure createOnePrismaticJointRobot(double linkDiameter, double linkLength) {
        global::System.IntPtr cPtr = kplanPINVOKE.PlanningUtility_createOnePrismaticJointRobot(linkDiameter, linkLength);
        LANDALIA.klib.kkin.KinematicsStructure ret = (cPtr == global::System.IntPtr.Zero) ? null : new LANDALIA.klib.kkin.KinematicsStructure(cPtr, true);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Checks a path for collisions, by discretizing it with the given step width and checking every point for collisions with the given robots.</br><p>
      /// <VALUE Name="robot">Robot kinematic structure</VALUE><p>
      /// <VALUE Name="distChecker">Instance of distance checker</VALUE><p>
      /// <VALUE Name="path">The path</VALUE><p>
      /// <VALUE Name="stepwidth">the step width used for discretization</VALUE></p>
      /// 
      /// </summary>
      ///<returns>bool collision between robots and environment</returns>
      public static bool checkDiscretizedCollisions(LANDALIA.klib.kkin.KinematicsStructure robot, LANDALIA.klib.kdist.BaseDistanceCalculator distChecker, Path path, double stepwidth) {
        // The return value means a collision was found between the robot and the environment at
        // some discretized point along the path.
        bool ret = kplanPINVOKE.PlanningUtility_checkDiscretizedCollisions(LANDALIA.klib.kkin.KinematicsStructure.getCPtr(robot), LANDALIA.klib.kdist.BaseDistanceCalculator.getCPtr(distChecker), Path.getCPtr(path), stepwidth);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Checks a path for violated constraints, by discretizing it with the given step width and checking every point for violated constraints .</br><p>
      /// <VALUE Name="robot">Robot kinematic structure</VALUE><p>
      /// <VALUE Name="contraints">Constraint to be checked, possible values are:<br />- "TCPinZcc"<br />- "NoSelfCollision"<br />- "NoCollision"</VALUE><p>
      /// <VALUE Name="path">The path</VALUE><p>
      /// <VALUE Name="stepwidth">the step width used for discretization</VALUE></p>
      /// 
      /// </summary>
      ///<returns>bool if conststraints are violated (false) or not (true)</returns>
      public static bool checkDiscretizedConstraints(LANDALIA.klib.kkin.KinematicsStructure robot, SWIGTYPE_p_std__vectorT_std__shared_ptrT_landalia__klib__kplan__BinaryConstraint_t_t contraints, Path path, double stepwidth) {
        // Here true means no constraint is violated, which is the opposite sense of
        // checkDiscretizedCollisions, where true means a collision.
        bool ret = kplanPINVOKE.PlanningUtility_checkDiscretizedConstraints(LANDALIA.klib.kkin.KinematicsStructure.getCPtr(robot), SWIGTYPE_p_std__vectorT_std__shared_ptrT_landalia__klib__kplan__BinaryConstraint_t_t.getCPtr(contraints), Path.getCPtr(path), stepwidth);
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Checks if two robot kinematic structure vectors are consistent regarding their individual Planning Space robots according to the following two conditions:</br><p />
      ///      1. Either all robots have the same Planning Space Robot.
      ///      2. Or each robots must have a valid planning space robot of its set, that is part of the other's set.
      ///      <br />@returns consistency bool</p>
      /// 
      /// </summary>
      public static bool checkRobotsConsistency(LANDALIA.klib.kkin.KinematicsStructureRefVector robots1, LANDALIA.klib.kkin.KinematicsStructureRefVector robots2) {
        // Consistent if all robots share one Planning Space robot, or each robot has a valid
        // planning space robot that is part of the other set.
        bool ret = kplanPINVOKE.PlanningUtility_checkRobotsConsistency(LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots1), LANDALIA.klib.kkin.KinematicsStructureRefVector.getCPtr(robots2));
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Checks the consistency of two binary constraints.
      /// The robots of the given constraints are checked for consistency with checkRobotSetsConsistency and must fulfill the following conditions:</br><p />
      ///      1. no duplicate robots in a set
      ///      2. Representative Robots and Kinematics Structure Pointer are consisted.
      ///      @returns consistency bool</p>
      /// 
      /// </summary>
      public static bool checkConstraintsRobotsConsistency(BinaryConstraint constraint1, BinaryConstraint constraint2) {
        // Besides set consistency, duplicate robots within a set and mismatched representative
        // robots make the result false.
        bool ret = kplanPINVOKE.PlanningUtility_checkConstraintsRobotsConsistency__SWIG_0(BinaryConstraint.getCPtr(constraint1), BinaryConstraint.getCPtr(constraint2));
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// 
      /// <br><b>Description</b><br>Checks the consistency of binary constraint vector entries.
      /// The robots of the two constraints which are compared, are checked for consistency with checkRobotSetsConsistency, espcially:</br><p />
      ///      2. Representative Robots and Kinematics Structure Pointer are consisted.
      ///      @returns consistency bool</p>
      /// 
      /// </summary>
      public static bool checkConstraintsRobotsConsistency(SWIGTYPE_p_std__vectorT_std__shared_ptrT_landalia__klib__kplan__BinaryConstraint_t_t constraints) {
        // Compares the constraints in the vector with each other using the same robot-consistency
        // rules as the two-constraint overload.
        bool ret = kplanPINVOKE.PlanningUtility_checkConstraintsRobotsConsistency__SWIG_1(SWIGTYPE_p_std__vectorT_std__shared_ptrT_landalia__klib__kplan__BinaryConstraint_t_t.getCPtr(constraints));
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }

      /// <summary>
      /// <br><b>Description</b><br>The class PlanningUtility represents a set of useful static functions that can be used by planners</br>
      /// </summary>
      public PlanningUtility() : this(kplanPINVOKE.new_PlanningUtility(), true) {
        if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
      }

  }

}
