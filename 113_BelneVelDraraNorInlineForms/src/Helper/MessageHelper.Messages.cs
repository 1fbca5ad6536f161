/*
 * Turns inline-form events into calls on the shared service held in the messages field, each
 * method supplying a fixed resource key and passing its own arguments as message parameters.
 * Question and validation dialogs call ShowMessageBox and hand the returned value straight back,
 * so the caller decides what happens next. Information methods call ShowMessageFromModule, and a
 * few first write the same key to the log with LogFromModule. The LOG methods only record user
 * actions through LogUserAction, and those that take a module path reduce it to its file name.
 * LogDeleteSpsCommand, LogChangeSpsCommand and the insert and paste Sps methods choose among
 * several keys from the indices they are given. No method keeps state of its own between calls.
 */
using System;
using BelneVel.Common.ApplicationServices.Messaging;
using BelneVel.Common.Technology;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.DraraNor.InlineForms.Interfaces;
using KURO = BelneVel.VWCodeGenerator.Functions;
using PointQuestionResult = BelneVel.Common.Technology.MovementBasics.MessageHelper.PointQuestionResult;

namespace BelneVel.DraraNor.InlineForms.Helper
{
    /// <summary>
    /// The MessageHelper handles all messages in inlineforms.
    /// </summary>
    public partial class MessageHelper : IMessageHelper
    {
        #region Question dialogs

        /// <summary>
        /// DialogAskForHelpOrTargetPoint lets the user choose a helppoint or a targetpoint.
        /// </summary>
        /// <returns>Cancel, HelpPoint or TargetPoint</returns>
        public PointQuestionResult DialogAskForHelpOrTargetPoint()
        {
            // Uses the overload that takes explicit button labels. The caption key here is the
            // bare TechHandlerDialogCaption, while the other dialogs in this file use the
            // VwInlineForms-prefixed caption, and the text key is the method's own name.
            var result = messages.ShowMessageBox(MessageBoxSymbols.Question,
                                    "TechHandlerDialogCaption",
                                    new string[] { "Cancel", "HelpPoint", "TargetPoint" },
                                    "DialogAskForHelpOrTargetPoint");

            // The returned value is matched against the same labels passed in above. If a label in
            // the array is renamed without changing its case here, that button falls into the
            // default branch.
            switch (result)
            {
                case "HelpPoint":
                    return PointQuestionResult.HelpPoint;

                case "TargetPoint":
                    return PointQuestionResult.TargetPoint;

                // Covers the Cancel label and any other value, null included, so only an exact
                // HelpPoint or TargetPoint match selects a point.
                default:
                    return PointQuestionResult.Cancel;
            }
        }

        /// <summary>
        /// DlgYouAreSureTouchUpPoint.
        /// </summary>
        public MessageBoxButtons DlgYouAreSureTouchUpPoint(int lineNumber)
        {
            // The line number goes in as a trailing message parameter for the WithLine text. Only
            // Yes and No are offered, and the button value the service returns is passed back
            // unchanged.
            return messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption",
                                            "VwInlineForms#DlgYouAreSureTouchUpPointWithLine",
                                            MessageBoxButtons.YesNo,
                                            MessageBoxSymbols.Question,
                                            lineNumber);
        }

        /// <summary>
        /// DlgDeleteCompleteSplineBlock.
        /// </summary>
        public MessageBoxButtons DlgDeleteCompleteSplineBlock()
        {
            // Two-way question with no parameters; the returned button value goes back to the
            // caller unchanged.
            return messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption",
                                            "VwInlineForms#DlgDeleteCompleteSplineBlock",
                                            MessageBoxButtons.YesNo,
                                            MessageBoxSymbols.Question);
        }

        /// <summary>
        /// DlgDeleteDefault.
        /// </summary>
        public MessageBoxButtons DlgDeleteDefault()
        {
            // This and the three delete dialogs that follow differ only in their text key, and all
            // offer Yes, No and Cancel. Callers must therefore be ready for a Cancel answer as
            // well as Yes and No.
            return messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption",
                                            "VwInlineForms#DlgDeleteDefault",
                                            MessageBoxButtons.YesNoCancel,
                                            MessageBoxSymbols.Question);
        }

        /// <summary>
        /// DlgDeleteCutDefault.
        /// </summary>
        public MessageBoxButtons DlgDeleteCutDefault()
        {
            return messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption",
                                            "VwInlineForms#DlgDeleteCutDefault",
                                            MessageBoxButtons.YesNoCancel,
                                            MessageBoxSymbols.Question);
        }

        /// <summary>
        /// DlgDeleteDefaultMarked.
        /// </summary>
        public MessageBoxButtons DlgDeleteDefaultMarked()
        {
            // Marked variant of DlgDeleteDefault with the same buttons and symbol; only the key
            // differs.
            return messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption",
                                            "VwInlineForms#DlgDeleteDefaultMarked",
                                            MessageBoxButtons.YesNoCancel,
                                            MessageBoxSymbols.Question);
        }

        /// <summary>
        /// DlgDeleteCutDefaultMarked.
        /// </summary>
        public MessageBoxButtons DlgDeleteCutDefaultMarked()
        {
            // Same pattern as DlgDeleteDefaultMarked, with the cut-specific key.
            return messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption",
                                            "VwInlineForms#DlgDeleteCutDefaultMarked",
                                            MessageBoxButtons.YesNoCancel,
                                            MessageBoxSymbols.Question);
        }

        #endregion Question dialogs

        #region Information dialogs

        /// <summary>
        /// MsgBaseDataInvalid.
        /// </summary>
        public void MsgBaseDataInvalid(int baseNum)
        {
            // Information messages go through ShowMessageFromModule with a module name, a key and
            // optional parameters. Here the base number is the single parameter, so base 3 reaches
            // the text as the value 3.
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#BaseDataInvalid", baseNum);
        }

        /// <summary>
        /// MsgErrorRobotNotCalibrated.
        /// </summary>
        public void MsgErrorRobotNotCalibrated()
        {
            // Names the TPVW module but uses a TechHandler key, while the two software-limit
            // messages below name the TechHandler module itself. The module argument and the key
            // prefix are passed independently of each other.
            messages.ShowMessageFromModule("TPVW", "TechHandler#ErrorRobotNotCalibrated");
        }

        /// <summary>
        /// MsgErrorRobotOverSoftwareLimit.
        /// </summary>
        public void MsgErrorRobotOverSoftwareLimit()
        {
            messages.ShowMessageFromModule("TechHandler", "TechHandler#ErrorRobotOverSoftwareLimit");
        }

        /// <summary>
        /// MsgErrorRobotOverSoftwareLimitAsync.
        /// </summary>
        public void MsgErrorRobotOverSoftwareLimitAsync()
        {
            // Async variant of the message above: same module, and a key with the Async suffix.
            messages.ShowMessageFromModule("TechHandler", "TechHandler#ErrorRobotOverSoftwareLimitAsync");
        }

        /// <summary>
        /// MsgErrorUserNotAllowedToTouchUp.
        /// </summary>
        public void MsgErrorUserNotAllowedToTouchUp()
        {
            messages.ShowMessageFromModule("TPVW", "TechHandler#ErrorUserNotAllowedToTouchUp");
        }

        /// <summary>
        /// MsgFaultTouchUpA1.
        /// </summary>
        public void MsgFaultTouchUpA1()
        {
            // The A1 and A5 touch-up faults have separate keys and take no parameters.
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#FaultTouchUpA1");
        }

        /// <summary>
        /// MsgFaultTouchUpA5.
        /// </summary>
        public void MsgFaultTouchUpA5()
        {
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#FaultTouchUpA5");
        }

        /// <summary>
        /// MsgInternalError.
        /// </summary>
        public void MsgInternalError()
        {
            // The same key is written to the log at Warning severity first and then shown to the
            // user, with no parameters.
            messages.LogFromModule("TPVW", "VwInlineForms#InternalError", LogSeverity.Warning);
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#InternalError");
        }

        /// <summary>
        /// MsgLimitOfBaseCorrIsExceeded.
        /// </summary>
        public void MsgLimitOfBaseCorrIsExceeded()
        {
            // The base and tool correction limits have separate keys and are shown without
            // logging.
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#LimitOfBaseCorrIsExceeded");
        }

        /// <summary>
        /// MsgLimitOfToolCorrIsExceeded.
        /// </summary>
        public void MsgLimitOfToolCorrIsExceeded()
        {
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#LimitOfToolCorrIsExceeded");
        }

        /// <summary>
        /// MsgMissingData.
        /// </summary>
        public void MsgMissingData(string message)
        {
            // The caller's text is passed to both the log entry and the shown message, so one call
            // leaves a Warning in the log and shows the same detail to the user.
            messages.LogFromModule("TPVW", "VwInlineForms#MissingData", LogSeverity.Warning, message);
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#MissingData", message);
        }

        /// <summary>
        /// MsgNewPointTouched.
        /// </summary>
        public void MsgNewPointTouched(string pointName)
        {
            // The point name is the only parameter, and no log entry is written, unlike
            // MsgCoordinatesChanged at the end of this file.
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#NewPointTouched", pointName);
        }

        /// <summary>
        /// MsgPointTouched.
        /// </summary>
        public void MsgPointTouched(string pointName)
        {
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#PointTouched", pointName);
        }

        /// <summary>
        /// MsgToolDataInvalid.
        /// </summary>
        public void MsgToolDataInvalid(int toolNum)
        {
            // Same pattern as MsgBaseDataInvalid, with the tool number as the single parameter.
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#ToolDataInvalid", toolNum);
        }

        /// <summary>
        /// MsgTouchUpCIRAuxiliaryPointFirst.
        /// </summary>
        public void MsgTouchUpCIRAuxiliaryPointFirst()
        {
            // Parameterless message, shown without logging.
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#TouchUpCIRAuxiliaryPointFirst");
        }

        /// <summary>
        /// Shown only, never logged; the variant string is passed as the single message parameter.
        /// </summary>
        public void DisableVeIfWaitCommandFound(string variant)
        {
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#DisableVEIfWaitCommandFound", variant);
        }

        /// <summary>
        /// MsgWrongConfiguration.
        /// </summary>
        public void MsgWrongConfiguration(string message)
        {
            // Logs at Warning and then shows under the same key with the same text, the pattern
            // MsgMissingData also uses.
            messages.LogFromModule("TPVW", "VwInlineForms#WrongConfiguration", LogSeverity.Warning, message);
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#WrongConfiguration", message);
        }

        #endregion

        #region Validation dialogs

        /// <summary>
        /// BsSwitchPointValueInvalid.
        /// </summary>
        public MessageBoxButtons DlgBsSwitchPointValueInvalid()
        {
            // Validation dialogs offer OK and Cancel under the Question symbol. The returned
            // button value goes back unchanged, so the caller decides whether to go on with the
            // value or stop.
            return messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption",
                                            "VwInlineForms#BsSwitchPointValueInvalid",
                                            MessageBoxButtons.OkCancel,
                                            MessageBoxSymbols.Question);
        }

        /// <summary>
        /// BsSwitchPointValuePtpInvalid.
        /// </summary>
        public MessageBoxButtons DlgBsSwitchPointValuePtpInvalid(params object[] messageParameter)
        {
            // Unlike its siblings, this one takes params object[]. Any number of values, including
            // none, reach the message text as parameters in the order given.
            return messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption",
                                            "VwInlineForms#BsSwitchPointValuePtpInvalid",
                                            MessageBoxButtons.OkCancel,
                                            MessageBoxSymbols.Question,
                                            messageParameter);
        }

        /// <summary>
        /// BsSwitchPointValueVeInvalid.
        /// </summary>
        public MessageBoxButtons DlgBsSwitchPointValueVeInvalid(string messageParameter)
        {
            // Takes exactly one string, which ShowMessageBox hands to the message text as its
            // parameter.
            return messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption",
                                            "VwInlineForms#BsSwitchPointValueVeInvalid",
                                            MessageBoxButtons.OkCancel,
                                            MessageBoxSymbols.Question,
                                            messageParameter);
        }

        /// <summary>
        /// BsSwitchPointValueGenauInvalid.
        /// </summary>
        public MessageBoxButtons DlgBsSwitchPointValueGenauInvalid(string messageParameter)
        {
            return messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption",
                                            "VwInlineForms#BsSwitchPointValueGenauInvalid",
                                            MessageBoxButtons.OkCancel,
                                            MessageBoxSymbols.Question,
                                            messageParameter);
        }

        /// <summary>
        /// AnaVpropDelayValueInvalid.
        /// </summary>
        public MessageBoxButtons DlgAnaVpropDelayValueInvalid()
        {
            // Parameterless OK/Cancel dialog. DlgAnaVpropDelayWithVeNotNullAndInvalidBS and
            // DlgAnaVpropDelayOptionWithVeNotNullInvalid below add a parameter for related cases.
            return messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption",
                                            "VwInlineForms#AnaVpropDelayValueInvalid",
                                            MessageBoxButtons.OkCancel,
                                            MessageBoxSymbols.Question);
        }
        #endregion Validation dialogs

        #region Bahn Messages
        /// <summary>
        /// CoordinatesMaintained.
        /// </summary>
        public void CoordinatesMaintained()
        {
            // Logged at Information severity rather than Warning, then shown under the same key
            // without parameters.
            messages.LogFromModule("TPVW", "VwInlineForms#CoordinatesMaintained", LogSeverity.Information);
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#CoordinatesMaintained");
        }
        #endregion
        #region Werkzeug Messages

        /// <summary>
        /// ServoGunConfigurationNotFound.
        /// </summary>
        public void ServoGunConfigurationNotFound(string wrongName)
        {
            // This overload shows the WrongServoGunConfigurationFound key with the name as its
            // parameter. The parameterless overload below shows a different key, so choosing the
            // overload also chooses the text.
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#WrongServoGunConfigurationFound", wrongName);
        }

        /// <summary>
        /// OldServoGunCommandFound.
        /// </summary>
        public void OldServoGunCommandFound()
        {
            // Shown without parameters and without a log entry.
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#OldServoGunCommandFound");
        }

        /// <summary>
        /// ServoGunConfigurationNotFound.
        /// </summary>
        public void ServoGunConfigurationNotFound()
        {
            // Parameterless overload that shows the ServoGunConfigurationNotFound key itself.
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#ServoGunConfigurationNotFound");
        }
        /// <summary>
        /// NoServoGunConfigurationFound.
        /// </summary>
        public void NoServoGunConfigurationFound()
        {
            // This and the next two servo gun messages each have their own key and take no
            // parameters.
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoServoGunConfigurationFound");
        }

        /// <summary>
        /// NoServoGunConfigured.
        /// </summary>
        public void NoServoGunConfigured()
        {
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#NoServoGunConfigured");
        }

        /// <summary>
        /// ProgrammedServoGunNotExists.
        /// </summary>
        public void ProgrammedServoGunNotExists()
        {
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#ProgrammedServoGunNotExists");
        }

        #endregion Werkzeug Messages
        #region MessageBox
        /// <summary>
        /// The text key is built by putting VwInlineForms# in front of the caller's key, so callers
        /// pass the bare key. For example, KeepOrientation becomes VwInlineForms#KeepOrientation,
        /// the key DlgYouAreWontKeepOrientation shows with only Yes and No.
        /// </summary>
        public MessageBoxButtons DlgKeepRobotCoordinates(string messageKey)
        {
            return messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption",
                                            "VwInlineForms#" + messageKey,
                                            MessageBoxButtons.YesNoCancel,
                                            MessageBoxSymbols.Question);
        }

        /// <summary>
        /// DlgWaitCommandWithVeNotNullAndInvalidBs.
        /// </summary>
        public MessageBoxButtons DlgWaitCommandWithVeNotNullAndInvalidBs(string messageParameter)
        {
            // The key string, not the method name, selects the text; the one parameter is handed
            // to that text.
            return messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption",
                                            "VwInlineForms#WaitCommandWithVeNotNullAndInvalidBS",
                                            MessageBoxButtons.OkCancel,
                                            MessageBoxSymbols.Question,
                                            messageParameter);
        }

        /// <summary>
        /// DlgAnaVpropDelayWithVeNotNullAndInvalidBS.
        /// </summary>
        public MessageBoxButtons DlgAnaVpropDelayWithVeNotNullAndInvalidBS(string messageParameter)
        {
            // OK/Cancel dialog whose single string reaches the text as its parameter, like the
            // wait-command dialogs around it.
            return messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption",
                                            "VwInlineForms#AnaVpropDelayWithVeNotNullAndInvalidBS",
                                            MessageBoxButtons.OkCancel,
                                            MessageBoxSymbols.Question,
                                            messageParameter);
        }

        /// <summary>
        /// DlgWaitCommandWithVeNotNullInvalid.
        /// </summary>
        public MessageBoxButtons DlgWaitCommandWithVeNotNullInvalid(string messageParameter)
        {
            // Same buttons, symbol and caption as the dialog above; only the key differs.
            return messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption",
                                            "VwInlineForms#WaitCommandWithVeNotNullInvalid",
                                            MessageBoxButtons.OkCancel,
                                            MessageBoxSymbols.Question,
                                            messageParameter);
        }

        /// <summary>
        /// DlgAnaVpropDelayOptionWithVeNotNullInvalid.
        /// </summary>
        public MessageBoxButtons DlgAnaVpropDelayOptionWithVeNotNullInvalid(string messageParameter)
        {
            // Option variant of the AnaVpropDelay check, with one string parameter.
            return messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption",
                                            "VwInlineForms#AnaVpropDelayOptionWithVeNotNullInvalid",
                                            MessageBoxButtons.OkCancel,
                                            MessageBoxSymbols.Question,
                                            messageParameter);
        }

        /// <summary>
        /// DlgYouAreWontKeepOrientation.
        /// </summary>
        public MessageBoxButtons DlgYouAreWontKeepOrientation()
        {
            // Fixed KeepOrientation key with Yes and No only. DlgKeepRobotCoordinates can show the
            // same key with Cancel added.
            return messages.ShowMessageBox("VwInlineForms#TpvwDialogCaption",
                                            "VwInlineForms#KeepOrientation",
                                            MessageBoxButtons.YesNo,
                                            MessageBoxSymbols.Question);
        }
        #endregion

        #region General verification information

        #region LOG delete methods

        /// <summary>
        /// LogDeleteCommand.
        /// </summary>
        public void LogDeleteCommand(string module, int childAsParentLineNumber, string expression, string position)
        {
            // A MiniProfiler labelled logdeleteline is created before the log call and disposed
            // right after it, so it brackets only the LogUserAction call.
            var mp = new MiniProfiler("logdeleteline");
            // Path.GetFileName drops any directory part, so a module path such as Program/weld.src
            // is logged as weld.src. The line number, expression and position text follow as
            // parameters in that order.
            messages.LogUserAction("VwInlineForms#LogDelete", LogSeverity.Information,
                                System.IO.Path.GetFileName(module), childAsParentLineNumber, expression, position);
            mp.Dispose();
        }

        /// <summary>
        /// LogDeleteSpsCommand.
        /// </summary>
        public void LogDeleteSpsCommand(string module, int line, LogOutputLine logOutputLine)
        {
            // Each index in the LogOutputLine selects a different log key, and a value below zero
            // means that kind of parent is absent. The checks below run in a fixed order, so the
            // first non-negative index wins.
            var pindex = logOutputLine.ParentPointIndex;
            var sindex = logOutputLine.ParentStepIndex;
            var tindex = logOutputLine.ParentTriggerIndex;
            var cind = logOutputLine.ChildAsParentLineNumber;
            var nind = logOutputLine.NoMovementLineNumber;
            var ilfProvider = logOutputLine.IlfProvider;
            var module_name = System.IO.Path.GetFileName(module);
            // The file type comes from the file name alone and matters only for the between-lines
            // case further down.
            var type = KURO.GetVWType(module_name);

            if (pindex >= 0)
            {
                messages.LogUserAction("VwInlineForms#LogSpsDeletePoint", LogSeverity.Information,
                    module_name, nind,
                    logOutputLine.Expression);

                return;
            }

            // Reached only when pindex is negative. The macro step index itself is logged, so
            // sindex 2 logs step 2.
            if (sindex >= 0)
            {
                messages.LogUserAction("VwInlineForms#LogSpsDeleteMacroStep", LogSeverity.Information,
                    module_name, sindex,
                    logOutputLine.Expression);

                return;
            }

            // Reached only when both earlier indices are negative; the trigger index is logged as
            // it is.
            if (tindex >= 0)
            {
                messages.LogUserAction("VwInlineForms#LogSpsDeleteTrigger", LogSeverity.Information,
                    module_name, tindex,
                    logOutputLine.Expression);

                return;
            }

            // Between-lines logging needs a non-negative child-as-parent line and a module whose
            // type is Src or Dat; any other type falls through to the generic entry.
            if (cind >= 0 && (type == KURO.KnownTypes.Src || type == KURO.KnownTypes.Dat))
            {
                // Both sides are lower-cased, so the provider name matches regardless of case.
                // Only these two provider names qualify, and any other provider falls through to
                // the generic entry below.
                if (ilfProvider.ToLower() == "vwbasis.vw_com.comment".ToLower() ||
                    ilfProvider.ToLower() == "vwbasis.control".ToLower())
                {
                    messages.LogUserAction("VwInlineForms#LogSpsDeleteBetweenLines", LogSeverity.Information,
                        module_name, cind, cind + 1,
                        logOutputLine.Expression);

                    return;
                }
            }

            // Fallback when no earlier case returned: the no-movement line number is logged with
            // the expression. For example, a line with every index at -1 ends here.
            messages.LogUserAction("VwInlineForms#LogSpsDelete", LogSeverity.Information,
                module_name, nind,
                logOutputLine.Expression);
        }
        #endregion

        #region LOG change mehotds

        /// <summary>
        /// LogChangeCommand.
        /// </summary>
        public void LogChangeCommand(string module, string moveType, int point,
                                                          string foldInfoNew, string foldInfoOld)
        {
            // Argument order is new fold info then old, both in the signature and in the log
            // parameters. The Sps change methods below take and log old before new.
            messages.LogUserAction("VwInlineForms#LogChange", LogSeverity.Information,
                                System.IO.Path.GetFileName(module), moveType, point, foldInfoNew, foldInfoOld);
        }

        /// <summary>
        /// LogChangeSpsCommand.
        /// </summary>
        public void LogChangeSpsCommand(string module, int point, int line, string foldInfoOld, string foldInfoNew)
        {
            if (point > 0)
            {
                messages.LogUserAction("VwInlineForms#LogSpsChangeParent", LogSeverity.Information,
                                        System.IO.Path.GetFileName(module), point, foldInfoOld, foldInfoNew);
            }
            else
            {
                messages.LogUserAction("VwInlineForms#LogSpsChange", LogSeverity.Information,
                                        System.IO.Path.GetFileName(module), line, foldInfoOld, foldInfoNew);
            }
        }

        /// <summary>
        /// LogChangeSpsCommandBetween.
        /// </summary>
        public void LogChangeSpsCommandBetween(string module, int line1, int line2, string foldInfoOld, string foldInfoNew)
        {
            // Logs both bounding lines, with old fold info before new.
            messages.LogUserAction("VwInlineForms#LogSpsChangeBetween", LogSeverity.Information,
                                    System.IO.Path.GetFileName(module), line1, line2, foldInfoOld, foldInfoNew);
        }

        /// <summary>
        /// LogChangeMacroStepCommand.
        /// </summary>
        public void LogChangeMacroStepCommand(string module, int step, string foldInfoOld, string foldInfoNew)
        {
            // Macro step and trigger changes each have their own key. The parent variant below
            // logs the line before the step number.
            messages.LogUserAction("VwInlineForms#LogMacroStepChange", LogSeverity.Information,
                                    System.IO.Path.GetFileName(module), step, foldInfoOld, foldInfoNew);
        }

        /// <summary>
        /// LogChangeParentMacroStepCommand.
        /// </summary>
        public void LogChangeParentMacroStepCommand(string module, int line, int step, string foldInfoOld, string foldInfoNew)
        {
            messages.LogUserAction("VwInlineForms#LogParentMacroStepChange", LogSeverity.Information,
                                    System.IO.Path.GetFileName(module), line, step, foldInfoOld, foldInfoNew);
        }

        /// <summary>
        /// LogChangeMacroTriggerCommand.
        /// </summary>
        public void LogChangeMacroTriggerCommand(string module, int line, string foldInfoOld, string foldInfoNew)
        {
            messages.LogUserAction("VwInlineForms#LogMacroTriggerChange", LogSeverity.Information,
                                    System.IO.Path.GetFileName(module), line, foldInfoOld, foldInfoNew);
        }
        #endregion

        #region LOG insert/paste methods

        /// <summary>
        /// LogInsertMacroStepCommand.
        /// </summary>
        public void LogInsertMacroStep(string module, int step, string foldInfo)
        {
            // The insert and paste variants share a parameter list, so the log tells insert from
            // paste only through the key.
            messages.LogUserAction("VwInlineForms#LogMacroStepInsert", LogSeverity.Information,
                                            System.IO.Path.GetFileName(module), step, foldInfo);
        }

        /// <summary>
        /// LogPasteMacroStepCommand.
        /// </summary>
        public void LogPasteMacroStep(string module, int step, string foldInfo)
        {
            messages.LogUserAction("VwInlineForms#LogMacroStepPaste", LogSeverity.Information,
                                            System.IO.Path.GetFileName(module), step, foldInfo);
        }

        /// <summary>
        /// LogInsertParentMacroStepCommand.
        /// </summary>
        public void LogInsertParentMacroStep(string module, int line, int step, string foldInfo)
        {
            // The parent step variants log the parent line first, then the step number, then the
            // fold info.
            messages.LogUserAction("VwInlineForms#LogParentMacroStepInsert", LogSeverity.Information,
                                            System.IO.Path.GetFileName(module), line, step, foldInfo);
        }

        /// <summary>
        /// LogPasteParentMacroStep.
        /// </summary>
        public void LogPasteParentMacroStep(string module, int line, int step, string foldInfo)
        {
            messages.LogUserAction("VwInlineForms#LogParentMacroStepPaste", LogSeverity.Information,
                                            System.IO.Path.GetFileName(module), line, step, foldInfo);
        }

        /// <summary>
        /// LogInsertMacroTrigger.
        /// </summary>
        public void LogInsertMacroTrigger(string module, int line, string foldInfo)
        {
            // Trigger insert and paste log the line with the fold info under separate keys.
            messages.LogUserAction("VwInlineForms#LogMacroTriggerInsert", LogSeverity.Information,
                                            System.IO.Path.GetFileName(module), line, foldInfo);
        }

        /// <summary>
        /// LogPasteMacroTrigger.
        /// </summary>
        public void LogPasteMacroTrigger(string module, int line, string foldInfo)
        {
            messages.LogUserAction("VwInlineForms#LogMacroTriggerPaste", LogSeverity.Information,
                                            System.IO.Path.GetFileName(module), line, foldInfo);
        }

        /// <summary>
        /// LogInsertCommand.
        /// </summary>
        public void LogInsertCommand(string module, string moveType, int point, string foldInfo)
        {
            // The move type comes before the point number in the log parameters, matching
            // LogChangeCommand.
            messages.LogUserAction("VwInlineForms#LogInsert", LogSeverity.Information,
                                    System.IO.Path.GetFileName(module), moveType, point, foldInfo);
        }

        /// <summary>
        /// LogInsertBetweenCommand.
        /// </summary>
        public void LogInsertBetweenCommand(string module, string moveType, int point1, int point2, string foldInfo)
        {
            // The two point numbers are logged in the order received, point1 then point2.
            messages.LogUserAction("VwInlineForms#LogInsertBetween", LogSeverity.Information,
                                    System.IO.Path.GetFileName(module), moveType, point1, point2, foldInfo);
        }

        /// <summary>
        /// LogPasteCommand.
        /// </summary>
        public void LogPasteCommand(string module, string moveType, int point, string foldInfo)
        {
            // Paste counterpart of LogInsertCommand, with identical parameters and a different
            // key.
            messages.LogUserAction("VwInlineForms#LogPaste", LogSeverity.Information,
                                    System.IO.Path.GetFileName(module), moveType, point, foldInfo);
        }

        /// <summary>
        /// LogPasteBetweenCommand.
        /// </summary>
        public void LogPasteBetweenCommand(string module, string moveType, int point1, int point2, string foldInfo)
        {
            messages.LogUserAction("VwInlineForms#LogPasteBetween", LogSeverity.Information,
                                    System.IO.Path.GetFileName(module), moveType, point1, point2, foldInfo);
        }

        /// <summary>
        /// LogInsertSpsCommand.
        /// </summary>
        public void LogInsertSpsCommand(string module, int point, int line, string foldInfo)
        {
            // Same rule as LogChangeSpsCommand: a point above zero logs the parent key with the
            // point, otherwise the line number is logged.
            if (point > 0)
            {
                messages.LogUserAction("VwInlineForms#LogSpsInsertParent", LogSeverity.Information,
                                        System.IO.Path.GetFileName(module), point, foldInfo);
            }
            else
            {
                messages.LogUserAction("VwInlineForms#LogSpsInsert", LogSeverity.Information,
                                        System.IO.Path.GetFileName(module), line, foldInfo);
            }
        }

        /// <summary>
        /// LogPasteSpsCommand.
        /// </summary>
        public void LogPasteSpsCommand(string module, int point, int line, string foldInfo)
        {
            // Paste counterpart of LogInsertSpsCommand, with the same point-above-zero rule.
            if (point > 0)
            {
                messages.LogUserAction("VwInlineForms#LogSpsPasteParent", LogSeverity.Information,
                                        System.IO.Path.GetFileName(module), point, foldInfo);
            }
            else
            {
                messages.LogUserAction("VwInlineForms#LogSpsPaste", LogSeverity.Information,
                                        System.IO.Path.GetFileName(module), line, foldInfo);
            }
        }

        /// <summary>
        /// LogInsertSpsCommandBetween.
        /// </summary>
        public void LogInsertSpsCommandBetween(string module, int line1, int line2, string foldInfo)
        {
            messages.LogUserAction("VwInlineForms#LogSpsInsertBetween", LogSeverity.Information,
                                    System.IO.Path.GetFileName(module), line1, line2, foldInfo);
        }

        /// <summary>
        /// LogPasteSpsCommandBetween.
        /// </summary>
        public void LogPasteSpsCommandBetween(string module, int line1, int line2, string foldInfo)
        {
            // Paste counterpart of LogInsertSpsCommandBetween; both lines are logged in the order
            // given.
            messages.LogUserAction("VwInlineForms#LogSpsPasteBetween", LogSeverity.Information,
                                    System.IO.Path.GetFileName(module), line1, line2, foldInfo);
        }
        #endregion

        #region LOG other methods

        /// <summary>
        /// LogPointChanged.
        /// </summary>
        public void LogPointChanged(string point, string oldCoordinates, string newCoordinates)
        {
            // These two log only the point name and the coordinate strings as given, with no
            // module file name.
            messages.LogUserAction("VwInlineForms#LogPointChanged", LogSeverity.Information, point, oldCoordinates, newCoordinates);
        }

        /// <summary>
        /// LogPointCreated.
        /// </summary>
        public void LogPointCreated(string point, string coordinates)
        {
            messages.LogUserAction("VwInlineForms#LogPointCreated", LogSeverity.Information, point, coordinates);
        }
        #endregion

        #endregion General verification information

        #region Verification dialogs

        /// <summary>
        /// MsgChangePosFailed.
        /// </summary>
        public void MsgChangePosFailed(string errorType)
        {
            // Logged at Error severity, then the same key is shown with the error type as its
            // parameter.
            messages.LogFromModule("TPVW", "VwInlineForms#ChangePosFailed", LogSeverity.Error, errorType);
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#ChangePosFailed", errorType);
        }

        /// <summary>
        /// MsgCoordinatesChanged.
        /// </summary>
        public void MsgCoordinatesChanged(string point, string newCoordinates)
        {
            // The log entry uses the LogCoordinatesChanged key with point and coordinates joined
            // by a colon and a space, so P3 and its new coordinate text become one parameter. The
            // shown message uses the plain CoordinatesChanged key with no parameters.
            messages.LogFromModule("TPVW", "VwInlineForms#LogCoordinatesChanged", LogSeverity.Information, point + ": " + newCoordinates);
            messages.ShowMessageFromModule("TPVW", "VwInlineForms#CoordinatesChanged");
        }

        #endregion Verification dialogs
    }
}
