/*
 * Wraps a native robot object reached through a pointer and forwards each call to it. Most calls
 * pass the native return code to CheckMadaReturn, which raises InvalidOperationException for
 * anything other than RET_OK. GetAllMessages reads messages by index, starting at 1, until the
 * native call reports a failure. GetRobotReturnValue converts a native status into the public
 * return enum, and a second CheckMadaReturn overload checks that enum.
 */
using System;
using System.Runtime.InteropServices;
using BelneVel.KernelSystemWrapper.Math;
using BelneVel.KernelSystemWrapper.Mada;

namespace BelneVel.KernelSystem84.Mada
{
    /// <summary>
    /// Represents a Robot base class
    /// </summary>
    public partial class Robot : IRobotExtended2, IDisposable
    {
        /// <summary>
        /// Native robot object used by every method here; each call dereferences it without a null
        /// check, so it must be set before any method is used.
        /// </summary>
        private unsafe CRobotExpert* actRobot;

        /// <summary>
        /// Load specified Madas
        /// </summary>
        /// <param name="madaDir">specification mada (mandatory)</param>
        /// <param name="configDir">config mada (mandatory, just in case of fake-robot, also options.ini, fence-key and restore needed - they're search in configDir, too)</param>
        /// <param name="motorDir">motor mada (optional)</param>
        /// <returns></returns>
        public virtual ROBOT_RETURN_TYPE LoadMada(string madaDir, string configDir, string motorDir)
        {
            // Forwards to the four-argument overload, passing an empty string in the third
            // position.
            return this.LoadMada(madaDir, configDir, "", motorDir);
        }

        /// <summary>
        /// Check if a license is valid
        /// </summary>
        public virtual unsafe void CheckLicense(string licensePath)
        {
            IntPtr managedStr;
            sbyte* unmanagedStr;

            // Copies the path into unmanaged memory as a null-terminated ANSI string, which is the
            // form the native call takes.
            managedStr = Marshal.StringToHGlobalAnsi(licensePath);
            unmanagedStr = (sbyte*)managedStr.ToPointer();
            actRobot->checkLicense(unmanagedStr);
        }

        /// <summary>
        /// Gets all Mada messages. Starts with message index 1
        /// </summary>
        /// <returns>All Mada messages as a list</returns>
        public virtual unsafe System.Collections.ArrayList GetAllMessages()
        {
            // Message numbering starts at 1, so index 0 is never requested.
            uint i = 1;
            KrcMessage krcMessage;
            System.Collections.ArrayList messages = new System.Collections.ArrayList();
            do
            {
                // A new KrcMessage is made for each index so that no two list entries share one
                // native buffer.
                krcMessage = new KrcMessage();
                // The first index that does not return RET_OK ends the list, so later messages
                // after a gap are never read. If index 1 fails, the list is empty.
                if(actRobot->getKrcMessage(i, krcMessage.GetUnmanaged()) != ROBOT_RETVAL.RET_OK)
                    break;

                messages.Add(krcMessage);
                // i is unsigned, so the loop condition i > 0 only becomes false when i wraps from
                // uint.MaxValue to 0.
                i++;
            } while (i > 0);

            return messages;
        }

        /// <summary>
        /// Prints the dynamic model to console
        /// </summary>
        public virtual unsafe void printDynamicModel()
        {
            ROBOT_RETVAL ret = actRobot->printDynamicModel();
            CheckMadaReturn(ret);
        }

        /// <summary>
        /// Sets the tool transformation
        /// </summary>
        public virtual unsafe void SetTool(IFrame tool)
        {
            // Casts to this library's Frame to reach its native frame; any other IFrame
            // implementation throws InvalidCastException.
            ROBOT_RETVAL ret = actRobot->setTool(((BelneVel.KernelSystem84.Math.Frame)tool).GetUnmanaged());
            CheckMadaReturn(ret);
        }


        /// <summary>
        /// Sets the base transformation
        /// </summary>
        public virtual unsafe void SetBase(IFrame @base)
        {
            // Needs the same concrete Frame as SetTool.
            ROBOT_RETVAL ret = actRobot->setBase(((BelneVel.KernelSystem84.Math.Frame)@base).GetUnmanaged());
            CheckMadaReturn(ret);
        }

        /// <summary>
        /// Configures the transformation 
        /// </summary>
        public virtual unsafe void ConfigureTransformation()
        {
            // Loading new madas makes later calls report RET_TRAFO_NOT_CONFIGURED until this has
            // run.
            ROBOT_RETVAL ret = actRobot->configureTransformation();
            CheckMadaReturn(ret);   
        }

        #region Extensionmethods
        /// <summary>
        /// Get the underlying CRobotExpert
        /// </summary>
        /// <returns></returns>
        internal unsafe CRobotExpert* GetUnmanaged()
        {
            return actRobot;
        }

        /// <summary>
        /// Checks the MADA return
        /// </summary>
        /// <param name="robotRet"></param>
        private void CheckMadaReturn(ROBOT_RETVAL robotRet)
        {
            // RET_OK returns silently. Each known failure code has its own message, and any other
            // code gets the generic message at the end.
            if (robotRet != ROBOT_RETVAL.RET_OK)
            {
                if (robotRet == ROBOT_RETVAL.RET_MADAS_INVALID)
                {
                    throw new InvalidOperationException("Madas are invalid.");
                }
                else if (robotRet == ROBOT_RETVAL.RET_NOK)
                {
                    throw new InvalidOperationException("Ein Fehler ist aufgetreten. Eg wrong parameters were given to method.");
                }
                else if (robotRet == ROBOT_RETVAL.RET_TRAFO_NOT_CONFIGURED)
                {
                    throw new InvalidOperationException("Transformation not configured. Call ConfigureTransformation after loading new madas.");
                }
                else if (robotRet == ROBOT_RETVAL.RET_DYMODEL_NOT_CONFIGURED)
                {
                    throw new InvalidOperationException("Dynamic model not configured. Call ConfigureDynamicModel after loading new madas.");
                }
                else if (robotRet == ROBOT_RETVAL.RET_INPUT_INVALID)
                {
                    throw new InvalidOperationException("Inputs are invalid.");
                }
                else
                {
                    throw new InvalidOperationException("Method return result not known.");
                }
            }
        }

        /// <summary>
        /// Throws only for INVALID_ERS_MADA and ERS_ERROR. Every other value passes, including
        /// codes that GetRobotReturnValue copied over from ROBOT_RETVAL.
        /// </summary>
        private void CheckMadaReturn(ROBOT_RETURN_TYPE robotRet)
        {
            if (robotRet == ROBOT_RETURN_TYPE.INVALID_ERS_MADA)
            {
                throw new InvalidOperationException("Madas are invalid.");
            }
            else if (robotRet == ROBOT_RETURN_TYPE.ERS_ERROR)
            {
                throw new InvalidOperationException("Madas have an error.");
            }
        }

        /// <summary>
        /// Converts a ROBOT_RETVAL to a ROBOT_RETURN_TYPE
        /// </summary>
        /// <param name="ret"></param>
        /// <returns></returns>
        private ROBOT_RETURN_TYPE GetRobotReturnValue(ROBOT_RETVAL ret)
        {
            // Failure codes are cast straight into the return enum with their numeric value kept;
            // for example, RET_NOK becomes the ROBOT_RETURN_TYPE member with the same number. Only
            // RET_OK is renamed, to ROBOT_OK, and unlisted codes fall back to ERS_ERROR.
            switch (ret)
            {
                case ROBOT_RETVAL.RET_INPUT_INVALID:
                    return (ROBOT_RETURN_TYPE) ROBOT_RETVAL.RET_INPUT_INVALID;
                case ROBOT_RETVAL.RET_TRAFO_NOT_CONFIGURED:
                    return (ROBOT_RETURN_TYPE) ROBOT_RETVAL.RET_TRAFO_NOT_CONFIGURED;
                case ROBOT_RETVAL.RET_DYMODEL_NOT_CONFIGURED:
                    return (ROBOT_RETURN_TYPE) ROBOT_RETVAL.RET_DYMODEL_NOT_CONFIGURED;
                case ROBOT_RETVAL.RET_MADAS_INVALID:
                    return (ROBOT_RETURN_TYPE) ROBOT_RETVAL.RET_MADAS_INVALID;
                case ROBOT_RETVAL.RET_NOK:
                    return (ROBOT_RETURN_TYPE)ROBOT_RETVAL.RET_NOK;
                case ROBOT_RETVAL.RET_OK:
                    return ROBOT_RETURN_TYPE.ROBOT_OK;
                default:
                    return ROBOT_RETURN_TYPE.ERS_ERROR;
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Runs the release with disposing set to true. SuppressFinalize then stops the
            // finalizer from releasing the object a second time.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
