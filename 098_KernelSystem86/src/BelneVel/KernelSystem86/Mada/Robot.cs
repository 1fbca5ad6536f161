/*
 * Exposes the native robot model held in actRobot to managed callers. Each public method marshals
 * its arguments and calls a Module1 function; where a status comes back, CheckMadaReturn turns it
 * into an exception. Frames cross the boundary as this library's Frame objects, and messages as
 * KrcMessage objects filled by number. A second native block, prevAxisPos, holds a previous axis
 * position that is written, cleared and queried here. Dispose releases through xs or xt.
 */
namespace BelneVel.KernelSystem86.Mada
{
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;
	using BelneVel.KernelSystemWrapper.Mada;
	using BelneVel.KernelSystemWrapper.Math;

	public partial class Robot : IRobotExtended2, IDisposable
	{
        private unsafe CRobotExpert* actRobot;
        private unsafe CAxisPosition* prevAxisPos;

        public virtual ROBOT_RETURN_TYPE LoadMada(string madaDir, string configDir, string motorDir)
        {
            // Passes an empty string as the third argument of the four-path overload, between
            // configDir and motorDir.
            return LoadMada(madaDir, configDir, "", motorDir);
        }

        public virtual unsafe void CheckLicense(string licensePath)
        {
            sbyte* ptr;
            IntPtr intPtr;
            // The path is copied into an ANSI string in unmanaged memory, and that pointer is what
            // the native call receives.
            intPtr = Marshal.StringToHGlobalAnsi(licensePath);
            ptr = (sbyte*)intPtr.ToPointer();
            Module1.ul((CRobotBase*)this.actRobot, ptr);
        }

        public virtual unsafe ArrayList GetAllMessages()
        {
            // Numbers start at 1 and rise by one; the first nonzero result from Module1.vd ends
            // the list. For example, if numbers 1 and 2 return 0 and 3 does not, two messages are
            // returned. The while test only ends the loop if the counter wraps from 4294967295 to
            // 0. Returned KrcMessage objects belong to the caller.
            uint messageNumber = 1u;
            ArrayList messages = new ArrayList();
            do
            {
                KrcMessage krcMessage = new KrcMessage();
                if (Module1.vd((CRobotBase*)this.actRobot, messageNumber, krcMessage.GetUnmanaged()) != 0)
                {
                    break;
                }
                messages.Add(krcMessage);
                messageNumber = messageNumber + 1u;
            }
            while (messageNumber > 0u);
            return messages;
        }

        public virtual unsafe void printDynamicModel()
        {
            ROBOT_RETVAL rETVAL = Module1.wk(this.actRobot);
            this.CheckMadaReturn(rETVAL);
        }

        public virtual unsafe void SetTool(IFrame tool)
        {
            // tool must be this library's Frame, or the cast throws InvalidCastException before
            // anything reaches native code.
            ROBOT_RETVAL rETVAL = Module1.ub((CRobot*)this.actRobot, ((BelneVel.KernelSystem86.Math.Frame)tool).GetUnmanaged());
            this.CheckMadaReturn(rETVAL);
        }

        /// <summary>
        /// axis needs at least 12 values: elements 0 to 5 go to Module1.wo and 6 to 11 to
        /// Module1.wp, each at slot 0 to 5. A shorter array throws IndexOutOfRangeException after
        /// the earlier values are written. The first call matches the one
        /// ResetValidityPrevAxisPosition makes.
        /// </summary>
        public unsafe void SetPrevAxisPosition(double[] axis)
        {
            Module1.wr(this.prevAxisPos, 4095);
            for (int i = 0; i < 6; i = i + 1)
            {
                Module1.wo(this.prevAxisPos, i, axis[i]);
            }
            for (int j = 0; j < 6; j = j + 1)
            {
                Module1.wp(this.prevAxisPos, j, axis[j + 6]);
            }
        }

        public unsafe int IsPrevAxisPosValid()
        {
            // Gives 1 when Module1.wq returns a positive value and 0 otherwise; for example 3
            // gives 1, while 0 or -1 gives 0.
            return ((Module1.wq(this.prevAxisPos) <= 0 ? 0 : 1) == 1 ? 1 : 0);
        }

        public unsafe void ResetValidityPrevAxisPosition()
        {
            Module1.wr(this.prevAxisPos, 4095);
        }

        public virtual unsafe void ConfigureTransformation()
        {
            // The message CheckMadaReturn raises for ROBOT_RETVAL_NO_TRAFO_CONFIG tells callers to
            // come here after new madas are loaded.
            ROBOT_RETVAL rETVAL = Module1.ue((CRobot*)this.actRobot);
            this.CheckMadaReturn(rETVAL);
        }

        public virtual unsafe IFrame GetTool()
        {
            BelneVel.KernelSystem86.Math.Frame frame = new BelneVel.KernelSystem86.Math.Frame();
            ROBOT_RETVAL rETVAL = Module1.un((CRobotBase*)this.actRobot, frame.GetUnmanaged());
            this.CheckMadaReturn(rETVAL);
            return frame;
        }

        internal unsafe CRobotExpert* GetUnmanaged()
        {
            return this.actRobot;
        }

        /// <summary>
        /// Success returns quietly. Each of the five known failure codes throws
        /// InvalidOperationException with its own text, and any other value throws the
        /// unknown-result message.
        /// </summary>
        private void CheckMadaReturn(ROBOT_RETVAL robotRet)
        {
            if (robotRet != ROBOT_RETVAL.ROBOT_RETVAL_SUCCESS)
            {
                if (robotRet == ROBOT_RETVAL.ROBOT_RETVAL_NO_MADA)
                {
                    throw new InvalidOperationException("Madas are invalid.");
                }
                if (robotRet == ROBOT_RETVAL.ROBOT_RETVAL_ERROR)
                {
                    throw new InvalidOperationException("Ein Fehler ist aufgetreten. Eg wrong parameters were given to method.");
                }
                if (robotRet == ROBOT_RETVAL.ROBOT_RETVAL_NO_TRAFO_CONFIG)
                {
                    throw new InvalidOperationException("Transformation not configured. Call ConfigureTransformation after loading new madas.");
                }
                if (robotRet == ROBOT_RETVAL.ROBOT_RETVAL_NO_DYN_CONFIG)
                {
                    throw new InvalidOperationException("Dynamic model not configured. Call ConfigureDynamicModel after loading new madas.");
                }
                if (robotRet == ROBOT_RETVAL.ROBOT_RETVAL_INPUT_NOT_VALID)
                {
                    throw new InvalidOperationException("Inputs are invalid.");
                }
                throw new InvalidOperationException("Method return result not known.");
            }
        }

        /// <summary>
        /// Only ROBOT_NO_MADA and ROBOT_CONFIG_ERROR throw; every other value, including
        /// ROBOT_INPUT_NOT_VALID, passes without error.
        /// </summary>
        private void CheckMadaReturn(ROBOT_RETURN_TYPE robotRet)
        {
            if (robotRet == ROBOT_RETURN_TYPE.ROBOT_NO_MADA)
            {
                throw new InvalidOperationException("Madas are invalid.");
            }
            if (robotRet == ROBOT_RETURN_TYPE.ROBOT_CONFIG_ERROR)
            {
                throw new InvalidOperationException("Madas have an error.");
            }
        }

        /// <summary>
        /// ROBOT_RETVAL_ERROR and any unlisted value both map to ROBOT_CONFIG_ERROR, so the
        /// ROBOT_RETURN_TYPE overload of CheckMadaReturn turns an unknown code into "Madas have an
        /// error."
        /// </summary>
        private ROBOT_RETURN_TYPE GetRobotReturnValue(ROBOT_RETVAL ret)
        {
            switch (ret)
            {
                case ROBOT_RETVAL.ROBOT_RETVAL_INPUT_NOT_VALID:
                {
                    return ROBOT_RETURN_TYPE.ROBOT_INPUT_NOT_VALID;
                }
                case ROBOT_RETVAL.ROBOT_RETVAL_NO_TRAFO_CONFIG:
                {
                    return ROBOT_RETURN_TYPE.ROBOT_NO_TRAFO_CONFIG;
                }
                case ROBOT_RETVAL.ROBOT_RETVAL_NO_DYN_CONFIG:
                {
                    return ROBOT_RETURN_TYPE.ROBOT_NO_DYN_CONFIG;
                }
                case ROBOT_RETVAL.ROBOT_RETVAL_NO_MADA:
                {
                    return ROBOT_RETURN_TYPE.ROBOT_NO_MADA;
                }
                case ROBOT_RETVAL.ROBOT_RETVAL_ERROR:
                {
                    return ROBOT_RETURN_TYPE.ROBOT_CONFIG_ERROR;
                }
                case ROBOT_RETVAL.ROBOT_RETVAL_SUCCESS:
                {
                    return ROBOT_RETURN_TYPE.ROBOTRETURN_OK;
                }
            }
            return ROBOT_RETURN_TYPE.ROBOT_CONFIG_ERROR;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Dispose() takes the xs branch and then suppresses finalization; a false argument
            // calls xt instead.
            if (disposing)
            {
                this.xs();
                return;
            }
            this.xt();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
