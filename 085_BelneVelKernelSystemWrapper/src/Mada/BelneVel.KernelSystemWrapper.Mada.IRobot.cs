using System;
using System.Collections.Generic;
using BelneVel.KernelSystemWrapper.Math;

namespace BelneVel.KernelSystemWrapper.Mada
{   
    #region enums
    /// <summary>
    /// return type of methods containing error values.
    /// </summary>
    public enum ROBOT_RETURN_TYPE
    {
        /// <summary>
        /// che input values are invalid.
        /// </summary>
        INPUTS_INVALID = -5,

        /// <summary>
        /// the robots transformation isn't configured.
        /// </summary>
        TRANSFORMATION_NOT_CONFIGURED = -4,

        /// <summary>
        /// the robots dynamic model isn't configured.
        /// </summary>
        DYNAMIC_MODEL_NOT_CONFIGURED = -3,

        /// <summary>
        /// the mada is invalid.
        /// </summary>
        MADA_INVALID = -2,

        /// <summary>
        /// error code (only used if no other structure is useful).
        /// </summary>
        ERROR = -1,

        /// <summary>
        /// no error!! everything is ok.
        /// </summary>
        OK = 0,

        /// <summary>
        /// no error (name used by the kernel system provider).
        /// </summary>
        NONE = OK,

        /// <summary>
        /// Names used by the robot of the 8.3 and 8.6 kernel systems for the values above.
        /// </summary>
        ROBOTRETURN_OK = OK,
        ROBOT_CONFIG_ERROR = ERROR,
        ROBOT_NO_MADA = MADA_INVALID,
        ROBOT_NO_DYN_CONFIG = DYNAMIC_MODEL_NOT_CONFIGURED,
        ROBOT_NO_TRAFO_CONFIG = TRANSFORMATION_NOT_CONFIGURED,
        ROBOT_INPUT_NOT_VALID = INPUTS_INVALID,

        /// <summary>
        /// Names used by the robot of the 8.3 kernel system.
        /// </summary>
        ROBOT_OK = OK,
        ERS_ERROR = ERROR,
        INVALID_ERS_MADA = MADA_INVALID
    }

    /// <summary>
    /// used for setting the tool direction given by the current tool to the robot
    /// </summary>
    public enum ToolDirection
    {
        /// <summary>
        /// x direction of tcp
        /// </summary>
        X = 1,
        /// <summary>
        /// y direction of tcp
        /// </summary>
        Y = 2,
        /// <summary>
        /// z direction  of tcp. This is the default.
        /// </summary>
        Z = 3,
        /// <summary>
        /// tool direction taken from axis A3 (spline interpolator of older kernel systems)
        /// </summary>
        SPLINE_TOOL_DIRECTION_SPECIFY_A3
    }
    #endregion

    /// <summary>
    /// Core robot model. Output parameters are caller-allocated arrays that the implementation
    /// fills, and array sizes follow GetRobAxNum. Loading a MADA comes before the dynamic and
    /// transformation calls, whose results depend on it.
    /// </summary>
    public interface IRobot
    {
        /// <summary>
        /// loads a MADA.
        /// </summary>
        /// <param name="madaDir">directory where the mada files are located</param>
        /// <param name="configDir">directory where the config files are located</param>
        /// <param name="motorDir">directory where the motor files are located</param>
        /// <returns>BelneVel.KernelSystemWrapper.Mada.RobotReturnType</returns>
        ROBOT_RETURN_TYPE LoadMada(String madaDir, String configDir, String motorDir);

        /// <summary>
        /// loads a MADA.
        /// </summary>
        /// <param name="madaDir">directory where the mada files are located</param>
        /// <param name="configDir">directory where the config files are located</param>
        /// <param name="motorDir">directory where the motor files are located</param>
        /// <param name="robotInfoDir">directory where the robot info file is located</param>
        /// <returns>BelneVel.KernelSystemWrapper.Mada.RobotReturnType</returns>
        ROBOT_RETURN_TYPE LoadMada(String madaDir, String configDir, String robotInfoDir, String motorDir);

        /// <summary>
        /// Only to remain compatible to KSv7:
        /// LandaliaRobotSurrogate doesn't need a license.
        /// </summary>
        void CheckLicense(String licensePath);

        /// <returns>return the default load. if the robot has no default load the norminal load is returned.</returns>
        Load GetDefaultLoad();

        /// <returns>return the default load of A3. if the robot has no default load of A3 the norminal load of A3 is returned.</returns>
        Load GetDefaultLoadA3();

        /// <param name="axIdx">index of the axis (0...ROBAXNUM-1)</param>
        /// <returns>the gear ratio</returns>
        double GetGearRatio(int axIdx);

        /// <param name="axIdx">index of the axis (0...ROBAXNUM-1)</param>
        /// <returns>return the max axis velocity, given by the mada file [rad/s]</returns>
        double GetMaxAxisVel(int axIdx);

        /// <returns>the number of axis of this robot.</returns>
        int GetRobAxNum();

        /// <param name="axIdx">index of the axis (0...ROBAXNUM-1)</param>
        /// <returns>the max axis acceleration, given by the mada file</returns>
        double GetMaxAxisAcc(int axIdx);

        /// <param name="axIdx">index of the axis (0...ROBAXNUM-1)</param>
        /// <returns>the type of the axis - rotational (0) or translationaly (1)</returns>
        int GetAxisType(int axIdx);

        /// <returns>string which shows the transformation type e.g. TRANSSIX6DOF_SPLASHER_2 (.dll) what means robot has 6 axes and five wrist components</returns>
        string GetTrafoName();
        
        /// <summary>
        /// The function is used to determine the mass, the center of mass and the inertia of the robot in form of a so called load.
        /// The load is configured in the high-precision kinematic (Hi-PID) and influences the setting of the control parameters used.
        /// The dynamic model is set up in PIC and not in the axis control card.
        /// literature: HFP Manual chapter 7: pid_krc_16_Dynamische_Lastkonfiguration.doc
        /// 
        /// WARNING:
        /// to fulfill the angular momentum criterion [2] setting the inertia properly is important.
        /// the URDFUtils provide a method to compute the whole inertia matrix using the robotModel from KernelSystemWrapper Mada object.
        /// the loadToUrdfUtilsJointLinkProperty(...) provides a whole UrdfUtils JointLinkProperty object, computed from a Load object.
        /// </summary>
        /// <param name="errorNr">number of error (if problems occur)</param>
        /// <returns>see above</returns>
        ROBOT_RETURN_TYPE ConfigureDynamicModel(int[] errorNr);

        /// <summary>
        /// The function is used to determine the mass, the center of mass and the inertia of the robot in form of a so called load.
        /// The load is configured in the high-precision kinematic (Hi-PID) and influences the setting of the control parameters used.
        /// The dynamic model is set up in PIC and not in the axis control card.
        /// literature: HFP Manual chapter 7: pid_krc_16_Dynamische_Lastkonfiguration.doc 
        /// </summary>
        /// <param name="load">Load of the robot (mass, center of mass and inertia)</param>
        /// <param name="errorNr">number of error (if problems occur)</param>
        /// <returns>0: no error; -1: dynamic model not configured; 4: mada invalid  (robot has no valid Mada-File)</returns>
        ROBOT_RETURN_TYPE SetLoad(Load load, int[] errorNr);

        /// <summary>
        /// The function SetLoadSL is used to determine the mass, the center of mass and the inertia of the load acting on axis i (it is the sum of the load belonging to the robot axis and the load of the supplementary (additional) axis), 
        /// which are configured in the high-precision kinematic (Hi-PID). This function can be used, when an additional axis (ratiox) is mounted on axis i.
        /// 0: no error; -1: dynamic model not configured; 4: mada invalid  (robot has no valid Mada-File)
        /// </summary>
        /// <param name="axisNr">Nr. of Axis (1..6) </param>
        /// <param name="load">Load of the supplementary load (mass, center of mass and inertia</param>
        /// <param name="errorNr">number of error (if problems occur)</param>
        /// <returns>see above</returns>
        ROBOT_RETURN_TYPE SetSupplementaryLoad(int axisNr, Load load, int[] errorNr);

        /// <summary>
        /// This function is an option for the future. It is used to determine the maximal kinetic energy for every axis of the robot. 
        /// If energy observation is used, the function has to be called after the configuration of the high-precision kinematic (function SetLoad()).
        /// Otherwise the NEGATIVE safety reaction KernelSafetyResponse_ReducedStop will appear.
        /// literature: HFP Manual chapter 7.5.8: L_HiPID_H_LANDALIA_SetMaximalKineticEnergy.doc
        /// 0: no error;
        /// </summary>
        /// <param name="cMax">Maximum kinetic energy of robot </param>
        /// <param name="errorNr">number of error (if problems occur)</param>
        /// <returns>see above</returns>
        ROBOT_RETURN_TYPE SetMaxKineticEnergy(double[] cMax, int[] errorNr);

        /// <summary>
        /// Hint: For further information read KernelSystemSurrogate class diagram and javadoc [3].
        /// 
        /// Given position, velocity and acceleration the joint related torques are calculated.
        /// Gear-torque[n] is the torque for the gear-load. So it means the motor-load without motor-inertia + gearratio.
        /// Motor-torque[n] is the torque for the motor-load. It includes motor-inertia and gearratio.
        /// 
        /// Values in robotic-model: gear-torque - load, motor-torque - load + comp for motor-inertia + gearratio
        /// So it is for example possible to compare the calculated-gear-torque and the real, measured gear-torque.
        /// </summary>
        /// <param name="q">Axis positions in ARC seconds (double array number of axes is robotAxisNumber)</param>
        /// <param name="qd">Axis velocities in ARC seconds/s (double array number of axes is robotAxisNumber)</param>
        /// <param name="qdd">Axis acceleratiogy in ARC seconds/s^2 (double array number of axes is robotAxisNumber)</param>
        /// <param name="gearTorque">Computed torque of gears (8 Axes)</param>
        /// <param name="motorTorque">Computed torque of motors (8 Axes)</param>
        /// <param name="calcMode">1: correction-values = 0; 2: correctionValues = f(g,Coriolis) - only one direction; 3: correction-values are calculated</param>
        void InverseDynamics(double[] q, double[] qd, double[] qdd, double[] gearTorque, double[] motorTorque, int calcMode);

        /// <summary>
        /// Hint: For further information read KernelSystemSurrogate class diagram and javadoc [3].
        /// 
        /// given position, the forces of gravity are calculated
        /// Values in robotic-model: gear-torque - load, motor-torque - load + comp for motor-inertia + gearratio
        /// So it is for example possible to compare the calculated-gear-torque and the real, measured gear-torque.
        /// </summary>
        /// <param name="q">Axis positions in ARC seconds (double array number of axes is robotAxisNumber)</param>
        /// <param name="cbsTorque">Computed torque of motors (8 Axes)</param>
        void CBS(double[] q, double[] cbsTorque);

        /// <summary>
        /// Hint: For further information read KernelSystemSurrogate class diagram and javadoc [3].
        /// 
        /// Given position an velocity the kinematic energy for each axes is calculated.
        /// </summary>
        /// <param name="q">Axis positions in ARC seconds (double array number of axes is robotAxisNumber)</param>
        /// <param name="qd">Axis velocities in ARC seconds/s (double array number of axes is robotAxisNumber)</param>
        /// <param name="energy">Computed energy (8 Axes)</param>
        void KineticEnergy(double[] q, double[] qd, double[] energy);

        /// <summary>
        /// Hints:
        /// (1) Given load data transformations Tflwp + Twrn are configured in the transformation data of the Robot. Modifications of the center and the base will be taken into consideration.
        /// (2) For further information read KernelSystemSurrogate class diagram and javadoc [3].
        /// 
        /// The following data get returned:
        /// 
        /// a  Distance between axes
        /// alpha
        /// d
        /// theta
        /// elDH   ==> epsilonDH = Rz'*Ry*Rx-DH-parameters
        /// PDH1Ro
        /// RDH1Ro
        /// PWpDHn
        /// RWpDHn
        /// PFlWp
        /// RFlWp
        /// Denavit-Hartenberg-Parameters for industrial Robots. Parameters are corrected by base, center and load.
        /// </summary>
        void GetDenavitHartenbergParameters(double[] a, double[] alpha, double[] d, double[] theta, double[] elDH, IVector3 PDH1Ro, 
            IEulerZYX RDH1Ro, IVector3 PWpDHn, IEulerZYX RWpDHn, IVector3 PFlWp, IEulerZYX RFlWp);


        /// <summary>
        /// rz receives one factor per axis; the caller allocates it.
        /// </summary>
        void GetEfficiencyFactor(double[] rz);

        /// <summary>
        /// JA receives motor inertia per axis; the caller allocates it.
        /// </summary>
        void GetMotorInertia(double[] JA);

        /// <summary>
        /// Hints: (1) The transformations of the tool and the base will be taken into consideration. (Current tool and base are used)
        /// </summary>
        void GetLoadDataHand(Load loadHand);

        /// <summary>
        /// Given the robot data (mass and inertia of load hand and transformations) the function computes the kinetic
        /// maximal energy of each link for the whole workspace.
        /// Hints: (1) The transformations of the tool and the base will be taken into consideration. (Current tool and base are used)
        /// (2) 0: no error; -1: dynamic model not configured; 4: mada invalid  (robot has no valid Mada-File)
        /// </summary>
        void GetMaxKineticEnergy(double[] cMax);

        /// <summary>
        /// this method configures the frame that is the current tool. SetTool does not change the robots MADA, the point of
        /// reference is still the flange. remark: calculations like forward/backward need a valid tool configuration
        /// (no need for calculations).
        /// </summary>
        /// <param name="frame">frame which shall consider as tool</param>
        void SetTool(IFrame frame);

        /// <summary>
        /// this method configures the frame that is the current base as local base. SetBase does not change the robots MADA
        /// and the method does not change the WorldFrame. In robot specification the configured (and returned) base was used to correct the robot model local base - not the WorldFrame (KernelSystem-specific implementation).
        /// </summary>
        /// <param name="frame">frame which shall consider as base</param>
        void SetBase(IFrame frame);

        /// <summary>
        /// Specifies the orientation of the tool to be used when generating trajectories.
        /// </summary>
        /// <param name="direction">Any of X | Y | Z</param>
        void SetToolDirection(ToolDirection direction);

        /// <summary>
        /// calculates the Cartesian position of the robot based on given axis values.
        /// This could be referred to as the direct kinematics (DKIN).
        /// </summary>
        /// <returns>CartesianPosition</returns>
        ICartesianPosition Forward(Dictionary<int, Double> axis);

        /// <summary>
        /// calculates axis values of the robot based on given Cartesian position.
        /// This could be referred to as the inverse kinematics (IKIN).
        /// </summary>
        /// <returns>Dictionary<int, Double></returns>
        Dictionary<int, Double> Backward(ICartesianPosition cartesianPosition);

        /// <summary>
        /// configures load. takes over all pending values.
        /// </summary>
        void ConfigureDynamicModel();

        /// <summary>
        /// configures base and tool. takes over all pending values.
        /// </summary>
        void ConfigureTransformation();
    }
}
