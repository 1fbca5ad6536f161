/*
 * Shows fixed text keys through an injected Messages object, either as plain messages or as
 * question boxes whose answer is returned to the caller. Most question dialogs also log the chosen
 * answer as a user action under a matching key, with a suffix such as " --> YES". Several point
 * dialogs choose a global or a regular text key by whether the point's variable name starts with
 * 'g' or 'G'. Boxes are always shown through the stored field, but logging goes through a Messages
 * the caller passes in, directly or as MovementBase.Messages, so display and log may use different
 * objects.
 */
using System;
using System.Linq;
using BelneVel.Common.ApplicationServices.Messaging;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.MovementBasics
{
    public class MessageHelper
    {
        /// <summary>
        /// Result of DialogAskForHelpOrTargetPoint. TargetPoint has the same underlying value as
        /// Point, so the two compare equal and a switch on this enum cannot have separate cases for
        /// both.
        /// </summary>
        public enum PointQuestionResult
        {
            Point,
            HelpPoint,
            Cancel,
            // The name another version of the dialog gives the target point.
            TargetPoint = Point
        }

        /// <summary>
        /// Shows every message and box in this class; it is set once in the constructor and never
        /// replaced.
        /// </summary>
        private readonly Messages messages;

        /// <summary>
        /// The instance is stored as given without a null check, so a null argument fails only on
        /// the first display call.
        /// </summary>
        public MessageHelper(Messages messages)
        {
            this.messages = messages;
        }


        /// <summary>
        /// Like the Msg* methods below, this only shows a fixed key with no arguments; nothing is
        /// logged or returned.
        /// </summary>
        public void ErrorFoldModelInvalid()
        {
            messages.ShowMessage("ErrorFoldModelInvalid");
        }


        /// <summary>
        /// Asks Yes/No/Cancel with the point, tool, base and interpolation mode as format arguments
        /// plus a trailing " ". The key depends on the point's first character, lowered: "gP1"
        /// picks the global key and "P1" the regular one. point must be non-empty, because First()
        /// throws InvalidOperationException on an empty string.
        /// </summary>
        public MessageBoxButtons DialogAskForWriteCurrentPositionToPoint(string point, string krlTool, string krlBase, string ipoMode, MovementBase provider)
        {
            MessageBoxButtons result = messages.ShowMessageBox(
                "TechHandlerDialogCaption",
                Char.ToLower(point.First()) == 'g' ? "DialogAskForWriteCurrentGlobalPositionToPoint" : "DialogAskForWriteCurrentPositionToPoint",
                MessageBoxButtons.Yes | MessageBoxButtons.No | MessageBoxButtons.Cancel,
                MessageBoxSymbols.Question,
                point, krlTool, krlBase, ipoMode, " ");

            // Each accepted answer is logged with the same arguments as the box, plus an answer
            // suffix, and then returned unchanged; any other result throws NotSupportedException
            // without logging.
            switch (result)
            {
                case MessageBoxButtons.Yes:
                    provider.Messages.LogUserAction(
                        Char.ToLower(point.First()) == 'g' ? "TechHandler#DialogAskForWriteCurrentGlobalPositionToPoint" : "TechHandler#DialogAskForWriteCurrentPositionToPoint",
                        LogSeverity.Info,
                        point, krlTool, krlBase, ipoMode, " --> YES");
                    return result;
                case MessageBoxButtons.No:
                    provider.Messages.LogUserAction(
                        Char.ToLower(point.First()) == 'g' ? "TechHandler#DialogAskForWriteCurrentGlobalPositionToPoint" : "TechHandler#DialogAskForWriteCurrentPositionToPoint",
                        LogSeverity.Info,
                        point, krlTool, krlBase, ipoMode, " --> NO");
                    return result;
                case MessageBoxButtons.Cancel:
                    provider.Messages.LogUserAction(
                        Char.ToLower(point.First()) == 'g' ? "TechHandler#DialogAskForWriteCurrentGlobalPositionToPoint" : "TechHandler#DialogAskForWriteCurrentPositionToPoint",
                        LogSeverity.Info,
                        point, krlTool, krlBase, ipoMode, " --> CANCEL");
                    return result;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Follows the same show, log and return pattern, but uses one fixed key with no global
        /// variant. point is never inspected here, so an empty string does not throw; provider is
        /// the Messages used for logging.
        /// </summary>
        public MessageBoxButtons DialogAskForWriteCurrentPositionOrKeepExisting(string point, string krlTool, string krlBase, string ipoMode, Messages provider)
        {
            MessageBoxButtons result = messages.ShowMessageBox(
                "TechHandlerDialogCaption",
                "DialogAskForWriteCurrentPositionOrKeepExisting",
                MessageBoxButtons.Yes | MessageBoxButtons.No | MessageBoxButtons.Cancel,
                MessageBoxSymbols.Question,
                point, krlTool, krlBase, ipoMode, " ");

            switch (result)
            {
                case MessageBoxButtons.Yes:
                    provider.LogUserAction(
                        "TechHandler#DialogAskForWriteCurrentPositionOrKeepExisting",
                        LogSeverity.Info,
                        point, krlTool, krlBase, ipoMode, " --> YES");
                    return result;
                case MessageBoxButtons.No:
                    provider.LogUserAction(
                        "TechHandler#DialogAskForWriteCurrentPositionOrKeepExisting",
                        LogSeverity.Info,
                        point, krlTool, krlBase, ipoMode, " --> NO");
                    return result;
                case MessageBoxButtons.Cancel:
                    provider.LogUserAction(
                        "TechHandler#DialogAskForWriteCurrentPositionOrKeepExisting",
                        LogSeverity.Info,
                        point, krlTool, krlBase, ipoMode, " --> CANCEL");
                    return result;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Offers only Yes and No. As in the write-position dialog, a point name starting with 'g'
        /// or 'G' picks the global key for both the box and the log entry, and an empty name throws
        /// in First().
        /// </summary>
        public MessageBoxButtons DialogAskForTouchUpPoint(string point, string krlTool, string krlBase, string ipoMode, Messages provider)
        {
            MessageBoxButtons result = messages.ShowMessageBox(
                "TechHandlerDialogCaption",
                Char.ToLower(point.First()) == 'g' ? "DialogAskForTouchUpGlobalPoint" : "DialogAskForTouchUpPoint",
                MessageBoxButtons.Yes | MessageBoxButtons.No,
                MessageBoxSymbols.Question,
                point, krlTool, krlBase, ipoMode, " ");

            switch (result)
            {
                case MessageBoxButtons.Yes:
                    provider.LogUserAction(Char.ToLower(point.First()) == 'g' ? "TechHandler#DialogAskForTouchUpGlobalPoint" : "TechHandler#DialogAskForTouchUpPoint", LogSeverity.Info, point, krlTool, krlBase, ipoMode, " --> YES");
                    return result;
                case MessageBoxButtons.No:
                    provider.LogUserAction(Char.ToLower(point.First()) == 'g' ? "TechHandler#DialogAskForTouchUpGlobalPoint" : "TechHandler#DialogAskForTouchUpPoint", LogSeverity.Info, point, krlTool, krlBase, ipoMode, " --> NO");
                    return result;
                case MessageBoxButtons.Cancel:
                    provider.LogUserAction(Char.ToLower(point.First()) == 'g' ? "TechHandler#DialogAskForTouchUpGlobalPoint" : "TechHandler#DialogAskForTouchUpPoint", LogSeverity.Info, point, krlTool, krlBase, ipoMode, " --> CANCEL");
                    return result;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Uses the overload that takes button labels and returns the chosen label as a string.
        /// Each label maps to an enum value, with "TargetPoint" mapping to Point (the same value as
        /// TargetPoint). Any other string throws NotSupportedException.
        /// </summary>
        public PointQuestionResult DialogAskForHelpOrTargetPoint()
        {
            var result = messages.ShowMessageBox(
                MessageBoxSymbols.Question,
                "TechHandlerDialogCaption",
                new[] {"Cancel", "HelpPoint", "TargetPoint"},
                "DialogAskForHelpOrTargetPoint");

            switch (result)
            {
                case "Cancel":
                    return PointQuestionResult.Cancel;
                case "HelpPoint":
                    return PointQuestionResult.HelpPoint;
                case "TargetPoint":
                    return PointQuestionResult.Point;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Chooses the key from the first character of provider.Position.VariableName, so that name
        /// must be non-empty. Here the displayed key already carries the "TechHandler#" prefix and
        /// is the same string that is logged. The only format argument is " ".
        /// </summary>
        public bool DialogAskForFrameDataChangeBecauseCollision(MovementBase provider)
        {
            if (messages.ShowMessageBox(
                "TechHandlerDialogCaption",
                Char.ToLower(provider.Position.VariableName.First()) == 'g' ? "TechHandler#DialogAskForFrameDataChangeBecauseCollisionGlobalPosition" : "TechHandler#DialogAskForFrameDataChangeBecauseCollision",
                MessageBoxButtons.Ok | MessageBoxButtons.Cancel,
                MessageBoxSymbols.Warning,
                " ") == MessageBoxButtons.Ok)
            {
                // Only Ok returns true. Every other result, including Cancel, falls through, is
                // logged as CANCEL and returns false.
                provider.Messages.LogUserAction(
                    Char.ToLower(provider.Position.VariableName.First()) == 'g' ? "TechHandler#DialogAskForFrameDataChangeBecauseCollisionGlobalPosition" : "TechHandler#DialogAskForFrameDataChangeBecauseCollision",
                    LogSeverity.Info,
                    " --> OK");
                return true;
            }

            provider.Messages.LogUserAction(
                Char.ToLower(provider.Position.VariableName.First()) == 'g' ? "TechHandler#DialogAskForFrameDataChangeBecauseCollisionGlobalPosition" : "TechHandler#DialogAskForFrameDataChangeBecauseCollision",
                LogSeverity.Info,
                " --> CANCEL");
            return false;
        }

        /// <summary>
        /// The only dialog here that neither logs nor checks its result. The angle is the sole
        /// format argument, and the caller must handle whatever button value comes back.
        /// </summary>
        public MessageBoxButtons DialogAskForWriteAngleGreaterFourHundret(int angle)
        {
            return messages.ShowMessageBox(
                "TechHandlerDialogCaption",
                "DialogAskForWriteAngleGreaterFourHundret",
                MessageBoxButtons.Yes | MessageBoxButtons.Cancel,
                MessageBoxSymbols.Question,
                angle);
        }

        /// <summary>
        /// The key shown in the box and the log key differ: the log key is "TechHandler#Log..."
        /// with a "Log" prefix.
        /// </summary>
        public bool DialogAskForFrameDataChangeBecauseGlobalPosition(string point, Messages provider)
        {
            var result = messages.ShowMessageBox(
                "TechHandlerDialogCaption",
                "DialogAskForFrameDataChangeBecauseGlobalPosition",
                MessageBoxButtons.Yes | MessageBoxButtons.No,
                MessageBoxSymbols.Warning,
                point, " ");

            // True only for Yes; any other result is logged as NO and returns false.
            if (result == MessageBoxButtons.Yes)
            {
                provider.LogUserAction("TechHandler#LogDialogAskForFrameDataChangeBecauseGlobalPosition", LogSeverity.Info, point, " --> YES");
                return true;
            }

            provider.LogUserAction("TechHandler#LogDialogAskForFrameDataChangeBecauseGlobalPosition", LogSeverity.Info, point, " --> NO");
            return false;
        }

        /// <summary>
        /// Each of the following methods passes one fixed key, with at most one string format
        /// argument, to ShowMessage. They do not log, return nothing and do not check their
        /// argument.
        /// </summary>
        public void MsgFixedToolNotAllowedWithBaseNull()
        {
            messages.ShowMessage("FixedToolNotAllowedWithBaseNull");
        }

        public void MsgHelpPointTouched(string point)
        {
            messages.ShowMessage("HelpPointTouched", point);
        }

        public void MsgHelpPointUnTouched(string point)
        {
            messages.ShowMessage("HelpPointUnTouched", point);
        }

        public void MsgLimitPointCorrectionTouchUpNotAllowed()
        {
            messages.ShowMessage("LimitPointCorrectionTouchUpNotAllowed");
        }

        /// <summary>
        /// The name of the missing item is the only format argument inserted into the "MissingData"
        /// text.
        /// </summary>
        public void MsgMissingData(string nameOfMissingData)
        {
            messages.ShowMessage("MissingData", nameOfMissingData);
        }

        public void MsgMissingLocalDataFile()
        {
            messages.ShowMessage("MissingLocalDataFile");
        }

        public void MsgNotAllowedInsideAnOpenedFold()
        {
            messages.ShowMessage("ErrorNotAllowedInsideAnOpenedFold");
        }

        /// <summary>
        /// The method name and the key differ here and in the next few methods
        /// ("OutsideSplineBlock" shows "ErrorSplOutsideSplineFoldInvalid"), so search for the key
        /// when tracing a message.
        /// </summary>
        public void MsgNotAllowedOutsideSplineBlock()
        {
            messages.ShowMessage("ErrorSplOutsideSplineFoldInvalid");
        }

        public void MsgNotAllowedAtThisPoint()
        {
            messages.ShowMessage("ErrorIlfNotAllowedAtThisPoint");
        }

        public void MsgNotAllowedInPtpSplineBlock()
        {
            messages.ShowMessage("ErrorNotAllowedInPtpSplineFold");
        }

        public void MsgNotAllowedInSplineBlock()
        {
            messages.ShowMessage("ErrorNotAllowedInSplineFold");
        }

        public void MsgNoMatchingToolAndBase()
        {
            messages.ShowMessage("ErrorNoMatchingToolAndBase");
        }

        /// <summary>
        /// The move type is passed unchanged as the message's single format argument.
        /// </summary>
        public void MsgNoOtherIlfAllowedInside(string moveType)
        {
            messages.ShowMessage("ErrorNoOtherIlfAllowedInside", moveType);
        }

        /// <summary>
        /// Uses its own key, "PointImplizitTouched", separate from MsgPointTouched, so each can
        /// carry different text for the same point argument.
        /// </summary>
        public void MsgPointImplizitTouched(string point)
        {
            messages.ShowMessage("PointImplizitTouched", point);
        }

        public void MsgPointTouched(string point)
        {
            messages.ShowMessage("PointTouched", point);
        }

        public void MsgPointUnTouched(string point)
        {
            messages.ShowMessage("PointUnTouched", point);
        }

        public void MsgRobotNotCalibrated()
        {
            messages.ShowMessage("ErrorRobotNotCalibrated");
        }

        /// <summary>
        /// Receives the variable name rather than a point name, and shows it in the
        /// "RuntimeValueTouchUpNotAllowed" text.
        /// </summary>
        public void MsgRuntimeValueTouchUpNotAllowed(string variableName)
        {
            messages.ShowMessage("RuntimeValueTouchUpNotAllowed", variableName);
        }

        public void MsgSoftwareLimitSwitch()
        {
            messages.ShowMessage("SoftwareLimitSwitch");
        }

        public void MsgSoftwareLimitSwitchDetachedAxis()
        {
            messages.ShowMessage("SoftwareLimitSwitchDetachedAxis");
        }

        /// <summary>
        /// Unlike the other Msg* methods, this key keeps the "Msg" prefix, so it is spelled exactly
        /// as the method name.
        /// </summary>
        public void MsgMaxSplineTriggerCountReached()
        {
            messages.ShowMessage("MsgMaxSplineTriggerCountReached");
        }
    }
}
