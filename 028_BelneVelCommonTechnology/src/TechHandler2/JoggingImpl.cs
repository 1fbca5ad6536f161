/*
 * Touches up a named robot point through the variable provider and reports the outcome to the user
 * through Messages. Callers first ask CanTouchUp or CheckTouchUpAndWriteErrors, and then call one
 * of the TouchUp overloads. Every overload, including the one that reads the default correction
 * frame flags, ends in DoTouchUp. DoTouchUp finds the visible fold around the line the cursor was
 * on when the module was opened, picks the data file, runs the provider's touch-up and shows an
 * error or success message. The public TouchUp methods throw when the result is neither Ok nor
 * NewPointSaved, so an unchecked call fails loudly.
 */
using BelneVel.Common.ApplicationServices.Interfaces.VariableProvider;
using BelneVel.Common.Technology.TechHandler2.FileWork;

namespace BelneVel.Common.Technology.TechHandler2
{
    public class JoggingImpl : IJoggingTechHandler2
    {
        /// <summary>
        /// Data file used for point lookups, for the correction flag reads and as the touch-up
        /// target for points whose names do not start with "gx".
        /// </summary>
        private readonly string fileName;
        private readonly Messages messages;
        /// <summary>
        /// Supplies the cursor line and the fold model that DoTouchUp uses to limit the touch-up to
        /// one fold.
        /// </summary>
        private readonly Module module;
        private readonly IVariableProvider variableProvider;

        public JoggingImpl(
            IVariableProvider variableProvider,
            string fileName, Messages messages,
            Module module)
        {
            this.variableProvider = variableProvider;
            this.fileName = fileName;
            this.messages = messages;
            this.module = module;
        }

        /// <summary>
        /// Silent check against this handler's file. No message is shown for a failing result,
        /// unlike in CheckTouchUpAndWriteErrors.
        /// </summary>
        public bool CanTouchUp(string pointName)
        {
            TouchUpResults result = variableProvider.CanTouchUp(fileName, pointName);
            return result == TouchUpResults.Ok;
        }

        public CheckTouchUpAnswer CheckTouchUpAndWriteErrors(string pointName, bool overwritePointWithoutQuestion)
        {
            // A failing result is shown to the user before returning; Ok produces no message here.
            TouchUpResults canTouchUp = variableProvider.CanTouchUp(null, pointName);
            WriteTouchUpErrors(canTouchUp);

            if (canTouchUp != TouchUpResults.Ok)
            {
                return CheckTouchUpAnswer.CancelOperation;
            }

            // The overwrite question is shown only when this flag is false. When it is true, an
            // existing point is touched up without asking.
            if (!overwritePointWithoutQuestion)
            {
                ////Check if point with this name exists
                var variableExists = variableProvider.IsVariableDeclared(null, pointName);

                // A point that does not exist yet falls through and returns TouchUpPoint without
                // any question.
                if (variableExists)
                {
                    MessageBoxButtons result = messages.ShowMessageBox(
                                                                    "TechHandler",
                                                                    "TouchUpExistingPoint",
                                                                    MessageBoxButtons.Yes | MessageBoxButtons.No
                                                                    | MessageBoxButtons.Cancel,
                                                                    MessageBoxSymbols.Question,
                                                                    pointName);

                    // Only an explicit No keeps the existing point. Cancel, or any other button
                    // value the box returns, ends in CancelOperation below.
                    if (result == MessageBoxButtons.No)
                    {
                        return CheckTouchUpAnswer.DontChangeExistingPoint;
                    }

                    if (result == MessageBoxButtons.Yes)
                    {
                        return CheckTouchUpAnswer.TouchUpPoint;
                    }

                    return CheckTouchUpAnswer.CancelOperation;
                }
            }

            return CheckTouchUpAnswer.TouchUpPoint;
        }

        /// <summary>
        /// Touch-up without any correction frames; all four correction names are passed on as null.
        /// </summary>
        public void TouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string globalDatPath)
        {
            TouchUp(pointName, baseIndex, toolIndex, ipoMode, null, globalDatPath);
        }

        /// <summary>
        /// The single correction is passed in the baseCorrection2 slot, and baseCorrection1 stays
        /// null.
        /// </summary>
        public void TouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string baseCorrection, string globalDatPath)
        {
            TouchUp(pointName, baseIndex, toolIndex, ipoMode, null, baseCorrection, null, null, globalDatPath);
        }

        public void TouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string baseCorrection1, string baseCorrection2, string toolCorrection1, string toolCorrection2, string globalDatPath)
        {
            TouchUpResults result = DoTouchUp(pointName, baseIndex, toolIndex, ipoMode, baseCorrection1, baseCorrection2, toolCorrection1, toolCorrection2, globalDatPath);

            // NewPointSaved counts as success here because the point was created rather than
            // changed.
            if (result != TouchUpResults.Ok && result != TouchUpResults.NewPointSaved)
            {
                throw new System.InvalidOperationException("The touch up did not succeed with this error: " + result + ". " +
                                                     "That should not happen if you have checked the possibility with CanTouchUp or CheckTouchUpAndWriteErrors.");
            }
        }

        /// <summary>
        /// Each flag is read on its own and fills one slot. For example, if only BASE_CORR_ON and
        /// TOOL_CORR_ON are true, the call gets "BASE_CORR", null, null, "TOOL_CORR".
        /// </summary>
        public void TouchUpUsingDefaultCorrectionFramesIfEnabled(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string globalDatPath)
        {
            string baseCorrection1 = null, baseCorrection2 = null, toolCorrection1 = null, toolCorrection2 = null;

            if (this.variableProvider.GetBoolVariable(this.fileName, "BASE_CORR_ON"))
            {
                baseCorrection1 = "BASE_CORR";
            }

            if (this.variableProvider.GetBoolVariable(this.fileName, "M_BAS_COR_ON"))
            {
                baseCorrection2 = "M_BASE_CORR";
            }

            if (this.variableProvider.GetBoolVariable(this.fileName, "TOOL_CORR_W_ON"))
            {
                toolCorrection1 = "TOOL_CORR_W";
            }

            if (this.variableProvider.GetBoolVariable(this.fileName, "TOOL_CORR_ON"))
            {
                toolCorrection2 = "TOOL_CORR";
            }

            this.TouchUp(pointName, baseIndex, toolIndex, ipoMode, baseCorrection1, baseCorrection2, toolCorrection1, toolCorrection2, globalDatPath);
        }

        private TouchUpResults DoTouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string baseCorrection1, string baseCorrection2, string toolCorrection1, string toolCorrection2, string globalDatPath)
        {
            // The fold at the opening cursor line limits the range the provider touches up.
            int cursorPos = this.module.LineCursorWasOnOpening;
            FoldModelFold foldModelfold = this.module.FoldModel.GetFoldByLineNumber(cursorPos);
            while (foldModelfold != null && foldModelfold.IsHiddenFold)
            {
                foldModelfold = foldModelfold.Parent;
            }

            // If no visible fold is found, the range stays 0 to 0.
            var startLinePos = 0;
            var endLinePos = 0;

            if (foldModelfold != null)
            {
                startLinePos = foldModelfold.StartLine.LineNumber;
                endLinePos = foldModelfold.EndLine.LineNumber;
            }

            // The name test ignores case, so "GX_P1" and "gx_p1" both go to globalDatPath, while
            // "P1" goes to this handler's file.
            string filePath = pointName.ToLower().StartsWith("gx") ? globalDatPath : this.fileName;
            
            TouchUpResults result = this.variableProvider.TouchUp(
                                                            filePath, 
                                                            pointName, 
                                                            startLinePos, 
                                                            endLinePos, 
                                                            baseIndex, 
                                                            toolIndex, 
                                                            ipoMode.ToJoggingMode(), 
                                                            baseCorrection1, 
                                                            baseCorrection2, 
                                                            toolCorrection1, 
                                                            toolCorrection2);

            // The user sees the outcome of every touch-up here, before TouchUp decides whether to
            // throw.
            this.WriteTouchUpErrorsOrSuccess(result, pointName);

            return result;
        }

        /// <summary>
        /// Shows one message for each known failing result. Ok, NewPointSaved and any value not
        /// listed produce no message.
        /// </summary>
        private void WriteTouchUpErrors(TouchUpResults touchUpResults)
        {
            switch (touchUpResults)
            {
                case TouchUpResults.Ok:
                case TouchUpResults.NewPointSaved:
                    break;
                case TouchUpResults.RobotIsNotCalibrated:
                    this.messages.ShowMessageFromModule("TechHandler", "ErrorRobotNotCalibrated");
                    break;
                case TouchUpResults.RobotIsInSingularity:
                    this.messages.ShowMessageFromModule("TechHandler", "ErrorRobotInSingularity");
                    break;
                case TouchUpResults.TargetIsOverSoftwareLimit:
                    this.messages.ShowMessageFromModule("TechHandler", "ErrorRobotOverSoftwareLimit");
                    break;
                case TouchUpResults.MotionProfileSelectedIsOverSoftwareLimitForAsyncAxes:
                    this.messages.ShowMessageFromModule("TechHandler", "ErrorRobotOverSoftwareLimitAsync");
                    break;
                case TouchUpResults.UserDoesNotHaveAccessToTouchUp:
                    this.messages.ShowMessageFromModule("TechHandler", "ErrorUserNotAllowedToTouchUp");
                    break;
                case TouchUpResults.UserDoesntHaveEnoughtRights:
                    this.messages.ShowMessageFromModule("TechHandler", "ErrorUserHasNotEnougthRightsToTouchUp");
                    break;
                case TouchUpResults.TouchUpOfRuntimeVariablesNotAllowed:
                    this.messages.ShowMessageFromModule("TechHandler", "ErrorRuntimeVariableTouchUpNotAllowed");
                    break;
                case TouchUpResults.CartesianCorrectionDistanceOutOfTouchUpRange:
                    this.messages.ShowMessageFromModule("TechHandler", "ErrorCartesianDistanceOutOfTouchUpRange");
                    break;
                case TouchUpResults.OrientationModificationAngleOutOfTouchUpRange:
                    this.messages.ShowMessageFromModule("TechHandler", "ErrorAngleModificationOutOfTouchUpRange");
                    break;
                case TouchUpResults.CorrectionDistanceOfExternalAxesOutOfTouchUpRange:
                    this.messages.ShowMessageFromModule("TechHandler", "ErrorDistanceExternalAxesOutOfTouchUpRange");
                    break;
                case TouchUpResults.DatFileNotAvailable:
                    this.messages.ShowMessageFromModule("TechHandler", "ErrorDatFileNotAvailable");
                    break;
                case TouchUpResults.GlobalPointsNotAvailable:
                    this.messages.ShowMessageFromModule("TechHandler", "ErrorGlobalPointsNotAvailable");
                    break;
            }
        }

        /// <summary>
        /// At most one message is shown: an error from WriteTouchUpErrors, or a success message for
        /// Ok or NewPointSaved. The two switches never match the same value.
        /// </summary>
        private void WriteTouchUpErrorsOrSuccess(TouchUpResults touchUpResults, string pointName)
        {
            this.WriteTouchUpErrors(touchUpResults);

            switch (touchUpResults)
            {
                case TouchUpResults.Ok:
                    this.messages.ShowMessage("PointTouched", pointName);
                    break;
                case TouchUpResults.NewPointSaved:
                    this.messages.ShowMessage("NewPointTouched", pointName);
                    break;
            }
        }
    }
}
