using System;

using BelneVel.KernelSystemWrapper.Mada;
using BelneVel.KernelSystemWrapper.Math;

namespace BelneVel.KernelSystemWrapper.HFP
{
    /// <summary>
    /// Marked obsolete so that its use raises a compiler warning; IRobot carries the same
    /// operations with typed returns.
    /// </summary>
    [Obsolete("use Robot class, is no more implemented! only for compatibility.")]
    public interface IExternalInterface
    {
        /// <summary>
        /// Error numbers are passed through an untyped Array. The overload below uses int[], so
        /// callers must supply an int-compatible array.
        /// </summary>
        int ConfigureDynamicModel(Array errorNr);
        /// <summary>
        /// The function is used to determine the mass, the center of mass and the inertia of the robot in form of a so called load.
        /// The load is configured in the high-precision kinematic (Hi-PID) and influences the setting of the control parameters used.
        /// The dynamic model is set up in PIC and not in the axis control card.
        /// literature: HFP Manual chapter 7: pid_krc_16_Dynamische_Lastkonfiguration.doc 
        /// </summary>
        /// <param name="load">Load of the robot (mass, center of mass and inertia)</param>
        /// <param name="errorNr">number of error (if problems occur)</param>
        /// <returns>0: no error; -1: dynamic model not configured, -2: transformation not configured; 4: mada invalid  (robot has no valid Mada-File)</returns>
        int SetLoad(Load load, Array errorNr);

        /// <summary>
        /// The function is used to determine the mass, the center of mass and the inertia of the robot in form of a so called LoadA3.
        /// The LoadA3 is configured in the high-precision kinematic (Hi-PID) and influences the setting of the control parameters used.
        /// The dynamic model is set up in PIC and not in the axis control card.
        /// 0: no error; -1: dynamic model not configured; 4: mada invalid  (robot has no valid Mada-File)
        /// </summary>
        /// <param name="loadA3">Load of the robot (mass, center of mass and inertia)</param>
        /// <param name="errorNr">number of error (if problems occur)</param>
        /// <returns>see above</returns>
        int SetLoadA3(Load loadA3, Array errorNr);

        /// <summary>
        /// The function SetLoadSL is used to determine the mass, the center of mass and the inertia of the load acting on axis i (it is the sum of the load belonging to the robot axis and the load of the supplementary (additional) axis), 
        /// which are configured in the high-precision kinematic (Hi-PID). This function can be used, when an additional axis (ratiox) is mounted on axis i.
        /// 0: no error; -1: dynamic model not configured; 4: mada invalid  (robot has no valid Mada-File)
        /// </summary>
        /// <param name="axisNr">Nr. of Axis (1..6) </param>
        /// <param name="mMassSL">the mass of the supplementary load</param>
        /// <param name="mCenterOfMassSL">the center of mass of the supplementary load</param>
        /// <param name="mInertiaSL">the inertia of the supplementary load</param>
        /// <param name="errorNr">number of error (if problems occur)</param>
        /// <returns>see above</returns>
        int SetSupplementaryLoad(int axisNr, Array mMassSL, Array mCenterOfMassSL, Array mInertiaSL, Array errorNr);

        /// <summary>
        /// The function SetLoadSL is used to determine the mass, the center of mass and the inertia of the load acting on axis i (it is the sum of the load belonging to the robot axis and the load of the supplementary (additional) axis), 
        /// which are configured in the high-precision kinematic (Hi-PID). This function can be used, when an additional axis (ratiox) is mounted on axis i.
        /// 0: no error; -1: dynamic model not configured; 4: mada invalid  (robot has no valid Mada-File)
        /// </summary>
        /// <param name="axisNr">Nr. of Axis (1..6) </param>
        /// <param name="load">Load of the supplementary load (mass, center of mass and inertia</param>
        /// <param name="errorNr">number of error (if problems occur)</param>
        /// <returns>see above</returns>
        int SetSupplementaryLoad(int axisNr, Load load, int[] errorNr);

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
        int SetMaxKineticEnergy(double[] cMax, int[] errorNr);

        /// <summary>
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
        /// given position, the forces of gravity are calculated
        /// Values in robotic-model: gear-torque - load, motor-torque - load + comp for motor-inertia + gearratio
        /// So it is for example possible to compare the calculated-gear-torque and the real, measured gear-torque.
        /// </summary>
        /// <param name="q">Axis positions in ARC seconds (double array number of axes is robotAxisNumber)</param>
        /// <param name="cbsTorque">Computed torque of motors (8 Axes)</param>
        void CBS(double[] q, double[] cbsTorque);

        /// <summary>
        /// Given position an velocity the kinematic energy for each axes is calculated.
        /// </summary>
        /// <param name="q">Axis positions in ARC seconds (double array number of axes is robotAxisNumber)</param>
        /// <param name="qd">Axis velocities in ARC seconds/s (double array number of axes is robotAxisNumber)</param>
        /// <param name="energy">Computed energy (8 Axes)</param>
        void KineticEnergy(double[] q, double[] qd, double[] energy);

        /// <summary>
        /// Given load data transformations Tflwp + Twrn are configured in the transformation data of the Robot. Modifications of the center and the base will be taken into consideration.
        /// 
        /// The following data get returned:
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
        void GetDH(double[] a, double[] alpha, double[] d, double[] theta, double[] elDH, IVector3 PDH1Ro, IEulerZYX RDH1Ro,
            IVector3 PWpDHn, IEulerZYX RWpDHn, IVector3 PFlWp, IEulerZYX RFlWp);

        /// <summary>
        /// <para>WARNING: THIS METHOD IMPEMENT A FACTOR : NOT GEAR RATIO</para>
        /// </summary>
        void GetEfficiencyFactor(double[] rz);

        /// <summary>
        /// Outputs are written into caller-allocated arrays, which must be sized for all axes
        /// beforehand.
        /// </summary>
        void GetMotorInertia(double[] JA);

        /// <summary>
        /// Fills the passed Load in place instead of returning a new one.
        /// </summary>
        void GetLoadDataHand(Load loadHand);

        /// <summary>
        /// Given the robot data (mass and inertia of load hand and transformations) the function computes the kinetic
        /// maximal energy of each link for the whole workspace.
        /// The transformations of the tool and the base will be taken into consideration. (Current tool and base are used)
        /// 0: no error; -1: dynamic model not configured; 4: mada invalid  (robot has no valid Mada-File)
        /// </summary>
        void GetMaxKineticEnergy(double[] cMax);
    }

}
