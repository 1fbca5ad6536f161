namespace BelneVel.DraraNor.InlineForms.Helper
{
    using System;
    using System.Globalization;
    using BelneVel.KRCModel.Robot.Movement;
    using BelneVel.KRCModel.Robot;
    using BelneVel.DraraNor.InlineForms.Interfaces;

    /// <summary>
    /// Helper class for ChangePosition-Button and the according ContextMenu-Entry.
    /// </summary>
    public class ChangePosition
    {
        /// <summary>
        /// The movement base.
        /// </summary>
        private readonly IMovementBase movementBase;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangePosition"/> class.
        /// </summary>
        /// <param name="movementBase">The movement base.</param>
        public ChangePosition(IMovementBase movementBase)
        {
            // The origin tool, base and point numbers are captured once at construction; later
            // tool or base changes are compared against this snapshot, so the instance must be
            // created before the user edits the frame selection.
            this.movementBase = movementBase;
            this.OriginPoint = movementBase.InlineFormBehavior.PointIndex;
            this.OriginHelpPoint = movementBase.InlineFormBehavior.HelpPointIndex;
            this.OriginTool = movementBase.GetToolNumber;
            this.OriginBase = movementBase.GetBaseNumber;
        }

        /// <summary>
        /// Gets the base of origin.
        /// </summary>
        public int OriginBase { get; private set; }

        /// <summary>
        /// Gets the help point of origin.
        /// </summary>
        public int OriginHelpPoint { get; private set; }

        /// <summary>
        /// Gets the point of origin.
        /// </summary>
        public int OriginPoint { get; private set; }

        /// <summary>
        /// Gets the tool of origin.
        /// </summary>
        public int OriginTool { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the correction is activated. This value indicates whether the coordinates must be inverted or normal.
        /// </summary>
        internal virtual bool CorrectionActivated
        {
            get { return this.movementBase.CorrectionActivated; }
        }

        /// <summary>
        /// Gets the inlineform behavior.
        /// </summary>
        internal virtual IBehaviorBase InlineFormBehavior
        {
            get { return this.movementBase.InlineFormBehavior; }
        }

        /// <summary>
        /// Gets the jogging.
        /// </summary>
        internal virtual VwJogging Jogging
        {
            get { return this.TouchUp.Jogging; }
        }

        /// <summary>
        /// Gets the message helper.
        /// </summary>
        internal virtual MessageHelper MessageHelper
        {
            get { return this.movementBase.MessageHelper; }
        }

        /// <summary>
        /// Gets the name of the module.
        /// </summary>
        internal virtual string ModuleName
        {
            get { return this.movementBase.Module.FileName; }
        }

        /// <summary>
        /// Gets the resources.
        /// </summary>
        internal virtual BelneVel.Common.Technology.TechHandler2.ResourceProvider Resources
        {
            get { return this.movementBase.Resources; }
        }

        /// <summary>
        /// Gets the touchUp.
        /// </summary>
        internal virtual ITouchUp TouchUp
        {
            get { return this.movementBase.TouchUp; }
        }

        /// <summary>
        /// Gets the variables.
        /// </summary>
        internal virtual BelneVel.Common.Technology.TechHandler2.VariableProvider Variables
        {
            get { return this.movementBase.Variables; }
        }

        /// <summary>
        /// Decide on the given state, whether the base or the tool is changed.
        /// </summary>
        /// <param name="currTool">The current tool.</param>
        /// <param name="currBase">The current base.</param>
        /// <param name="message">The message to show in the <see cref="DlgChangePosOrToolBase"/>-Dialog.</param>
        /// <returns>Returns true, if the base or the tool is changed.</returns>
        public bool BaseOrToolAreChanged(int currTool, int currBase, out string message)
        {
            // The message stays empty when nothing changed, so callers can treat an empty message
            // as "no dialog needed".
            message = string.Empty;
            // The combined case is tested first; otherwise a change of both would be reported as
            // only a base change.
            if ((this.OriginBase != currBase) && (this.OriginTool != currTool))
            {
                message = "DlgBaseAndToolChangedKeepRobotCoordinates";
                return true;
            }

            if (this.OriginBase != currBase)
            {
                message = "DlgBaseChangedKeepRobotCoordinates";
                return true;
            }

            if (this.OriginTool != currTool)
            {
                message = "DlgToolChangedKeepRobotCoordinates";
                return true;
            }

            return false;
        }

        /// <summary>
        /// Changes the position values according to the actual selected tool and base.
        /// </summary>
        /// <param name="currTool">The current selected tool.</param>
        /// <param name="currBase">The current selected base.</param>
        /// <returns>Returns whether the position could be changed correctly.</returns>
        public bool DoKeepPosition(int currTool, int currBase)
        {
            // The resource key starts as the generic error and is switched only for the kinematics
            // rejection, so any exception thrown by the robot expression calls reports the generic
            // text.
            string msgResource = "InternalError";
            try
            {
                string originIpoMode = this.Jogging.GetIpoMode(this.OriginBase);
                string tempOriginBase = this.Jogging.GetActiveBaseString(this.OriginBase);
                string strOriginTool = this.Jogging.GetActiveToolString(this.OriginTool);

                string strFrame = this.Variables.GetLocalVariable<string>("P" + this.OriginPoint);
                string strStoredFrame = strFrame;
                // The stored point is inverted with the origin base's ipo mode before it is
                // combined, so TCP-mode points enter the chain in the same orientation as
                // base-mode points.
                strFrame = this.InvertFrame(strFrame, originIpoMode);

                // The correction is applied to both origin and current frame strings with the same
                // flag, so the two sides of the chain stay comparable.
                this.Jogging.SetToolAndBaseCorrection(ref tempOriginBase, ref strOriginTool, CorrectionActivated);
                string actualIpoMode = this.Jogging.GetIpoMode(currBase);
                string strActualBase = this.Jogging.GetActiveBaseString(currBase);
                string strActualTool = this.Jogging.GetActiveToolString(currTool);
                this.Jogging.SetToolAndBaseCorrection(ref strActualBase, ref strActualTool, CorrectionActivated);

                // The chain maps the point from the origin base to the current base and swaps the
                // flange offset from the origin tool to the current tool, so the robot's physical
                // pose is kept while the numbers change.
                string strKinematics = string.Format("INV_POS({0}):{1}:{2}:INV_POS({3}):{4}", strActualBase, tempOriginBase, strFrame, strOriginTool, strActualTool);

                // IsKinematicAllowed may rewrite the chain for EK bases, so it must run before
                // ShowExpression evaluates it.
                if (!this.IsKinematicAllowed(tempOriginBase, strActualBase, strOriginTool, strActualTool, strFrame, ref strKinematics))
                {
                    msgResource = "ImproperKinematics";
                    this.MessageHelper.MsgChangePosFailed(Resources.GetString("VwInlineForms#" + msgResource));
                    return false;
                }

                string strValue = this.Jogging.ShowExpression(strKinematics);
                // The result is inverted again with the current ipo mode, so a TCP-mode target is
                // stored in its own convention.
                strValue = this.InvertFrame(strValue, actualIpoMode);
                // Only X..C come from the new value; status, turn and external axes are kept from
                // the origin point.
                strValue = this.FrameAlign(strStoredFrame, strValue);
                // The variable is written before the help point is processed, so a later exception
                // leaves the main point already changed.
                this.Variables.SetLocalVariable("P" + this.OriginPoint, strValue);
                this.MessageHelper.MsgCoordinatesChanged("P" + this.OriginPoint, strValue);
                // The help point uses the same frames and modes as the main point; its kinematics
                // result is not checked, and if the main point passed, the same frame strings pass
                // again.
                if (this.InlineFormBehavior.NeedsHelpPoint)
                {
                    strStoredFrame = this.Variables.GetLocalVariable<string>("P" + this.OriginHelpPoint);
                    strFrame = this.InvertFrame(strStoredFrame, originIpoMode);
                    strKinematics = string.Format("INV_POS({0}):{1}:{2}:INV_POS({3}):{4}", strActualBase, tempOriginBase, strFrame, strOriginTool, strActualTool);
                    this.IsKinematicAllowed(tempOriginBase, strActualBase, strOriginTool, strActualTool, strFrame, ref strKinematics);
                    strValue = this.Jogging.ShowExpression(strKinematics);
                    strValue = this.InvertFrame(strValue, actualIpoMode);
                    strValue = this.FrameAlign(strStoredFrame, strValue);
                    this.Variables.SetLocalVariable("P" + this.OriginHelpPoint, strValue);
                    this.MessageHelper.MsgCoordinatesChanged("P" + this.OriginHelpPoint, strValue);
                }

                return true;
            }
            catch (Exception)
            {
                this.MessageHelper.MsgChangePosFailed(Resources.GetString("VwInlineForms#" + msgResource));
                return false;
            }
        }

        /// <summary>
        /// Changes the position values according to the actual selected tool and base.
        /// </summary>
        /// <param name="currTool">The current selected tool.</param>
        /// <param name="currBase">The current selected base.</param>
        /// <param name="originBase">The origin base.</param>
        /// <param name="originTool">The origin tool.</param>
        /// <param name="originPoint">The origin point.</param>
        /// <param name="originHelpPoint">The origin help point..</param>
        /// <param name="correctionActivated">Indicates whether the state is already corrected.</param>
        /// <param name="messageHelper">The message helper handler.</param>
        /// <param name="hasSecondPoint">Optional parameter which indicates whether the spline block has a second point.</param>
        /// <returns>Returns whether the position could be changed correctly.</returns>
        public bool DoKeepPosition(int currTool, int currBase, int originBase, int originTool, int originPoint, int originHelpPoint, bool correctionActivated, MessageHelper messageHelper, bool hasSecondPoint = false)
        {
            // This overload takes all origin data as arguments instead of the constructor
            // snapshot, but still reads frames, jogging and variables through this instance.
            string msgResource = "InternalError";
            try
            {
                string originIpoMode = this.Jogging.GetIpoMode(originBase);
                string tempOriginBase = this.Jogging.GetActiveBaseString(originBase);
                string strOriginTool = this.Jogging.GetActiveToolString(originTool);

                string strFrame = this.Variables.GetLocalVariable<string>("P" + originPoint);
                string strStoredFrame = strFrame;
                strFrame = this.InvertFrame(strFrame, originIpoMode);

                this.Jogging.SetToolAndBaseCorrection(ref tempOriginBase, ref strOriginTool, correctionActivated);
                string actualIpoMode = this.Jogging.GetIpoMode(currBase);
                string strActualBase = this.Jogging.GetActiveBaseString(currBase);
                string strActualTool = this.Jogging.GetActiveToolString(currTool);
                this.Jogging.SetToolAndBaseCorrection(ref strActualBase, ref strActualTool, correctionActivated);

                string strKinematics = string.Format("INV_POS({0}):{1}:{2}:INV_POS({3}):{4}", strActualBase, tempOriginBase, strFrame, strOriginTool, strActualTool);

                if (!this.IsKinematicAllowed(tempOriginBase, strActualBase, strOriginTool, strActualTool, strFrame, ref strKinematics))
                {
                    msgResource = "ImproperKinematics";
                    messageHelper.MsgChangePosFailed(Resources.GetString("VwInlineForms#" + msgResource));
                    return false;
                }

                string strValue = this.Jogging.ShowExpression(strKinematics);
                strValue = this.InvertFrame(strValue, actualIpoMode);
                strValue = this.FrameAlign(strStoredFrame, strValue);
                this.Variables.SetLocalVariable("P" + originPoint, strValue);
                messageHelper.MsgCoordinatesChanged("P" + originPoint, strValue);
                // The non-short-circuit OR evaluates NeedsHelpPoint even when hasSecondPoint is
                // true; both are plain booleans, so the result is the same.
                if (this.InlineFormBehavior.NeedsHelpPoint | hasSecondPoint)
                {
                    strStoredFrame = this.Variables.GetLocalVariable<string>("P" + originHelpPoint);
                    strFrame = this.InvertFrame(strStoredFrame, originIpoMode);
                    strKinematics = string.Format("INV_POS({0}):{1}:{2}:INV_POS({3}):{4}", strActualBase, tempOriginBase, strFrame, strOriginTool, strActualTool);
                    this.IsKinematicAllowed(tempOriginBase, strActualBase, strOriginTool, strActualTool, strFrame, ref strKinematics);
                    strValue = this.Jogging.ShowExpression(strKinematics);
                    strValue = this.InvertFrame(strValue, actualIpoMode);
                    strValue = this.FrameAlign(strStoredFrame, strValue);
                    this.Variables.SetLocalVariable("P" + originHelpPoint, strValue);
                    messageHelper.MsgCoordinatesChanged("P" + originHelpPoint, strValue);
                }

                return true;
            }
            catch (Exception)
            {
                messageHelper.MsgChangePosFailed(Resources.GetString("VwInlineForms#" + msgResource));
                return false;
            }
        }

        /// <summary>
        /// Converts the position string to an E6-Position-Object.
        /// </summary>
        /// <param name="pos">Position value String.</param>
        /// <returns>Returns an E6-Position-Object.</returns>
        internal E6Pos ConvertPosStrToE6Pos(string pos)
        {
            pos = pos.ToUpper().Trim();
            // Substring(6) drops a six-character type prefix such as "E6POS:"; input shorter than
            // that, or with a different prefix length, throws or misparses.
            pos = pos.Trim('{', '}').Substring(6).Trim();
            E6Pos newE6Pos = new E6Pos();
            var values = new System.Collections.Generic.Dictionary<string, double>();
            string[] coordinateArray = pos.Split(',');
            foreach (var item in coordinateArray)
            {
                string[] subArray = item.Trim().Split(' ');
                // Each element must be "NAME value" separated by a single space; a duplicate name
                // makes Dictionary.Add throw, and a missing value throws on the index.
                values.Add(subArray[0].Trim(), Convert.ToDouble(subArray[1].Trim(), CultureInfo.InvariantCulture));
            }

            // Every key listed here must be present; a missing component throws
            // KeyNotFoundException, which DoKeepPosition reports as an internal error.
            newE6Pos.X = values["X"];
            newE6Pos.Y = values["Y"];
            newE6Pos.Z = values["Z"];
            newE6Pos.A = values["A"];
            newE6Pos.B = values["B"];
            newE6Pos.C = values["C"];
            // Status and turn are parsed as doubles and cast, so a fractional text value is
            // truncated.
            newE6Pos.Status = (int)values["S"];
            newE6Pos.Turn = (int)values["T"];
            newE6Pos.E1 = values["E1"];
            newE6Pos.E2 = values["E2"];
            newE6Pos.E3 = values["E3"];
            newE6Pos.E4 = values["E4"];
            newE6Pos.E5 = values["E5"];
            newE6Pos.E6 = values["E6"];
            return newE6Pos;
        }

        /// <summary>
        /// Converts the position string to an Frame-Object.
        /// </summary>
        /// <param name="pos">Position value String.</param>
        /// <returns>Returns an Frame-Object.</returns>
        internal Frame ConvertPosStrToFrame(string pos)
        {
            pos = pos.ToUpper().Trim();
            // Only the six Cartesian components are read; extra keys such as S, T or E1 are parsed
            // but ignored.
            pos = pos.Trim('{', '}').Substring(6).Trim();
            Frame newFrame = new Frame();
            var values = new System.Collections.Generic.Dictionary<string, double>();
            string[] coordinateArray = pos.Split(',');
            foreach (var item in coordinateArray)
            {
                string[] subArray = item.Trim().Split(' ');
                values.Add(subArray[0].Trim(), Convert.ToDouble(subArray[1].Trim(), CultureInfo.InvariantCulture));
            }

            newFrame.X = values["X"];
            newFrame.Y = values["Y"];
            newFrame.Z = values["Z"];
            newFrame.A = values["A"];
            newFrame.B = values["B"];
            newFrame.C = values["C"];
            return newFrame;
        }

        /// <summary>
        /// Merges the given origin string pos with the current string pos with respect on the status and turn.
        /// Set the xyz and abc values from the current string the the origin string pos.
        /// </summary>
        /// <param name="originPos">The origin pos.</param>
        /// <param name="currPos">The current (new) pos.</param>
        /// <returns>
        /// Returns the merged string pos.
        /// </returns>
        internal string FrameAlign(string originPos, string currPos)
        {
            E6Pos e6Pos = this.ConvertPosStrToE6Pos(originPos);
            Frame currFrame = this.ConvertPosStrToFrame(currPos);
            e6Pos.X = currFrame.X;
            e6Pos.Y = currFrame.Y;
            e6Pos.Z = currFrame.Z;
            e6Pos.A = currFrame.A;
            e6Pos.B = currFrame.B;
            e6Pos.C = currFrame.C;
            return this.ConvertToE6PosString(e6Pos);
        }

        /// <summary>
        /// Determines whether the kinematic calculation is allowed or not.
        /// </summary>
        /// <param name="originBase">The origin base.</param>
        /// <param name="currBase">The current base.</param>
        /// <param name="originTool">The origin tool.</param>
        /// <param name="currTool">The current tool.</param>
        /// <param name="originPos">The origin pos.</param>
        /// <param name="strKinematics">The string kinematics calculation.</param>
        /// <returns>
        /// Returns a valid calculation if it is possible, else returns otherwise false.
        /// </returns>
        internal bool IsKinematicAllowed(string originBase, string currBase, string originTool, string currTool, string originPos, ref string strKinematics)
        {
            // Chains containing LK or EB are always rejected; the test is a substring search over
            // the whole expression, so any frame text containing these letters also matches.
            if (strKinematics.IndexOf("LK", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                strKinematics.IndexOf("EB", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return false;
            }

            // For EK the base transform cannot be recomputed; only a pure tool change is allowed,
            // where the chain keeps the point and just swaps the tool offset.
            if (strKinematics.IndexOf("EK", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                // This comparison uses the current culture while the substring tests use the
                // invariant culture.
                if (string.Compare(currBase, originBase, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    strKinematics = string.Format("{0}:INV_POS({1}):{2}", originPos, originTool, currTool);
                    return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Invert a pos frame value, if the IpoMode equals #TCP.
        /// </summary>
        /// <param name="frame">The position value frame.</param>
        /// <param name="ipoMode">The operating mode.</param>
        /// <returns>
        /// Returns the calculated position.
        /// </returns>
        internal string InvertFrame(string frame, string ipoMode)
        {
            // Only a TCP ipo mode is inverted; any other mode string returns the frame unchanged,
            // with no expression evaluation.
            if (ipoMode.IndexOf("#TCP", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return this.Jogging.ShowExpression(string.Format("INV_POS({0})", frame));
            }

            return frame;
        }

        /// <summary>
        /// Converts the E6Pos object to a string
        /// </summary>
        /// <param name="e6pos">The E6Pos.</param>
        /// <returns>Return the position as string.</returns>
        private string ConvertToE6PosString(E6Pos e6pos)
        {
            // Example: {E6POS:X 139.6,Y -142.7, Z 643,A 42.6,B -138.4,C 164.3,S 0,T 0,E1 246.2,E2 0,E3 0,E4 0,E5 0,E6 0
            return string.Format(CultureInfo.InvariantCulture, "{{E6Pos:X {0},Y {1},Z {2},A {3},B {4},C {5},S {6},T {7},E1 {8},E2 {9},E3 {10},E4 {11},E5 {12},E6 {13}{14}", e6pos.X, e6pos.Y, e6pos.Z, e6pos.A, e6pos.B, e6pos.C, e6pos.Status, e6pos.Turn, e6pos.E1, e6pos.E2, e6pos.E3, e6pos.E4, e6pos.E5, e6pos.E6, "}");
        }
    }
}
