using BelneVel.KernelSystemWrapper.Math;

namespace BelneVel.KernelSystemWrapper.Mada
{
    /// <summary>
    /// Lists IRobot again, which changes nothing; it is already inherited through IRobotExtended1.
    /// </summary>
    public interface IRobotExtended2 : IRobotExtended1, IRobot
    {
        /// <summary>
        /// same as getDenavitHartenbergParameters but now including the robroot
        /// Denavit-Hartenberg-Parameters for industrial Robots. Parameters are corrected by base, center and load. 
        /// </summary>
        /// <returns>
        /// Hint: For further information read KernelSystemSurrogate class diagram and javadoc [3].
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
        /// </returns>
        ROBOT_RETURN_TYPE GetDenavitHartenbergParametersExtended(double[] a, double[] alpha, double[] d, double[] theta, double[] elDH, IVector3 PDH1Ro, IEulerZYX RDH1Ro,
                                  IVector3 PWpDHn, IEulerZYX RWpDHn, IVector3 PFlWp, IEulerZYX RFlWp);

        /// <summary>
        /// Sets the root transformation to a different value than the initial configuration.
        /// </summary>
        /// <param name="frame">root transformation</param>
        /// <returns>
        /// returns OK (0), if value was different from 0
        /// </returns>
        ROBOT_RETURN_TYPE SetRobroot(IFrame frame);

        /// <summary>
        /// gets the root transformation
        /// </summary>
        /// <returns>root transformation</returns>
        IFrame GetRobroot();

        /// <summary>
        /// @see void planAndInterpHfpList(double[] position, int[] uberFlag, double[] ueberRadius, double[] prozVel, double[] prozAcc, double dt, int filterLength, int[] tPlan, double[] ptpAxisPos, int[] errorNr);.<br/>
        /// </summary>
        /// <param name="position">position</param>
        /// <param name="uberFlag">uberFlag</param>
        /// <param name="ueberRadius">ueberRadius</param>
        /// <param name="prozVel">prozVel</param>
        /// <param name="prozAcc">prozAcc</param>
        /// <param name="dt">dt</param>
        /// <param name="filterLength">filterLength</param>
        /// <param name="tPlan">tPlan</param>
        /// <param name="ptpAxisPos">ptpAxisPos</param>
        /// <param name="errorNr">errorNr</param>
        ROBOT_RETURN_TYPE PlanAndInterpHfpList(double[] position, int[] uberFlag, double[] ueberRadius, double[] prozVel, double[] prozAcc, double dt, int filterLength, int[] tPlan, double[] ptpAxisPos, int[] errorNr);
    }
}
