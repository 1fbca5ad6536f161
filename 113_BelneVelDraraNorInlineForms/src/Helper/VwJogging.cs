namespace BelneVel.DraraNor.InlineForms.Helper
{
    using System;
    using System.Globalization;

    using BelneVel.KrcJoggingServices.Interfaces;
    using BelneVel.Common.ApplicationServices.Interfaces.VariableProvider;
    using BelneVel.DraraNor.InlineForms.Interfaces;
    using BelneVel.SmartHMI.LegacySupport;
    using BelneVel.KRCModel.Robot;
    using BelneVel.KRCModel.Robot.Variables;
    using Syritia.Components;

    /// <summary>
    /// Class to handle all functionality relating to jogging.
    /// </summary>
    public class VwJogging
    {
        private readonly IMessageHelper messageHelper;
        private readonly IServiceProvider serviceProvider;

        private IAuthorizationService authorizationService;
        private IJogging joggingCore;
        private ILegacyKRCInterface legacyKrcInterface;
        private IVariableProvider variableProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="VwJogging" /> class.
        /// </summary>
        /// <param name="serviceProvider">service provider</param>
        /// <param name="messages">The messages.</param>
        public VwJogging(IServiceProvider serviceProvider, IMessageHelper messages)
        {
            this.serviceProvider = serviceProvider;
            this.messageHelper = messages;
        }

        /// <summary>
        /// gets a value whether the current robot is of articulated kinematic.
        /// </summary>
        public bool IsAbsoluteRobot
        {
            get
            {
                // The comparison is exact and case-sensitive. Any value other than "#NONE" counts
                // as true, and SetLoad does nothing while this is false.
                return VariableProvider.GetVariable<string>(null, "$abs_accur") != "#NONE";
            }
        }

        private IAuthorizationService AuthorizationService
        {
            get
            {
                // A null result from GetService is not cached, so the lookup is repeated on the
                // next access.
                if (this.authorizationService == null)
                {
                    this.authorizationService = this.serviceProvider.GetService(typeof(IAuthorizationService)) as IAuthorizationService;
                }

                return this.authorizationService;
            }
        }

        private IJogging JoggingCore
        {
            get
            {
                if (this.joggingCore == null)
                {
                    this.joggingCore = this.serviceProvider.GetService(typeof(IJogging)) as IJogging;
                }

                return this.joggingCore;
            }
        }

        private ILegacyKRCInterface LegacyKrcInterface
        {
            get
            {
                if (this.legacyKrcInterface == null)
                {
                    // Unlike the other services, a missing legacy interface throws instead of
                    // returning null.
                    this.legacyKrcInterface = this.serviceProvider.GetService(typeof(ILegacyKRCInterface)) as ILegacyKRCInterface;

                    if (this.legacyKrcInterface == null)
                    {
                        throw new ServiceNotFoundException("ILegacyKRCInterface");
                    }
                }

                return this.legacyKrcInterface;
            }
        }

        private IRobot Robot
        {
            get { return this.LegacyKrcInterface.Robot; }
        }

        private IVariableProvider VariableProvider
        {
            get
            {
                if (this.variableProvider == null)
                {
                    this.variableProvider = this.serviceProvider.GetService(typeof(IVariableProvider)) as IVariableProvider;
                }

                return this.variableProvider;
            }
        }

        private IKRLVariables Variables
        {
            get { return this.Robot.KRLVariables; }
        }

        /// <summary>
        /// Logic, whether the ToucUp should be done.
        /// </summary>
        /// <param name="toolNum">Thee toolnumber</param>
        /// <param name="baseNum">The basenumber</param>
        /// <returns>true if it is true.</returns>
        internal bool CanTouchUpLogic(int toolNum, int baseNum)
        {
            // The checks run in this order and stop at the first failure. Each failing check shows
            // at most one message.
            if (!this.CheckCalibration())
            {
                this.messageHelper.MsgErrorRobotNotCalibrated();
                return false;
            }

            if (!this.AuthorizationService.HasRight("TouchUp", null))
            {
                this.messageHelper.MsgErrorUserNotAllowedToTouchUp();
                return false;
            }

            // No message is shown here, because CheckAxisSingularity reports its own fault.
            if (!this.CheckAxisSingularity())
            {
                return false;
            }

            if (!this.CheckToolAndBaseLimits(toolNum, baseNum))
            {
                return false;
            }

            if (!this.CheckSoftwareLimits())
            {
                this.messageHelper.MsgErrorRobotOverSoftwareLimit();
                return false;
            }

            if (!this.CheckSoftwareLimitsAsync())
            {
                this.messageHelper.MsgErrorRobotOverSoftwareLimitAsync();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether axis singularity is reached.
        /// </summary>
        /// <returns>True if axis singularity reached.</returns>
        internal bool CheckAxisSingularity()
        {
            // Absolute values are used, so only the distance counts, not its sign.
            var distanceA1 =
                Math.Abs(
                    this.VariableProvider.GetDoubleVariable(
                        string.Empty,
                        "$SINGUL_DIST[1]"));
            var distanceA5 =
                Math.Abs(
                    this.VariableProvider.GetDoubleVariable(
                        string.Empty,
                        "$SINGUL_DIST[3]"));

            // This returns false when either distance is below its threshold: 50 for index 1, 1.1
            // for index 3. It returns true only when both are at or above them.
            if (distanceA1 < 50)
            {
                this.messageHelper.MsgFaultTouchUpA1();
                return false;
            }

            if (distanceA5 < 1.1)
            {
                this.messageHelper.MsgFaultTouchUpA5();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether RobotIsCalibrated.
        /// </summary>
        /// <returns>True if robot is calibrated.</returns>
        internal bool CheckCalibration()
        {
            return this.VariableProvider.GetBoolVariable(string.Empty, "$rob_cal");
        }

        /// <summary>
        /// Checks whether software limits are undercut.
        /// </summary>
        /// <returns>True if software limits are undercut.</returns>
        internal bool CheckSoftwareLimits()
        {
            // This is true only when the expression evaluates to "false", compared without case.
            // Any other reply, including an unexpected one, blocks the touch-up.
            return Robot.KRLVariables.ShowExpression("IsMessageSet(205)").ToLower() == "false";
        }

        /// <summary>
        /// Checks whether the absolute limits are undercut.
        /// </summary>
        /// <returns>True if the absolute limits are undercut.</returns>
        internal bool CheckSoftwareLimitsAsync()
        {
            return Robot.KRLVariables.ShowExpression("IsMessageSet(128)").ToLower() == "false";
        }

        /// <summary>
        /// Checks whether ArrayMax's are set for Tool and Base data
        /// </summary>
        /// <returns> True if ArrayMax equals or less then data number</returns>
        internal bool CheckToolAndBaseLimits(int toolNum, int baseNum)
        {
            // Only a number greater than the maximum fails. With MAX_TOOL 16, tool 16 passes and
            // tool 17 fails. The tool is checked before the base.
            if (Robot.KRLVariables.ShowVar<int>(string.Empty, "MAX_TOOL") < toolNum)
            {
                this.messageHelper.MsgToolDataInvalid(toolNum);
                return false;
            }

            if (Robot.KRLVariables.ShowVar<int>(string.Empty, "MAX_BASE") < baseNum)
            {
                this.messageHelper.MsgBaseDataInvalid(baseNum);
                return false;
            }

            return true;
        }

        /// <summary>
        /// If Base- and Toolcorrection are activated, this function returns true if both correction-values correspond to the limits of
        /// consistence.
        /// </summary>
        /// <returns>true if values are consistent</returns>
        internal bool CorrectionLimitsAreOk()
        {
            // Only X, Y and Z enter the check. The rotational parts of both frames are ignored.
            Frame baseCorrection = new Frame(this.Variables["BASE_CORR"].ADSValue as BelneVel.KRLDom.StructValue);
            Frame toolCorrection = new Frame(this.Variables["TOOL_CORR"].ADSValue as BelneVel.KRLDom.StructValue);

            // Calculates the distance of the (x, y, z)-correction-part to the zero-point (hypotenuse)
            double distanceBaseCorrection = Math.Pow(Math.Pow(baseCorrection.X, Convert.ToDouble(2)) + Math.Pow(baseCorrection.Y, Convert.ToDouble(2)) + Math.Pow(baseCorrection.Z, Convert.ToDouble(2)), Convert.ToDouble(0.5));
            double distanceToolCorrection = Math.Pow(Math.Pow(toolCorrection.X, Convert.ToDouble(2)) + Math.Pow(toolCorrection.Y, Convert.ToDouble(2)) + Math.Pow(toolCorrection.Z, Convert.ToDouble(2)), Convert.ToDouble(0.5));

            // Checks, if the hypotenuse is bigger then 20cm
            if (20 < distanceBaseCorrection)
            {
                // The check is strictly greater than 20. X 12, Y 16, Z 0 gives exactly 20 and
                // passes. When both corrections exceed the limit, only the base message is shown.
                this.messageHelper.MsgLimitOfBaseCorrIsExceeded();
                return false;
            }
            else if (20 < distanceToolCorrection)
            {
                this.messageHelper.MsgLimitOfToolCorrIsExceeded();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get the Base-String that is set.
        /// </summary>
        /// <param name="baseNumber">Number of the base</param>
        /// <returns>the Base-String</returns>
        internal string GetActiveBaseString(int baseNumber)
        {
            try
            {
                return this.JoggingCore.GetActiveBaseString(baseNumber);
            }
            catch (InvalidDataException ex)
            {
              // Each handler shows a message and then rethrows, so callers still receive the
              // original exception.
              this.messageHelper.MsgMissingData(ex.Message);
                throw;
            }
            catch (InvalidConfigurationException fcx)
            {
                this.messageHelper.MsgWrongConfiguration(fcx.Message);
                throw;
            }
            catch
            {
                this.messageHelper.MsgInternalError();
                throw;
            }
        }

        /// <summary>
        /// Get the Tool-String that is set.
        /// </summary>
        /// <param name="toolNumber">Number of the tool</param>
        /// <returns>the Tool-String</returns>
        internal string GetActiveToolString(int toolNumber)
        {
            return this.JoggingCore.GetActiveToolString(toolNumber);
        }

        /// <summary>
        /// Get the IPO-Mode for the point targeting
        /// </summary>
        /// <param name="baseNumber">Number of the base</param>
        /// <returns>Y IPO_FRAME_TYPE</returns>
        internal string GetIpoMode(int baseNumber)
        {
            try
            {
                string ipomode = "#BASE"; // Default $IPO_MODE
                // Base 0 returns "#BASE" without reading BASE_TYPE.
                if (baseNumber == 0)
                {
                    return ipomode; // Base 0 => World
                }

                // The value is trimmed and upper-cased. "#NONE" falls back to "#BASE", and any
                // read failure reports BASE_TYPE as missing and rethrows.
                ipomode = this.VariableProvider.GetVariable<string>(null, string.Format("BASE_TYPE[{0}]", baseNumber)).Trim().ToUpper();
                if (ipomode == "#NONE")
                {
                    return "#BASE";
                }
                else
                {
                    return ipomode;
                }
            }
            catch (System.Exception)
            {
                this.messageHelper.MsgMissingData(string.Format("BASE_TYPE[{0}]", baseNumber));
                throw;
            }
        }

        /// <summary>
        /// Activates the Base for Jogging.
        /// </summary>
        /// <param name="baseStr">base-string</param>
        /// <param name="baseNum">base-number</param>
        internal void SetBase(string baseStr, int baseNum)
        {
            this.VariableProvider.SetVariable(null, "$BASE", baseStr);
            this.VariableProvider.SetVariable(null, "$ACT_BASE", baseNum);
        }

        /// <summary>
        /// Activates the IpoMode for Jogging
        /// </summary>
        /// <param name="ipoMode">IPO_FRAME_TYPE string</param>
        /// <remarks>case sensitive with #-sign</remarks>
        internal void SetIpoMode(string ipoMode)
        {
            this.VariableProvider.SetVariable(null, "$IPO_MODE", ipoMode);
        }

        /// <summary>
        /// The wrapper for the several JoggingCore functions.
        /// </summary>
        /// <param name="baseStr">base-string</param>
        /// <param name="baseNumber">base-number</param>
        /// <param name="toolStr">tool-string</param>
        /// <param name="toolNumber">tool-number</param>
        /// <param name="ipoMode">IPO_FRAME_TYPE string</param>
        /// <remarks>case sensitive with #-sign</remarks>
        internal void SetJogData(string baseStr, int baseNumber, string toolStr, int toolNumber, string ipoMode)
        {
            // The tool number is also used as the load number.
            this.SetBase(baseStr, baseNumber);
            this.SetTool(toolStr, toolNumber);
            this.SetLoad(toolNumber);
            this.SetIpoMode(ipoMode);
        }

        /// <summary>
        /// Sets the load variables from given No.
        /// </summary>
        /// <param name="loadNumber">internal landalia load number</param>
        internal void SetLoad(int loadNumber)
        {
            if (!this.IsAbsoluteRobot)
            {
                return;
            }

            string load;

            // Load 0 or a negative mass in LOAD_DATA selects the default mass and centre of mass
            // instead of copying the whole record.
            if (loadNumber == 0)
            {
                this.VariableProvider.SetVariable(null, "$LOAD.M", "$DEF_L_M");
                this.VariableProvider.SetVariable(null, "$LOAD.CM", "$DEF_L_CM");
            }
            else if (this.Variables.ShowVar<double>(null, string.Format("LOAD_DATA[{0}].M", loadNumber)) < 0)
            {
                // If load.mass of LOAD_DATA[i] is negativ parameter are not valid
                this.VariableProvider.SetVariable(null, "$LOAD.M", "$DEF_L_M");
                this.VariableProvider.SetVariable(null, "$LOAD.CM", "$DEF_L_CM");
            }
            else
            {
                load = this.VariableProvider.GetVariable<string>(null, string.Format("LOAD_DATA[{0}]", loadNumber));
                this.VariableProvider.SetVariable(null, "$LOAD", load);
            }

            // A negative mass for A1 or A2 writes a zero mass and a zero frame.
            if (this.Variables.ShowVar<double>(null, "LOAD_A1_DATA.M") < 0)
            {
                this.VariableProvider.SetVariable(null, "$LOAD_A1.M", "0.0");
                this.VariableProvider.SetVariable(null, "$LOAD_A1.CM", "{X 0.0,Y 0.0,Z 0.0,A 0.0,B 0.0,C 0.0}");
            }
            else
            {
                load = this.VariableProvider.GetVariable<string>(null, "LOAD_A1_DATA");
                this.VariableProvider.SetVariable(null, "$LOAD_A1", load);
            }

            if (this.Variables.ShowVar<double>(null, "LOAD_A2_DATA.M") < 0)
            {
                this.VariableProvider.SetVariable(null, "$LOAD_A2.M", "0.0");
                this.VariableProvider.SetVariable(null, "$LOAD_A2.CM", "{X 0.0,Y 0.0,Z 0.0,A 0.0,B 0.0,C 0.0}");
            }
            else
            {
                load = this.VariableProvider.GetVariable<string>(null, "LOAD_A2_DATA");
                this.VariableProvider.SetVariable(null, "$LOAD_A2", load);
            }

            if (this.Variables.ShowVar<double>(null, "LOAD_A3_DATA.M") < 0)
            {
                // For A3 with a negative mass, nothing is written unless $DEF_LA3_M is declared.
                if (this.VariableProvider.IsVariableDeclared(null, "$DEF_LA3_M"))
                {
                    load = this.VariableProvider.GetVariable<string>(null, "$DEF_LA3_M");
                    this.VariableProvider.SetVariable(null, "$LOAD_A3.M", load);
                    load = this.VariableProvider.GetVariable<string>(null, "$DEF_LA3_CM");
                    this.VariableProvider.SetVariable(null, "$LOAD_A3.CM", load);
                }
            }
            else
            {
                load = this.VariableProvider.GetVariable<string>(null, "LOAD_A3_DATA");
                this.VariableProvider.SetVariable(null, "$LOAD_A3", load);
            }
        }

        /// <summary>
        /// Activates the Tool for Jogging.
        /// </summary>
        /// <param name="toolStr">tool-string</param>
        /// <param name="toolNumber">tool-number</param>
        internal void SetTool(string toolStr, int toolNumber)
        {
            this.VariableProvider.SetVariable(null, "$TOOL", toolStr);
            this.VariableProvider.SetVariable(null, "$ACT_TOOL", toolNumber);
        }

        /// <summary>
        /// If Base- and Toolcorrection are activated, this function returns true if both correction-values correspond to the limits of
        /// consistence.
        /// </summary>
        /// <param name="baseStr">base-string </param>
        /// <param name="toolStr">tool-string</param>
        /// <param name="correctionActivated">correction activated</param>
        internal void SetToolAndBaseCorrection(ref string baseStr, ref string toolStr, bool correctionActivated)
        {
            if (!correctionActivated)
            {
                return;
            }

            // Bases containing "LK(", "EK(" or "EB(" in any case are never combined with
            // BASE_CORR.
            bool baseCorrectionOk = ((baseStr.IndexOf("LK(", StringComparison.OrdinalIgnoreCase) < 0) && (baseStr.IndexOf("EK(", StringComparison.OrdinalIgnoreCase) < 0))
                                    && (baseStr.IndexOf("EB(", StringComparison.OrdinalIgnoreCase) < 0);
            // CorrectionLimitsAreOk runs first, so its limit message can appear even when the base
            // string already excludes the correction.
            if (this.CorrectionLimitsAreOk() && baseCorrectionOk)
            {
                // if jogging BASE and TOOL are world and NULLFRAME then no base correction, else would the correction refer to the DBASE and DTOOL
                // this is implemented like this, because the standart NULLFRAME doesnt exist for Globals in the jogging logic (GetActiveToolString())
                if (baseStr.Equals("$WORLD", StringComparison.OrdinalIgnoreCase))
                {
                    // A base of "$WORLD" becomes "BASE_CORR". Any other base is chained, so
                    // "BASE_DATA[3]" becomes "BASE_DATA[3]:BASE_CORR".
                    baseStr = "BASE_CORR";
                }
                else
                {
                    baseStr = baseStr + ":BASE_CORR";
                }

                if (toolStr.Equals("$NULLFRAME", StringComparison.OrdinalIgnoreCase))
                {
                    toolStr = "TOOL_CORR";
                }
                else
                {
                    toolStr = toolStr + ":TOOL_CORR";
                }
            }
        }

        /// <summary>
        /// Activates the it to the jogging
        /// </summary>
        /// <param name="baseNumber">base for with the jointOffset should be used</param>
        internal void SetJointOffset(int baseNumber)
        {
            // Base 0 and a negative device index both zero $JOINT_OFFSET[7] to [12]; i from 6 to
            // 11 gives indices 7 to 12.
            if (baseNumber == 0)
            {
                // there are only 6 axis
                for (int i = 6; i < 12; i++)
                {
                    this.VariableProvider.SetVariable(null, string.Format("$JOINT_OFFSET[{0}]", i + 1), 0);
                }
                return;
            }

            int jointindex = this.VariableProvider.GetIntVariable(null, string.Format("JOINT_DEVICE_INDEX[{0}]", baseNumber));
            if (jointindex >= 0)
            {
                double joffs = variableProvider.GetDoubleVariable(null, string.Format("JOINT_DEVICE[{0}].OFFSET", jointindex));
                int axisIndex = variableProvider.GetIntVariable(null, string.Format("JOINT_DEVICE[{0}].AXIS_INDEX", jointindex));
                // An axis index below 7 leaves every joint offset unchanged.
                if (axisIndex < 7)
                {
                    // old Robot with 6 axis only
                    return;
                }

                string workpiece = variableProvider.GetVariable<string>(null, string.Format("JOINT_DEVICE[{0}].Name[]", jointindex));
                // Surrounding whitespace and quotes are removed from the name before the empty
                // check.
                workpiece = workpiece.Trim().Trim('"');
                // Without a workpiece name the offset is written as a double.
                if (string.IsNullOrEmpty(workpiece.Trim()))
                {
                    // Landalia stack Bug expect OffSet to be a Double with "." as runtime will brake:
                    // {{$JOINT_OFFSET[7],$VEL_ACT}} RuntimeError No. -231
                    // {{$JOINT_OFFSET[7],$VEL_ACT}} Arithmetic exception: Type mismatch
                    this.variableProvider.SetVariable(null, string.Format("$JOINT_OFFSET[{0}]", axisIndex), joffs);
                }
                else
                {
                    // Here we have to give a String because the landalia stack is buggy and will brake the runtime with an float
                    string offset = string.Format(CultureInfo.InvariantCulture, "EO(\"{0}\",{1})", workpiece, joffs);
                    // The invariant culture keeps "." as the decimal separator. Workpiece "TABLE"
                    // with offset 12.5 gives EO("TABLE",12.5).
                    VariableProvider.SetVariable(null, string.Format("$JOINT_OFFSET[{0}]", axisIndex), offset);
                }
            }
            else
            {
                // there are only 6 axis
                for (int i = 6; i < 12; i++)
                {
                    variableProvider.SetVariable(null, string.Format("$JOINT_OFFSET[{0}]", i + 1), 0);
                }
            }
        }

        /// <summary>
        /// Evaluates a descriped Expression.
        /// </summary>
        /// <param name="expression">Expression-String taken from Inlineform</param>
        /// <returns>should be the TransposedValue.</returns>
        internal virtual string ShowExpression(string expression)
        {
            return this.Variables.ShowExpression(expression);
        }
    }
}
