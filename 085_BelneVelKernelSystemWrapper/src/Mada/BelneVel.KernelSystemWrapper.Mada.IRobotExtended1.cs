using System;
using System.Collections;
using System.Collections.Generic;
using BelneVel.KernelSystemWrapper.Math;

namespace BelneVel.KernelSystemWrapper.Mada
{
    /// <summary>
    /// Adds limits, friction, per-link loads and MADA parameters. Many getters take a one-element
    /// array as their output slot, e.g. pVel[0] receives the value.
    /// </summary>
    public interface IRobotExtended1 : IRobot
    {
        #region configuration and setting of the mada, base and tool
        /// <summary>
        /// clears the messages of the messages list.
        /// </summary>
        /// <returns>RobotReturnType object</returns>
        ROBOT_RETURN_TYPE ClearAllMessages();

        /// <returns>
        /// the current KrcMessages from the surrogate in case of errors in the model.
        /// no KrcMessage object inside.
        /// </returns>
        ArrayList GetAllMessages();

        /// <param name="axIdx">index of the axis (0...ROBAXNUM-1)</param>
        /// <returns>the minimal joint limit from the mada file.</returns>
        double GetJointLimitMin(int axIdx);

        /// <param name="axIdx">index of the axis (0...ROBAXNUM-1)</param>
        /// <returns>the maximal joint limit from the mada file.</returns>
        double GetJointLimitMax(int axIdx);

        /// <summary>
        /// returns the robots static friction.
        /// @see void getViscoseFriction(ArrayList rv);
        /// </summary>
        /// <param name="rh">static friction</param>
        void GetStaticFriction(double[] rh);
        /// <summary>
        /// Overload that takes joint velocities qd into account.
        /// </summary>
        void GetStaticFriction(double[] qd, double[] rh);

        /// <summary>
        /// returns the robots viscose friction.
        /// @see void getStaticFriction(ArrayList rh);
        /// </summary>
        /// <param name="rv">floats are set.</param>
        void GetViscoseFriction(double[] rv);

        /// <summary>
        /// this method returns the load of A1. If A1 has no valid data (all data = 0) the default load is set to the robot.
        /// remark: calculations like gravitation torques need a valid A1 configuration.
        /// </summary>
        /// <param name="loadA1">contains the default load of A1.</param>
        void GetLoadDataA1(Load loadA1);
        /// <summary>
        /// this method returns the load of A2. If A2 has no valid data (all data = 0) the default load is set to the robot.
        /// remark: calculations like gravitation torques need a valid A2 configuration.
        /// </summary>
        /// <param name="loadA2">contains the default load of A2.</param>
        void GetLoadDataA2(Load loadA2);
        /// <summary>
        /// this method returns the load of A3. If A3 has no valid data (all data = 0) the default load is set to the robot.
        /// remark: calculations like gravitation torques need a valid A3 configuration.
        /// </summary>
        /// <param name="loadA3">contains the default load of A3.</param>
        void GetLoadDataA3(Load loadA3);

        /// <summary>
        /// @see void setAko(double[] ako);.
        /// "Ko" is a german word for "cog" because the orientation is zero inchloading the robot.
        /// We only use the rotation part of the matrix, which we call "orientation", because we interprete the mathematical variables not related to the initial configuration.
        /// AKO describes the relation between A3 (mechanic) and KS (coupled axes of A5 and A6)
        /// ako: "double[3][3]" - here: double[]
        /// </summary>
        /// <param name="ako">orientation of A3-KS transformation.</param>
        void GetAko(double[] ako);

        /// <summary>
        /// It calculates the CBS parameter for a collision detection implementation.
        /// r, l, A, V0, P0, P1, SIGN, K0, kappa, C, F1
        /// @see void CBS (double[] q, double[] cbsTorque);
        /// </summary>
        void GetCBSModel(double[] r, double[] l, double[] A, double[] V0, double[] P0, double[] P1, double[] SIGN, double[] K0, double[] kappa, double[] C, double[] F1);

        #endregion

        #region get infos

        /// <returns>return the default interpolation cycle from mada file.</returns>
        double GetInterpolationCycle();

        /// <returns>get the number of active axis.</returns>
        int GetActiveAxis();

        /// <returns>the current tool.</returns>
        IFrame GetTool();

        /// <summary>
        /// <para>WARNING: THIS IMPLEMENTATION IS NOT CM KSW API [2]!</para> 
        /// 
        /// Specifies the orientation of the tool to be used when generating trajectories.
        /// </summary>
        /// <see cref="SetToolDirection"/>
        /// <returns>one of ...</returns>
        ToolDirection GetToolDirection();

        /// <returns>the current base.</returns>
        IFrame GetBase();

        /// <returns>
        /// return ipo mode:
        ///  0 = ipo is moving
        ///  1 = ipo is at standstill
        /// -1 incorrect value
        /// </returns>
        int GetIpoMode();

        /// <summary>
        /// this method returns the value of MaxVelCP of Mada.
        /// </summary>
        /// <param name="pVel">contains the value of MaxVelCP of MADA. If MADA not read in, the default load is set to the robot.</param>
        /// <returns>maximum velocity of cartesian position</returns>
        ROBOT_RETURN_TYPE GetMaxVelCP(double[] pVel);

        /// <summary>
        /// this method returns the value of MaxVelOri1 of Mada.
        /// </summary>
        /// <param name="pVel">contains the value of MaxVelOri1 of MADA. If MADA not read in, the default load is set to the robot. </param>
        /// <returns>maximum velocity of orientation</returns>
        ROBOT_RETURN_TYPE GetMaxVelOri1(double[] pVel);

        /// <summary>
        /// this method returns the value of MaxVelOri2 of Mada.
        /// </summary>
        /// <param name="pVel">contains the value of MaxVelOri2 of MADA. If MADA not read in, the default load is set to the robot. </param>
        /// <returns>maximum velocity of orientation.</returns>
        ROBOT_RETURN_TYPE GetMaxVelOri2(double[] pVel);

        /// <summary>
        /// this method returns the value of MaxAccCP of Mada.
        /// </summary>
        /// <param name="pAcc">contains the value of MaxAccCP of MADA. If MADA not read in, the default load is set to the robot.</param>
        /// <returns>maximum acceleration of cartesian position</returns>
        ROBOT_RETURN_TYPE GetMaxAccCP(double[] pAcc);

        /// <summary>
        /// this method returns the value of MaxAccOri1 of Mada.
        /// </summary>
        /// <param name="pAcc">contains the value of MaxAccOri1 of MADA. If MADA not read in, the default load is set to the robot.</param>
        /// <returns>maximum acceleration of oriantation</returns>
        ROBOT_RETURN_TYPE GetMaxAccOri1(double[] pAcc);

        /// <summary>
        /// this method returns the value of MaxAccOri2 of Mada.
        /// </summary>
        /// <param name="pAcc">contains the value of MaxAccOri2 of MADA. If MADA not read in, the default load is set to the robot.</param>
        /// <returns>maximum acceleration of oriantation</returns>
        ROBOT_RETURN_TYPE GetMaxAccOri2(double[] pAcc);

        /// <summary>
        /// this method returns the value of MaxJerkCP of Mada.
        /// </summary>
        /// <param name="pJerk">contains the value of MaxJerkCP of MADA. If MADA not read in, the default load is set to the robot.</param>
        /// <returns>maximum cartesian jerk of cartesian position</returns>
        ROBOT_RETURN_TYPE GetMaxJerkCP(double[] pJerk);

        /// <summary>
        /// this method returns the value of MaxJerkOri of Mada.
        /// </summary>
        /// <param name="pJerk">contains the value of MaxJerkOri of MADA. If MADA not read in, the default load is set to the robot.</param>
        /// <returns>maximum cartesian jerk of orientation</returns>
        ROBOT_RETURN_TYPE GetMaxJerkOri(double[] pJerk);

        /// <summary>
        /// get maximum allowed velocity of active gearbox of actual travel direction.
        /// </summary>
        /// <param name="axIdx">index of the axis (0...ROBAXNUM-1)</param>
        /// <param name="maxVel">max velocity</param>
        /// <returns>max allowed velocity of motor - active gearbox</returns>
        ROBOT_RETURN_TYPE GetMaxMotVelPostRatMotAx(int axIdx, double[] maxVel);

        /// <summary>
        /// the actual velocity of Mada
        /// </summary>
        /// <param name="pVelActMa">contains the actual velocity of MADA. If MADA not read in, the default load is set to the robot.</param>
        /// <returns>return the actual velocity of Mada.</returns>
        ROBOT_RETURN_TYPE GetVelActMa(double[] pVelActMa);

        /// <summary>
        /// get maximum allowed acceleration of active gearbox of actual travel direction.
        /// </summary>
        /// <param name="axIdx">index of the axis (0...ROBAXNUM-1)</param>
        /// <param name="maxAcc">max acceleration</param>
        /// <returns>maximum allowed acceleration of motor - active gearbox.</returns>
        ROBOT_RETURN_TYPE GetMaxMotAccPostRatMotAx(int axIdx, double[] maxAcc);

        /// <summary>
        /// the actual acceleration of Mada.
        /// </summary>
        /// <param name="pAccActMa">contains the actual acceleration of MADA. If MADA not read in, the default load is set to the robot.</param>
        /// <returns>return the actual acceleration.</returns>
        ROBOT_RETURN_TYPE GetAccActMa(double[] pAccActMa);

        /// <summary>
        /// get maximum jerk of desired axis.
        /// </summary>
        /// <param name="axIdx">index of the axis (0...ROBAXNUM-1)</param>
        /// <param name="maxJerk">max jerk</param>
        /// <returns>maximum jerk of desired axis.</returns>
        ROBOT_RETURN_TYPE GetMaxAxisJerk(int axIdx, double[] maxJerk);

        /// <summary>
        /// get maximum gear jerk of desired axis. Not at all robots activate.
        /// </summary>
        /// <param name="axIdx">index of the axis (0...ROBAXNUM-1)</param>
        /// <param name="maxJerk">max gear jerk</param>
        /// <returns>maximum gear jerk of desired axis.</returns>
        ROBOT_RETURN_TYPE GetMaxGearJerk(int axIdx, double[] maxJerk);

        /// <summary>
        /// get RoRE factor of config file (tread ROBINFO.dat mentioned in MADA)
        /// </summary>
        /// <param name="axIdx">index of the axis (0...ROBAXNUM-1)</param>
        /// <param name="factor">rore factor</param>
        ROBOT_RETURN_TYPE GetRoreFactor(int axIdx, double[] factor);

        /// <summary>
        /// get maximum approximation distance (translational) of desired axis.
        /// </summary>
        /// <param name="axIdx">index of the axis (0...ROBAXNUM-1)</param>
        /// <param name="maxDis">max. approx. distance</param>
        /// <returns>maximum approximation distance (translational) of desired axis.</returns>
        ROBOT_RETURN_TYPE GetMaxApproxDis(int axIdx, double[] maxDis);

        /// <summary>
        /// configuration of acceleration reduction in operating mode +T1
        /// </summary>
        /// <returns>configuration of acceleration reduction in operating mode T1</returns>
        ROBOT_RETURN_TYPE GetRedAccDyn(double[] factor);

        /// <summary>
        /// this method returns the number of external axis.
        /// </summary>
        /// <returns>return the number of extAxis defined in MADA. If MADA not read in, the default load is set to the robot.</returns>
        int GetExAxNum();

        /// <summary>
        /// Returns the default PTP value read from the MADA.
        /// </summary>
        double GetDefFltPtp();

        /// <summary>
        /// If the (cartesian) output of the robot TRAFO doesn't correspond to it's input the RobotSurrogate uses the
        /// first-last approach for backward transformation.
        /// This method returns the coordinate-transformation between the world and the "old" initial configs.
        /// </summary>
        IFrame GetTIroRo();

        /// <summary>
        /// @return the coordinate-transformation between the flange and wrist.
        /// </summary>
        IFrame GetTFlWp();

        /// <summary>
        /// @return the coordinate-transformation between the base and robotroot.
        /// </summary>
        IFrame GetTRoWo();

        /// <summary>
        /// @return false, if there are surrogate reasons which don't allow a non uniform movement of the robot.
        /// </summary>
        int GetAdapAcc();

        /// <summary>
        /// @return the robot has external axes and so we want to control the robot as initially. axIdx greater or equal as NUMROB is
        /// for the external update
        /// @see getAdapAcc
        /// </summary>
        int GetAsyncExAxDecouple();

        /// <summary>
        /// @return The RobotSurrogate, which should implement a 6 axis robot, returns the number of robot axes here.
        /// In a KS for a robot, the result equals ROBAXNUM. The result does not include external axes.
        /// </summary>
        int GetAsyncAxis();

        #endregion

        #region  settings

        /// <summary>
        /// sets denavit hartenberg parameters a, alpha, d, theta.
        /// <br/>Use either this method or 'setDenavitHartenbergParametersExtended'.
        /// </summary>
        /// <param name="a">a</param>
        /// <param name="alpha">alpha</param>
        /// <param name="d">d</param>
        /// <param name="theta">theta</param>
        /// <param name="elDH">euler zyx angles (a, b, c) in -> extended denavit hartenberg parameters</param>
        void SetDenavitHartenbergParameters(double[] a, double[] alpha, double[] d, double[] theta, double[] elDH);

        /// <returns>length between axes 5 and 6 according to mada.</returns>
        double GetL56();

        /// <summary>
        /// <para>sets TcpLHB of mada</para>
        /// </summary>
        /// <param name="l56">configures the mada TcpLHB according to l56 [m]</param>
        /// <param name="errorNr">occurred mada error</param>
        ROBOT_RETURN_TYPE SetL56(double l56, int[] errorNr);

        /// <summary>
        /// this method configures the load that is currently moved by the robot (hand load). SetLoadDataHand does not change the robots MADA, the
        /// load still is be related to the flange. remark: calculations like gravitation torques need a valid handload configuration.
        ///
        /// the system calculates the distance between the flange and the cog based on the cartesian position read in, you
        /// can neither configure manually.
        /// @see setLoadData(double[] mass, double[] inertia);
        /// </summary>
        ROBOT_RETURN_TYPE SetLoadDataHand(Load loadHand, int[] errorNr);
        #endregion

        #region kinematic
        //more comments see IRobot.cs

        /// <summary>
        /// This methods needs to be called to compute the forward kinematics with a RobotSurrogate
        /// <see cref="Forward(Dictionary{int, Double})"/>
        /// </summary>
        /// <param name="axis">
        /// The values of the axes have to be in the unit as defined in the Mada. Usually this will
        /// be degrees. In the result, which is 2 solutions, the external axes are included.
        /// </param>
        /// <returns>CartesianPosition</returns>
        ICartesianPosition ForwardHA(Dictionary<int, Double> axis);

        /// <summary>
        /// This method needs to be called to compute the backward kinematics with a RobotSurrogate
        /// <see cref="Backward(ICartesianPosition)"/>
        /// </summary>
        /// <param name="axisInput">
        /// The values of the axes have to be in the unit as defined in the Mada. Usually this will
        /// be degrees. In the result, which is 2 solutions, the external axes are included.
        /// </param>
        /// <returns>Dictionary<int, Double></returns>
        Dictionary<int, Double> BackwardHA(ICartesianPosition cartInput, Dictionary<int, Double> axisInput);

        /// <summary>
        /// Calculates the a particular solution to the backward transformation for given shortest path.
        /// </summary>
        /// <param name="currAxisPos">The positions of each of the axes</param>
        /// <param name="lastAxisPos">positions of each of the axes in previous step</param>
        /// <returns>
        /// A <see cref="Dictionary<int, Double>"/>
        /// </returns>
        Dictionary<int, Double> ShortestPath(Dictionary<int, Double> currAxisPos, Dictionary<int, Double> lastAxisPos);

        /// <summary>
        /// checks if given positions are near one of the axis limits.
        /// </summary>
        /// <param name="axisPos">axis values</param>
        /// <returns>see above</returns>
        ROBOT_RETURN_TYPE CheckAxisLimits(Dictionary<int, Double> axisPos);

        /// <summary>
        /// Transfers motor positions (A*M = angles of motor encoders) to corresponding joint positions (angles A of robot axis)
        /// format dic contains: values in unit of mada (deg rad mm) (5 or more values -> see internal 'robotAxisNumber')
        /// 
        /// or in case of k3:
        /// values of OCB: main axis motors in encoder counts (deg/Y/C/A),
        /// value of OCD: value of KPC in counts
        /// format dic contains: double[] of length < 4 internal 'robotAxisNumber' >...
        /// </summary>
        /// <returns>axis values</returns>
        Dictionary<int, Double> TransferMotorToJointAngles(Dictionary<int, Double> motorPos);

        /// <summary>
        /// This method is the inverse operation of 'TransferMotorToJointAngles(..)'. For details, please
        /// see 'TransferMotorToJointAngles(..)'.
        /// </summary>
        /// <returns>motor positions</returns>
        Dictionary<int, Double> TransferJointToMotorAngles(Dictionary<int, Double> axisPos);


        #endregion

        #region other methods
        /// <summary>
        /// singDist is filled with the distances to singularities for the given axis positions.
        /// </summary>
        ROBOT_RETURN_TYPE SingulDist(IVector3 singDist, Dictionary<int, Double> axisPos);

        /// <summary>
        /// @see void inverseDynamics(double[] q, double[] qd, double[] qdd, double[] gearTorque, double[] motorTorque, int calcMode)
        /// </summary>
        /// <param name="q">Axis positions in ARC seconds (double array number of axes = robotAxisNumber)</param>
        /// <param name="qd">Axis velocities in ARC seconds/s (double array number of axes = robotAxisNumber)</param>
        /// <param name="massMatrix">Returns a 6x6 mass matrix for robot axis 1-6</param>
        /// <param name="calcMode">1: correction-values = 0; 2: correctionValues = f(g,Coriolis) - only one direction; 3: correction-values are calculated</param>
        /// <param name="coriolis">Returns the coriolis forces for robot axis 1-6</param>
        /// <param name="gravitiy">Returns this gravity forces for robot axis 1-6</param>
        void CalcDirectDynamics(double[] q, double[] qd, double[] massMatrix, int calcMode, double[] coriolis, double[] gravitiy);

        /// <summary>
        /// Friction, inertia and efficiency setters report failures through errorNr and the return
        /// code; arrays are per axis.
        /// </summary>
        ROBOT_RETURN_TYPE SetStaticFriction(double[] rh, int[] errorNr);

        /// <summary>
        /// Counterpart of GetViscoseFriction; rv holds one value per axis.
        /// </summary>
        ROBOT_RETURN_TYPE SetViscoseFriction(double[] rv, int[] errorNr);

        /// <summary>
        /// Counterpart of GetMotorInertia.
        /// </summary>
        ROBOT_RETURN_TYPE SetMotorInertia(double[] JA, int[] errorNr);

        /// <like>setEfficiencyFactor</like>
        ROBOT_RETURN_TYPE SetEfficiencyFactor(double[] rz, int[] errorNr);

        /// <summary>
        /// prints the dynamic model in console.
        /// </summary>
        void printDynamicModel();

        /// <summary>
        /// A link can be everything:<br/>
        /// link 1 - joint 2/3 - link 2 - joint 3 - link 3 -- joint 4/5 - link 4 - joint 6 - link 5 - joint 7 - link 6 -- joint 8 - link 7 -- joint 9 -- link ~X
        /// </summary>
        // experimental -> probably not needed.
        void JoinBodies(
            double[] body1m,
            double[] body1cm,
            double[] body1I,
            double[] body2m,
            double[] body2cm,
            double[] body2I,
            double[] body3m,
            double[] body3cm,
            double[] body3I
        );

        /// <summary>
        /// Link indexes:
        /// 0: Link_1
        /// 1: Link_2
        /// 2: Link_3
        /// 3: Link_4
        /// 4: Link_5
        /// 5: Link_6
        /// </summary>
        void GetLoadDataLink(int linkIdx, double[] mass, double[] centerOfMass, double[] inertia);

        /// <summary>
        /// Link indexes:
        /// 0: Link_1
        /// 1: Link_2
        /// 2: Link_3
        /// 3: Link_4
        /// 4: Link_5
        /// 5: Link_6
        /// </summary>
        void SetRigidBodyLoadDataLink(int linkIdx, Load load);

        /// <summary>
        /// Link indexes:
        /// 0: Link_1
        /// 1: Link_2
        /// 2: Link_3
        /// 3: Link_4
        /// 4: Link_5
        /// 5: Link_6
        /// </summary>
        void GetRigidBodyLoadDataLink(int linkIdx, Load load);

        /// <summary>        
        /// Link indexes:
        /// 0: Link_1
        /// 1: Link_2
        /// 2: Link_3
        /// 3: Link_4
        /// 4: Link_5
        /// 5: Link_6
        /// </summary>
        // experimental -> probably not needed.
        void SetDefaultLoadDataLink(int linkIdx, Load load);

        /// <summary>
        /// Link indexes:
        /// 0: Link_1
        /// 1: Link_2
        /// 2: Link_3
        /// 3: Link_4
        /// 4: Link_5
        /// 5: Link_6
        /// </summary>
        // experimental -> probably not needed.
        void GetDefaultLoadDataLink(int linkIdx, Load load);
        #endregion
    }
}
