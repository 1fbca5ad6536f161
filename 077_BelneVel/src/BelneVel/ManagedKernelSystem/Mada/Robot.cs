/*
 * Wraps a robot model that lives in the native kernel library behind IRobot. The constructor
 * creates the model, every method passes its raw pointer together with the native blocks of the
 * managed wrappers, and Dispose destroys it. Strings reach the kernel as ANSI copies in unmanaged
 * memory that are freed when the call returns. Kernel return codes other than OK become
 * InvalidOperationException through Check, except in the three- and four-argument LoadMada
 * overloads, which hand the code back to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BelneVel.KernelSystem.Mada;
using BelneVel.ManagedKernelSystem.Math;
using KernelMath = BelneVel.KernelSystem.Math;

namespace BelneVel.ManagedKernelSystem.Mada
{
    /// <summary>
    /// The native kernel's robot model: machine data, tool and base, forward and backward
    /// kinematics. The model is created in the kernel when the robot is constructed.
    /// </summary>
    public class Robot : IRobot, IDisposable
    {
        /// <summary>
        /// Set by the constructor and cleared by Dispose, so a second Dispose finds null and does
        /// nothing.
        /// </summary>
        private unsafe CRobot* robot;

        public unsafe Robot()
        {
            this.robot = Module1.CRobot_Create();
        }

        /// <summary>
        /// Gives other wrappers in the assembly the raw model pointer; this object still owns it,
        /// and it is no longer valid after Dispose.
        /// </summary>
        internal unsafe CRobot* GetUnmanaged()
        {
            return this.robot;
        }

        public virtual unsafe void CheckLicense(string licensePath)
        {
            // The kernel takes a C string, so the path is copied to unmanaged memory as ANSI and
            // released in finally, even when the call throws.
            IntPtr path = Marshal.StringToHGlobalAnsi(licensePath);
            try
            {
                Module1.CRobot_CheckLicense(this.robot, (sbyte*)path.ToPointer());
            }
            finally
            {
                Marshal.FreeHGlobal(path);
            }
        }

        /// <summary>
        /// Loads the machine data with the directory as configuration and motor directory too, and
        /// throws when the kernel refuses it.
        /// </summary>
        public virtual void LoadMada(string madaDirectory)
        {
            // One directory serves as machine data, configuration and motor directory, and the
            // robot info directory is passed as empty through the three-argument overload.
            ROBOT_RETURN_TYPE ret = this.LoadMada(madaDirectory, madaDirectory, madaDirectory);
            if (ret != ROBOT_RETURN_TYPE.OK)
            {
                throw new InvalidOperationException("Loading madas failed: " + ret);
            }
        }

        public virtual ROBOT_RETURN_TYPE LoadMada(string madaDirectory, string configDir, string motorDir)
        {
            // An empty robot info directory reaches the kernel as an empty C string, not as a null
            // pointer.
            return this.LoadMada(madaDirectory, configDir, string.Empty, motorDir);
        }

        public virtual unsafe ROBOT_RETURN_TYPE LoadMada(string madaDirectory, string configDir, string robotInfoDir, string motorDir)
        {
            // Each path becomes its own unmanaged ANSI copy; all four are released in finally,
            // whatever the kernel returns.
            IntPtr mada = Marshal.StringToHGlobalAnsi(madaDirectory);
            IntPtr config = Marshal.StringToHGlobalAnsi(configDir);
            IntPtr robotInfo = Marshal.StringToHGlobalAnsi(robotInfoDir);
            IntPtr motor = Marshal.StringToHGlobalAnsi(motorDir);
            try
            {
                return Module1.CRobot_LoadMada(
                    this.robot, (sbyte*)mada.ToPointer(), (sbyte*)config.ToPointer(), (sbyte*)robotInfo.ToPointer(), (sbyte*)motor.ToPointer());
            }
            finally
            {
                Marshal.FreeHGlobal(mada);
                Marshal.FreeHGlobal(config);
                Marshal.FreeHGlobal(robotInfo);
                Marshal.FreeHGlobal(motor);
            }
        }

        public virtual unsafe void SetTool(KernelMath.IFrame toolFrame)
        {
            // The cast requires the concrete Frame wrapper, so any other IFrame implementation
            // throws InvalidCastException before the kernel is called.
            this.Check(Module1.CRobot_SetTool(this.robot, ((Frame)toolFrame).GetUnmanaged()));
        }

        public virtual unsafe void SetBase(KernelMath.IFrame baseFrame)
        {
            this.Check(Module1.CRobot_SetBase(this.robot, ((Frame)baseFrame).GetUnmanaged()));
        }

        /// <summary>
        /// The keys are the axis numbers 0 to 5 (A1 to A6) and 6 to 11 (E1 to E6).
        /// </summary>
        public virtual ICartesianPosition Forward(Dictionary<int, double> axis)
        {
            var axisPosition = new AxisPosition();
            IAxisPosition axes = axisPosition;
            foreach (KeyValuePair<int, double> value in axis)
            {
                // Key 2 sets A3, and key 8 sets E3 because its index is 8 − 6 = 2; axes missing
                // from the dictionary keep the values of a new AxisPosition.
                if (value.Key < 6)
                {
                    axisPosition.SetRobotAxis(value.Key, value.Value);
                }
                else
                {
                    axisPosition.SetExternalAxis(value.Key - 6, value.Value);
                }
            }

            return this.Forward(axes);
        }

        public virtual unsafe ICartesianPosition Forward(IAxisPosition axisPosition)
        {
            var result = new CartesianPosition();
            // The kernel writes its result into the new position's native block, and a failing
            // code throws before that result is returned.
            this.Check(Module1.CRobot_Forward(this.robot, ((AxisPosition)axisPosition).GetUnmanaged(), result.GetUnmanaged()));
            return result;
        }

        public virtual IAxisPosition Backward(ICartesianPosition cartesianPosition)
        {
            return this.Backward(cartesianPosition, null, null, null);
        }

        public virtual IAxisPosition Backward(ICartesianPosition position, KernelMath.IFrame toolFrame, KernelMath.IBaseFrame baseFrame)
        {
            return this.Backward(position, null, toolFrame, baseFrame);
        }

        /// <summary>
        /// A null seed, tool or base leaves the kernel's current one in use.
        /// </summary>
        public virtual unsafe IAxisPosition Backward(
            ICartesianPosition position, IAxisPosition originalAxisPosition, KernelMath.IFrame toolFrame, KernelMath.IBaseFrame baseFrame)
        {
            var result = new AxisPosition();
            // Each absent optional argument becomes a null pointer; present ones must be the
            // concrete wrapper types, or the casts throw.
            CAxisPosition* seed = originalAxisPosition == null ? null : ((AxisPosition)originalAxisPosition).GetUnmanaged();
            ml_CFrame* tool = toolFrame == null ? null : ((Frame)toolFrame).GetUnmanaged();
            CKrcBase* krcBase = baseFrame == null ? null : ((BaseFrame)baseFrame).GetUnmanaged();
            this.Check(Module1.CRobot_Backward(this.robot, ((CartesianPosition)position).GetUnmanaged(), seed, tool, krcBase, result.GetUnmanaged()));
            return result;
        }

        /// <summary>
        /// Message numbers start at 1; reading stops at the first number the kernel has no message
        /// for.
        /// </summary>
        public virtual unsafe ArrayList GetAllMessages()
        {
            var messages = new ArrayList();
            // The loop ends at the first nonzero return; the condition number > 0 also stops it if
            // the counter wraps past uint.MaxValue to zero.
            for (uint number = 1; number > 0; number++)
            {
                var message = new KrcMessage();
                if (Module1.CRobot_GetMessage(this.robot, number, message.GetUnmanaged()) != 0)
                {
                    // The message the kernel did not fill is disposed here, while the messages
                    // added to the list belong to the caller.
                    message.Dispose();
                    break;
                }

                messages.Add(message);
            }

            return messages;
        }

        public unsafe void Dispose()
        {
            if (this.robot != null)
            {
                Module1.CRobot_Destroy(this.robot);
                this.robot = null;
            }

            GC.SuppressFinalize(this);
        }

        private void Check(ROBOT_RETURN_TYPE ret)
        {
            if (ret != ROBOT_RETURN_TYPE.OK)
            {
                throw new InvalidOperationException(ret.ToString());
            }
        }
    }
}
