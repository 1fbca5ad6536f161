/*
 * Wraps one native robot model created by Module1.Robot_Create and held in actRobot. Nearly every
 * method passes actRobot and its arguments to the matching Module1 function, then either returns
 * that function's status converted by GetRobotReturnValue or hands it to CheckMadaReturn and
 * returns nothing or a built object. Axis positions cross the boundary as fixed 12-slot double
 * arrays built by ToAxes and read back by ToDictionary, and a Load's mass travels in a one-element
 * array so the kernel's value can be copied back into the Load. Dispose frees the model and sets
 * actRobot to null, and every method called after that hands this null to the kernel.
 */
namespace BelneVel.KernelSystem84.Mada
{
    using System;
    using System.Collections.Generic;
    using BelneVel.KernelSystem84.Math;
    using BelneVel.KernelSystemWrapper.Mada;
    using BelneVel.KernelSystemWrapper.Math;

    /// <summary>
    /// The robot model in the native kernel: created with the robot, every call handed on to the
    /// kernel (Module1.LibraryName).
    /// </summary>
    public partial class Robot
    {
        public unsafe Robot()
        {
            // Each Robot owns its own native model from construction on, and only Dispose releases
            // it.
            this.actRobot = Module1.Robot_Create();
        }

        /// <summary>
        /// The axis values by number: 0 to 5 the robot axes, 6 to 11 the external axes.
        /// </summary>
        private static double[] ToAxes(Dictionary<int, double> axes)
        {
            // Slots without a key stay 0.0, so {0: 10, 6: 5} gives 10 in slot 0, 5 in slot 6 and
            // zeros elsewhere; a key below 0 or above 11 throws IndexOutOfRangeException, and a
            // null dictionary throws NullReferenceException.
            double[] values = new double[12];
            foreach (KeyValuePair<int, double> axis in axes)
            {
                values[axis.Key] = axis.Value;
            }

            return values;
        }

        /// <summary>
        /// Gives keys 0 to Length-1 in order; with the 12-slot arrays used here every slot comes
        /// back, zeros included, so converting {0: x} one way and back yields 12 entries where one
        /// went in.
        /// </summary>
        private static Dictionary<int, double> ToDictionary(double[] values)
        {
            var axes = new Dictionary<int, double>();
            for (int i = 0; i < values.Length; i++)
            {
                axes.Add(i, values[i]);
            }

            return axes;
        }

        /// <summary>
        /// Frees the robot model of the kernel.
        /// </summary>
        protected virtual unsafe void Dispose(bool disposing)
        {
            // The null check makes a second Dispose do nothing, so the native model is destroyed
            // at most once.
            if (this.actRobot != null)
            {
                Module1.Robot_Destroy(this.actRobot);
                this.actRobot = null;
            }
        }

        /// <summary>
        /// The four folder paths go to the kernel as given; the kernel's status is converted and
        /// returned rather than checked here.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE LoadMada(string madaDir, string configDir, string robotInfoDir, string motorDir)
        {
            ROBOT_RETVAL ret = Module1.Robot_LoadMada_4(this.actRobot, madaDir, configDir, robotInfoDir, motorDir);
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe Load GetDefaultLoad()
        {
            // Starts from an empty Load whose new Frame and Vector3 are handed to the kernel
            // through GetUnmanaged; only the mass needs the one-element array and the explicit
            // copy back.
            Load result = new Load(0.0, new Frame(), new Vector3());
            double[] resultMass = { 0.0 };
            this.CheckMadaReturn(Module1.Robot_GetDefaultLoad(this.actRobot, resultMass, ((Frame)result.CenterOfMass).GetUnmanaged(), ((Vector3)result.Inertia).GetUnmanaged()));
            result.Mass = resultMass[0];
            return result;
        }

        public virtual unsafe Load GetDefaultLoadA3()
        {
            // Same pattern as GetDefaultLoad, but through Robot_GetDefaultLoadA3.
            Load result = new Load(0.0, new Frame(), new Vector3());
            double[] resultMass = { 0.0 };
            this.CheckMadaReturn(Module1.Robot_GetDefaultLoadA3(this.actRobot, resultMass, ((Frame)result.CenterOfMass).GetUnmanaged(), ((Vector3)result.Inertia).GetUnmanaged()));
            result.Mass = resultMass[0];
            return result;
        }

        /// <summary>
        /// This getter and the other single-value getters return the kernel value directly with no
        /// status check, and axIdx goes over unchecked.
        /// </summary>
        public virtual unsafe double GetGearRatio(int axIdx)
        {
            return Module1.Robot_GetGearRatio(this.actRobot, axIdx);
        }

        public virtual unsafe double GetMaxAxisVel(int axIdx)
        {
            return Module1.Robot_GetMaxAxisVel(this.actRobot, axIdx);
        }

        public virtual unsafe int GetRobAxNum()
        {
            return Module1.Robot_GetRobAxNum(this.actRobot);
        }

        public virtual unsafe double GetMaxAxisAcc(int axIdx)
        {
            return Module1.Robot_GetMaxAxisAcc(this.actRobot, axIdx);
        }

        public virtual unsafe int GetAxisType(int axIdx)
        {
            return Module1.Robot_GetAxisType(this.actRobot, axIdx);
        }

        /// <summary>
        /// The kernel's character pointer is copied into a new managed string up to its terminating
        /// zero.
        /// </summary>
        public virtual unsafe string GetTrafoName()
        {
            return new string(Module1.Robot_GetTrafoName(this.actRobot));
        }

        /// <summary>
        /// This overload hands errorNr to the kernel and returns the converted status, unlike the
        /// parameterless ConfigureDynamicModel, which checks the status and returns nothing.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE ConfigureDynamicModel(int[] errorNr)
        {
            ROBOT_RETVAL ret = Module1.Robot_ConfigureDynamicModel_1(this.actRobot, errorNr);
            return this.GetRobotReturnValue(ret);
        }

        /// <summary>
        /// load.CenterOfMass must be a Frame and load.Inertia a Vector3, or the casts throw
        /// InvalidCastException; after the call load.Mass holds whatever the kernel left in the
        /// one-element array.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE SetLoad(Load load, int[] errorNr)
        {
            double[] loadMass = { load.Mass };
            ROBOT_RETVAL ret = Module1.Robot_SetLoad(this.actRobot, loadMass, ((Frame)load.CenterOfMass).GetUnmanaged(), ((Vector3)load.Inertia).GetUnmanaged(), errorNr);
            load.Mass = loadMass[0];
            return this.GetRobotReturnValue(ret);
        }

        /// <summary>
        /// Same pattern as SetLoad, for the supplementary load of axisNr.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE SetSupplementaryLoad(int axisNr, Load load, int[] errorNr)
        {
            double[] loadMass = { load.Mass };
            ROBOT_RETVAL ret = Module1.Robot_SetSupplementaryLoad(this.actRobot, axisNr, loadMass, ((Frame)load.CenterOfMass).GetUnmanaged(), ((Vector3)load.Inertia).GetUnmanaged(), errorNr);
            load.Mass = loadMass[0];
            return this.GetRobotReturnValue(ret);
        }

        /// <summary>
        /// cMax and errorNr are handed over as arrays, so their contents after the call are
        /// whatever the kernel left in them.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE SetMaxKineticEnergy(double[] cMax, int[] errorNr)
        {
            ROBOT_RETVAL ret = Module1.Robot_SetMaxKineticEnergy(this.actRobot, cMax, errorNr);
            return this.GetRobotReturnValue(ret);
        }

        /// <summary>
        /// The caller allocates every array and nothing is resized here; the method returns
        /// nothing, so the arrays are the only way values come back, and the status goes to
        /// CheckMadaReturn.
        /// </summary>
        public virtual unsafe void InverseDynamics(double[] q, double[] qd, double[] qdd, double[] gearTorque, double[] motorTorque, int calcMode)
        {
            ROBOT_RETVAL ret = Module1.Robot_InverseDynamics(this.actRobot, q, qd, qdd, gearTorque, motorTorque, calcMode);
            this.CheckMadaReturn(ret);
        }

        /// <summary>
        /// CBS and KineticEnergy follow the same shape: caller-allocated arrays in and out, a void
        /// result and the status handed to CheckMadaReturn.
        /// </summary>
        public virtual unsafe void CBS(double[] q, double[] cbsTorque)
        {
            ROBOT_RETVAL ret = Module1.Robot_CBS(this.actRobot, q, cbsTorque);
            this.CheckMadaReturn(ret);
        }

        public virtual unsafe void KineticEnergy(double[] q, double[] qd, double[] energy)
        {
            ROBOT_RETVAL ret = Module1.Robot_KineticEnergy(this.actRobot, q, qd, energy);
            this.CheckMadaReturn(ret);
        }

        /// <summary>
        /// Every vector and angle argument must be the concrete Vector3 or EulerZYX, since each is
        /// cast before GetUnmanaged; the five arrays are passed straight through.
        /// </summary>
        public virtual unsafe void GetDenavitHartenbergParameters(double[] a, double[] alpha, double[] d, double[] theta, double[] elDH, IVector3 PDH1Ro, IEulerZYX RDH1Ro, IVector3 PWpDHn, IEulerZYX RWpDHn, IVector3 PFlWp, IEulerZYX RFlWp)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetDenavitHartenbergParameters(this.actRobot, a, alpha, d, theta, elDH, ((Vector3)PDH1Ro).GetUnmanaged(), ((EulerZYX)RDH1Ro).GetUnmanaged(), ((Vector3)PWpDHn).GetUnmanaged(), ((EulerZYX)RWpDHn).GetUnmanaged(), ((Vector3)PFlWp).GetUnmanaged(), ((EulerZYX)RFlWp).GetUnmanaged());
            this.CheckMadaReturn(ret);
        }

        /// <summary>
        /// Efficiency factor, motor inertia and maximum kinetic energy are read the same way: one
        /// caller array, status checked, nothing returned.
        /// </summary>
        public virtual unsafe void GetEfficiencyFactor(double[] rz)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetEfficiencyFactor(this.actRobot, rz);
            this.CheckMadaReturn(ret);
        }

        public virtual unsafe void GetMotorInertia(double[] JA)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetMotorInertia(this.actRobot, JA);
            this.CheckMadaReturn(ret);
        }

        public virtual unsafe void GetLoadDataHand(Load loadHand)
        {
            // The mass is copied back before CheckMadaReturn runs, so the Load holds the kernel's
            // mass whatever the status.
            double[] loadHandMass = { loadHand.Mass };
            ROBOT_RETVAL ret = Module1.Robot_GetLoadDataHand(this.actRobot, loadHandMass, ((Frame)loadHand.CenterOfMass).GetUnmanaged(), ((Vector3)loadHand.Inertia).GetUnmanaged());
            loadHand.Mass = loadHandMass[0];
            this.CheckMadaReturn(ret);
        }

        public virtual unsafe void GetMaxKineticEnergy(double[] cMax)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetMaxKineticEnergy(this.actRobot, cMax);
            this.CheckMadaReturn(ret);
        }

        /// <summary>
        /// The tool transformation of the robot.
        /// </summary>
        public virtual unsafe IFrame GetTool()
        {
            // Unlike the other methods, this one calls getTool on the native model directly rather
            // than through a Module1 function.
            Frame frame = new Frame();
            ROBOT_RETVAL ret = this.actRobot->getTool(frame.GetUnmanaged());
            this.CheckMadaReturn(ret);
            return frame;
        }

        public virtual unsafe void SetToolDirection(ToolDirection direction)
        {
            // The enum goes over as its int value; GetToolDirection casts the kernel's int back
            // the same way.
            ROBOT_RETVAL ret = Module1.Robot_SetToolDirection(this.actRobot, (int)direction);
            this.CheckMadaReturn(ret);
        }

        /// <summary>
        /// For example {0: 0, 1: -90} becomes a 12-slot array with -90 in slot 1 and 0 everywhere
        /// else; a new CartesianPosition is handed to the kernel and returned after the status
        /// check.
        /// </summary>
        public virtual unsafe ICartesianPosition Forward(Dictionary<int, double> axis)
        {
            CartesianPosition result = new CartesianPosition();
            double[] axisValues = ToAxes(axis);
            this.CheckMadaReturn(Module1.Robot_Forward(this.actRobot, axisValues, result.GetUnmanaged()));
            return result;
        }

        public virtual unsafe Dictionary<int, double> Backward(ICartesianPosition cartesianPosition)
        {
            // Always returns 12 entries with keys 0 to 11, even for a robot with fewer axes.
            double[] result = new double[12];
            this.CheckMadaReturn(Module1.Robot_Backward(this.actRobot, ((CartesianPosition)cartesianPosition).GetUnmanaged(), result));
            return ToDictionary(result);
        }

        /// <summary>
        /// The status is checked here instead of being returned, unlike the errorNr overload.
        /// </summary>
        public virtual unsafe void ConfigureDynamicModel()
        {
            ROBOT_RETVAL ret = Module1.Robot_ConfigureDynamicModel_0(this.actRobot);
            this.CheckMadaReturn(ret);
        }

        /// <summary>
        /// The only result is the converted status of the kernel call.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE ClearAllMessages()
        {
            ROBOT_RETVAL ret = Module1.Robot_ClearAllMessages(this.actRobot);
            return this.GetRobotReturnValue(ret);
        }

        /// <summary>
        /// Minimum and maximum are read by separate kernel calls, each for one axIdx and without a
        /// status check.
        /// </summary>
        public virtual unsafe double GetJointLimitMin(int axIdx)
        {
            return Module1.Robot_GetJointLimitMin(this.actRobot, axIdx);
        }

        public virtual unsafe double GetJointLimitMax(int axIdx)
        {
            return Module1.Robot_GetJointLimitMax(this.actRobot, axIdx);
        }

        /// <summary>
        /// Two overloads map to two kernel functions: this one passes rh alone, the other passes qd
        /// as well, and both check the status.
        /// </summary>
        public virtual unsafe void GetStaticFriction(double[] rh)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetStaticFriction_1(this.actRobot, rh);
            this.CheckMadaReturn(ret);
        }

        public virtual unsafe void GetStaticFriction(double[] qd, double[] rh)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetStaticFriction_2(this.actRobot, qd, rh);
            this.CheckMadaReturn(ret);
        }

        /// <summary>
        /// Same shape as GetStaticFriction, through its own kernel function.
        /// </summary>
        public virtual unsafe void GetViscoseFriction(double[] rv)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetViscoseFriction(this.actRobot, rv);
            this.CheckMadaReturn(ret);
        }

        /// <summary>
        /// GetLoadDataA1, A2 and A3 differ only in the kernel function they call; in each, the mass
        /// is copied back before CheckMadaReturn, so the Load holds the kernel's mass whatever the
        /// status.
        /// </summary>
        public virtual unsafe void GetLoadDataA1(Load loadA1)
        {
            double[] loadA1Mass = { loadA1.Mass };
            ROBOT_RETVAL ret = Module1.Robot_GetLoadDataA1(this.actRobot, loadA1Mass, ((Frame)loadA1.CenterOfMass).GetUnmanaged(), ((Vector3)loadA1.Inertia).GetUnmanaged());
            loadA1.Mass = loadA1Mass[0];
            this.CheckMadaReturn(ret);
        }

        public virtual unsafe void GetLoadDataA2(Load loadA2)
        {
            double[] loadA2Mass = { loadA2.Mass };
            ROBOT_RETVAL ret = Module1.Robot_GetLoadDataA2(this.actRobot, loadA2Mass, ((Frame)loadA2.CenterOfMass).GetUnmanaged(), ((Vector3)loadA2.Inertia).GetUnmanaged());
            loadA2.Mass = loadA2Mass[0];
            this.CheckMadaReturn(ret);
        }

        public virtual unsafe void GetLoadDataA3(Load loadA3)
        {
            double[] loadA3Mass = { loadA3.Mass };
            ROBOT_RETVAL ret = Module1.Robot_GetLoadDataA3(this.actRobot, loadA3Mass, ((Frame)loadA3.CenterOfMass).GetUnmanaged(), ((Vector3)loadA3.Inertia).GetUnmanaged());
            loadA3.Mass = loadA3Mass[0];
            this.CheckMadaReturn(ret);
        }

        /// <summary>
        /// One caller array is passed through, and the status is checked rather than returned.
        /// </summary>
        public virtual unsafe void GetAko(double[] ako)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetAko(this.actRobot, ako);
            this.CheckMadaReturn(ret);
        }

        /// <summary>
        /// Eleven caller-allocated arrays go to the kernel in exactly this order; swapping two of
        /// them would not be caught at compile time, since all share one type.
        /// </summary>
        public virtual unsafe void GetCBSModel(double[] r, double[] l, double[] A, double[] V0, double[] P0, double[] P1, double[] SIGN, double[] K0, double[] kappa, double[] C, double[] F1)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetCBSModel(this.actRobot, r, l, A, V0, P0, P1, SIGN, K0, kappa, C, F1);
            this.CheckMadaReturn(ret);
        }

        /// <summary>
        /// These int and double getters return the kernel value directly, with no status check.
        /// </summary>
        public virtual unsafe double GetInterpolationCycle()
        {
            return Module1.Robot_GetInterpolationCycle(this.actRobot);
        }

        public virtual unsafe int GetActiveAxis()
        {
            return Module1.Robot_GetActiveAxis(this.actRobot);
        }

        /// <summary>
        /// Any int from the kernel is cast, so a value with no ToolDirection member still comes
        /// back as that number.
        /// </summary>
        public virtual unsafe ToolDirection GetToolDirection()
        {
            return (ToolDirection)Module1.Robot_GetToolDirection(this.actRobot);
        }

        /// <summary>
        /// GetBase, GetTIroRo, GetTFlWp, GetTRoWo and GetRobroot share one pattern: a new Frame is
        /// handed to the kernel, the status is checked, and that Frame is returned.
        /// </summary>
        public virtual unsafe IFrame GetBase()
        {
            Frame result = new Frame();
            this.CheckMadaReturn(Module1.Robot_GetBase(this.actRobot, result.GetUnmanaged()));
            return result;
        }

        public virtual unsafe int GetIpoMode()
        {
            return Module1.Robot_GetIpoMode(this.actRobot);
        }

        /// <summary>
        /// The maximum velocity, acceleration and jerk getters take a caller array for the value
        /// and return the converted status instead of checking it.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE GetMaxVelCP(double[] pVel)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetMaxVelCP(this.actRobot, pVel);
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe ROBOT_RETURN_TYPE GetMaxVelOri1(double[] pVel)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetMaxVelOri1(this.actRobot, pVel);
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe ROBOT_RETURN_TYPE GetMaxVelOri2(double[] pVel)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetMaxVelOri2(this.actRobot, pVel);
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe ROBOT_RETURN_TYPE GetMaxAccCP(double[] pAcc)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetMaxAccCP(this.actRobot, pAcc);
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe ROBOT_RETURN_TYPE GetMaxAccOri1(double[] pAcc)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetMaxAccOri1(this.actRobot, pAcc);
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe ROBOT_RETURN_TYPE GetMaxAccOri2(double[] pAcc)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetMaxAccOri2(this.actRobot, pAcc);
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe ROBOT_RETURN_TYPE GetMaxJerkCP(double[] pJerk)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetMaxJerkCP(this.actRobot, pJerk);
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe ROBOT_RETURN_TYPE GetMaxJerkOri(double[] pJerk)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetMaxJerkOri(this.actRobot, pJerk);
            return this.GetRobotReturnValue(ret);
        }

        /// <summary>
        /// The per-axis variants pass axIdx before the output array, and the index goes to the
        /// kernel unchecked.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE GetMaxMotVelPostRatMotAx(int axIdx, double[] maxVel)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetMaxMotVelPostRatMotAx(this.actRobot, axIdx, maxVel);
            return this.GetRobotReturnValue(ret);
        }

        /// <summary>
        /// Like the maximum getters: one caller array is filled through the kernel and the
        /// converted status is returned.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE GetVelActMa(double[] pVelActMa)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetVelActMa(this.actRobot, pVelActMa);
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe ROBOT_RETURN_TYPE GetMaxMotAccPostRatMotAx(int axIdx, double[] maxAcc)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetMaxMotAccPostRatMotAx(this.actRobot, axIdx, maxAcc);
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe ROBOT_RETURN_TYPE GetAccActMa(double[] pAccActMa)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetAccActMa(this.actRobot, pAccActMa);
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe ROBOT_RETURN_TYPE GetMaxAxisJerk(int axIdx, double[] maxJerk)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetMaxAxisJerk(this.actRobot, axIdx, maxJerk);
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe ROBOT_RETURN_TYPE GetMaxGearJerk(int axIdx, double[] maxJerk)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetMaxGearJerk(this.actRobot, axIdx, maxJerk);
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe ROBOT_RETURN_TYPE GetRoreFactor(int axIdx, double[] factor)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetRoreFactor(this.actRobot, axIdx, factor);
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe ROBOT_RETURN_TYPE GetMaxApproxDis(int axIdx, double[] maxDis)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetMaxApproxDis(this.actRobot, axIdx, maxDis);
            return this.GetRobotReturnValue(ret);
        }

        /// <summary>
        /// One caller array for the factor; the converted status is returned.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE GetRedAccDyn(double[] factor)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetRedAccDyn(this.actRobot, factor);
            return this.GetRobotReturnValue(ret);
        }

        /// <summary>
        /// GetExAxNum and GetRobAxNum are separate kernel counts, while ToAxes reserves slots 0 to
        /// 5 and 6 to 11 whatever they return.
        /// </summary>
        public virtual unsafe int GetExAxNum()
        {
            return Module1.Robot_GetExAxNum(this.actRobot);
        }

        public virtual unsafe double GetDefFltPtp()
        {
            return Module1.Robot_GetDefFltPtp(this.actRobot);
        }

        public virtual unsafe IFrame GetTIroRo()
        {
            Frame result = new Frame();
            this.CheckMadaReturn(Module1.Robot_GetTIroRo(this.actRobot, result.GetUnmanaged()));
            return result;
        }

        public virtual unsafe IFrame GetTFlWp()
        {
            Frame result = new Frame();
            this.CheckMadaReturn(Module1.Robot_GetTFlWp(this.actRobot, result.GetUnmanaged()));
            return result;
        }

        public virtual unsafe IFrame GetTRoWo()
        {
            Frame result = new Frame();
            this.CheckMadaReturn(Module1.Robot_GetTRoWo(this.actRobot, result.GetUnmanaged()));
            return result;
        }

        /// <summary>
        /// These int getters return the kernel value directly, with no status check.
        /// </summary>
        public virtual unsafe int GetAdapAcc()
        {
            return Module1.Robot_GetAdapAcc(this.actRobot);
        }

        public virtual unsafe int GetAsyncExAxDecouple()
        {
            return Module1.Robot_GetAsyncExAxDecouple(this.actRobot);
        }

        public virtual unsafe int GetAsyncAxis()
        {
            return Module1.Robot_GetAsyncAxis(this.actRobot);
        }

        /// <summary>
        /// Takes the same five arrays as the first five parameters of
        /// GetDenavitHartenbergParameters, without the frame arguments, and checks the status.
        /// </summary>
        public virtual unsafe void SetDenavitHartenbergParameters(double[] a, double[] alpha, double[] d, double[] theta, double[] elDH)
        {
            ROBOT_RETVAL ret = Module1.Robot_SetDenavitHartenbergParameters(this.actRobot, a, alpha, d, theta, elDH);
            this.CheckMadaReturn(ret);
        }

        public virtual unsafe double GetL56()
        {
            return Module1.Robot_GetL56(this.actRobot);
        }

        /// <summary>
        /// SetL56 returns the converted status and passes errorNr through, while GetL56 reads the
        /// value without any status.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE SetL56(double l56, int[] errorNr)
        {
            ROBOT_RETVAL ret = Module1.Robot_SetL56(this.actRobot, l56, errorNr);
            return this.GetRobotReturnValue(ret);
        }

        /// <summary>
        /// Same pattern as SetLoad: a concrete Frame and Vector3 are required, and the mass is
        /// copied back from the kernel's array.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE SetLoadDataHand(Load loadHand, int[] errorNr)
        {
            double[] loadHandMass = { loadHand.Mass };
            ROBOT_RETVAL ret = Module1.Robot_SetLoadDataHand(this.actRobot, loadHandMass, ((Frame)loadHand.CenterOfMass).GetUnmanaged(), ((Vector3)loadHand.Inertia).GetUnmanaged(), errorNr);
            loadHand.Mass = loadHandMass[0];
            return this.GetRobotReturnValue(ret);
        }

        /// <summary>
        /// Same as Forward, but through Robot_ForwardHA.
        /// </summary>
        public virtual unsafe ICartesianPosition ForwardHA(Dictionary<int, double> axis)
        {
            CartesianPosition result = new CartesianPosition();
            double[] axisValues = ToAxes(axis);
            this.CheckMadaReturn(Module1.Robot_ForwardHA(this.actRobot, axisValues, result.GetUnmanaged()));
            return result;
        }

        /// <summary>
        /// axisInput is converted with ToAxes like every axis dictionary, so axes it lacks reach
        /// the kernel as 0.0; the result always has keys 0 to 11.
        /// </summary>
        public virtual unsafe Dictionary<int, double> BackwardHA(ICartesianPosition cartInput, Dictionary<int, double> axisInput)
        {
            double[] result = new double[12];
            double[] axisInputValues = ToAxes(axisInput);
            this.CheckMadaReturn(Module1.Robot_BackwardHA(this.actRobot, ((CartesianPosition)cartInput).GetUnmanaged(), axisInputValues, result));
            return ToDictionary(result);
        }

        /// <summary>
        /// Both positions become 12-slot arrays, so currAxisPos {3: 190} and lastAxisPos {3: -170}
        /// reach the kernel with every other slot at 0.
        /// </summary>
        public virtual unsafe Dictionary<int, double> ShortestPath(Dictionary<int, double> currAxisPos, Dictionary<int, double> lastAxisPos)
        {
            double[] result = new double[12];
            double[] currAxisPosValues = ToAxes(currAxisPos);
            double[] lastAxisPosValues = ToAxes(lastAxisPos);
            this.CheckMadaReturn(Module1.Robot_ShortestPath(this.actRobot, currAxisPosValues, lastAxisPosValues, result));
            return ToDictionary(result);
        }

        /// <summary>
        /// The position is the only input; the kernel's result comes back as the converted status.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE CheckAxisLimits(Dictionary<int, double> axisPos)
        {
            double[] axisPosValues = ToAxes(axisPos);
            ROBOT_RETVAL ret = Module1.Robot_CheckAxisLimits(this.actRobot, axisPosValues);
            return this.GetRobotReturnValue(ret);
        }

        /// <summary>
        /// Both motor and joint conversions pad their input to 12 slots and return all 12, so
        /// converting {0: x} one way and back gives 12 entries.
        /// </summary>
        public virtual unsafe Dictionary<int, double> TransferMotorToJointAngles(Dictionary<int, double> motorPos)
        {
            double[] result = new double[12];
            double[] motorPosValues = ToAxes(motorPos);
            this.CheckMadaReturn(Module1.Robot_TransferMotorToJointAngles(this.actRobot, motorPosValues, result));
            return ToDictionary(result);
        }

        public virtual unsafe Dictionary<int, double> TransferJointToMotorAngles(Dictionary<int, double> axisPos)
        {
            double[] result = new double[12];
            double[] axisPosValues = ToAxes(axisPos);
            this.CheckMadaReturn(Module1.Robot_TransferJointToMotorAngles(this.actRobot, axisPosValues, result));
            return ToDictionary(result);
        }

        /// <summary>
        /// singDist must be a concrete Vector3 because of the cast; it is handed over with the axis
        /// array, and the status is returned.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE SingulDist(IVector3 singDist, Dictionary<int, double> axisPos)
        {
            double[] axisPosValues = ToAxes(axisPos);
            ROBOT_RETVAL ret = Module1.Robot_SingulDist(this.actRobot, ((Vector3)singDist).GetUnmanaged(), axisPosValues);
            return this.GetRobotReturnValue(ret);
        }

        /// <summary>
        /// calcMode sits between the arrays here, in the kernel's argument order; all arrays are
        /// caller-allocated.
        /// </summary>
        public virtual unsafe void CalcDirectDynamics(double[] q, double[] qd, double[] massMatrix, int calcMode, double[] coriolis, double[] gravitiy)
        {
            ROBOT_RETVAL ret = Module1.Robot_CalcDirectDynamics(this.actRobot, q, qd, massMatrix, calcMode, coriolis, gravitiy);
            this.CheckMadaReturn(ret);
        }

        /// <summary>
        /// The friction, inertia and efficiency setters pass their array with errorNr and return
        /// the converted status, while their getters check it.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE SetStaticFriction(double[] rh, int[] errorNr)
        {
            ROBOT_RETVAL ret = Module1.Robot_SetStaticFriction(this.actRobot, rh, errorNr);
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe ROBOT_RETURN_TYPE SetViscoseFriction(double[] rv, int[] errorNr)
        {
            ROBOT_RETVAL ret = Module1.Robot_SetViscoseFriction(this.actRobot, rv, errorNr);
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe ROBOT_RETURN_TYPE SetMotorInertia(double[] JA, int[] errorNr)
        {
            ROBOT_RETVAL ret = Module1.Robot_SetMotorInertia(this.actRobot, JA, errorNr);
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe ROBOT_RETURN_TYPE SetEfficiencyFactor(double[] rz, int[] errorNr)
        {
            ROBOT_RETVAL ret = Module1.Robot_SetEfficiencyFactor(this.actRobot, rz, errorNr);
            return this.GetRobotReturnValue(ret);
        }

        /// <summary>
        /// Nine caller arrays, three per body, go to the kernel unchanged; the status is checked,
        /// not returned.
        /// </summary>
        public virtual unsafe void JoinBodies(double[] body1m, double[] body1cm, double[] body1I, double[] body2m, double[] body2cm, double[] body2I, double[] body3m, double[] body3cm, double[] body3I)
        {
            ROBOT_RETVAL ret = Module1.Robot_JoinBodies(this.actRobot, body1m, body1cm, body1I, body2m, body2cm, body2I, body3m, body3cm, body3I);
            this.CheckMadaReturn(ret);
        }

        /// <summary>
        /// Unlike the Load-based link methods, this one takes mass, centre of mass and inertia as
        /// plain caller arrays.
        /// </summary>
        public virtual unsafe void GetLoadDataLink(int linkIdx, double[] mass, double[] centerOfMass, double[] inertia)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetLoadDataLink(this.actRobot, linkIdx, mass, centerOfMass, inertia);
            this.CheckMadaReturn(ret);
        }

        /// <summary>
        /// The rigid-body and default link load methods, set and get alike, all use the Load
        /// pattern and copy the kernel's mass back before checking the status.
        /// </summary>
        public virtual unsafe void SetRigidBodyLoadDataLink(int linkIdx, Load load)
        {
            double[] loadMass = { load.Mass };
            ROBOT_RETVAL ret = Module1.Robot_SetRigidBodyLoadDataLink(this.actRobot, linkIdx, loadMass, ((Frame)load.CenterOfMass).GetUnmanaged(), ((Vector3)load.Inertia).GetUnmanaged());
            load.Mass = loadMass[0];
            this.CheckMadaReturn(ret);
        }

        public virtual unsafe void GetRigidBodyLoadDataLink(int linkIdx, Load load)
        {
            double[] loadMass = { load.Mass };
            ROBOT_RETVAL ret = Module1.Robot_GetRigidBodyLoadDataLink(this.actRobot, linkIdx, loadMass, ((Frame)load.CenterOfMass).GetUnmanaged(), ((Vector3)load.Inertia).GetUnmanaged());
            load.Mass = loadMass[0];
            this.CheckMadaReturn(ret);
        }

        public virtual unsafe void SetDefaultLoadDataLink(int linkIdx, Load load)
        {
            double[] loadMass = { load.Mass };
            ROBOT_RETVAL ret = Module1.Robot_SetDefaultLoadDataLink(this.actRobot, linkIdx, loadMass, ((Frame)load.CenterOfMass).GetUnmanaged(), ((Vector3)load.Inertia).GetUnmanaged());
            load.Mass = loadMass[0];
            this.CheckMadaReturn(ret);
        }

        public virtual unsafe void GetDefaultLoadDataLink(int linkIdx, Load load)
        {
            double[] loadMass = { load.Mass };
            ROBOT_RETVAL ret = Module1.Robot_GetDefaultLoadDataLink(this.actRobot, linkIdx, loadMass, ((Frame)load.CenterOfMass).GetUnmanaged(), ((Vector3)load.Inertia).GetUnmanaged());
            load.Mass = loadMass[0];
            this.CheckMadaReturn(ret);
        }

        /// <summary>
        /// Same arguments as GetDenavitHartenbergParameters, but the status is converted and
        /// returned instead of checked.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE GetDenavitHartenbergParametersExtended(double[] a, double[] alpha, double[] d, double[] theta, double[] elDH, IVector3 PDH1Ro, IEulerZYX RDH1Ro, IVector3 PWpDHn, IEulerZYX RWpDHn, IVector3 PFlWp, IEulerZYX RFlWp)
        {
            ROBOT_RETVAL ret = Module1.Robot_GetDenavitHartenbergParametersExtended(this.actRobot, a, alpha, d, theta, elDH, ((Vector3)PDH1Ro).GetUnmanaged(), ((EulerZYX)RDH1Ro).GetUnmanaged(), ((Vector3)PWpDHn).GetUnmanaged(), ((EulerZYX)RWpDHn).GetUnmanaged(), ((Vector3)PFlWp).GetUnmanaged(), ((EulerZYX)RFlWp).GetUnmanaged());
            return this.GetRobotReturnValue(ret);
        }

        /// <summary>
        /// frame must be a concrete Frame because of the cast; GetRobroot reads the value back into
        /// a new Frame.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE SetRobroot(IFrame frame)
        {
            ROBOT_RETVAL ret = Module1.Robot_SetRobroot(this.actRobot, ((Frame)frame).GetUnmanaged());
            return this.GetRobotReturnValue(ret);
        }

        public virtual unsafe IFrame GetRobroot()
        {
            Frame result = new Frame();
            this.CheckMadaReturn(Module1.Robot_GetRobroot(this.actRobot, result.GetUnmanaged()));
            return result;
        }

        /// <summary>
        /// All arrays, errorNr included, are caller-allocated and passed through; dt and
        /// filterLength go by value, and the status is returned rather than checked.
        /// </summary>
        public virtual unsafe ROBOT_RETURN_TYPE PlanAndInterpHfpList(double[] position, int[] uberFlag, double[] ueberRadius, double[] prozVel, double[] prozAcc, double dt, int filterLength, int[] tPlan, double[] ptpAxisPos, int[] errorNr)
        {
            ROBOT_RETVAL ret = Module1.Robot_PlanAndInterpHfpList(this.actRobot, position, uberFlag, ueberRadius, prozVel, prozAcc, dt, filterLength, tPlan, ptpAxisPos, errorNr);
            return this.GetRobotReturnValue(ret);
        }
    }
}
