/*
 * Touch-up of a named robot point in a module's dat file, plus the message service it reports
 * through. WorkVisualJogging learns its KRL model and module only when the lazy-loading model
 * calls back. Callers first run CanTouchUp or CheckTouchUpAndWriteErrors, which check the module,
 * its dat file and, for global points, the global points module, and may ask before overwriting.
 * The TouchUp overloads all lead to DoTouchUp, which writes a fixed E6POS declaration line through
 * the refactoring manager. WorkVisualMessagesImpl resolves resource keys, writes log text to the
 * "General" message log and converts between the tech-handler button and symbol enums and the
 * dialog framework's ones.
 */
using System;
using BelneVel;
using BelneVel.Common;
using BelneVel.Common.ApplicationServices.Interfaces.VariableProvider;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using IMessageBox = Syritia.UIFramework.Dialogs.IMessageBox;
using MessageBoxButton = Syritia.UIFramework.Dialogs.MessageBoxButton;
using MessageBoxImage = Syritia.UIFramework.Dialogs.MessageBoxImage;
using MessageBoxResult = Syritia.UIFramework.Dialogs.MessageBoxResult;
using IpoMode = BelneVel.Common.Technology.TechHandler2.IpoMode;
using JetBrains.Annotations;
using BelneVel.Common.ApplicationServices.Messaging;

namespace BelneVel.Technology
{
    /// <summary>
    /// Jogging tech handler bound to one dat file, whose name is fixed at construction.
    /// </summary>
    public class WorkVisualJogging : IJoggingTechHandler2
    {
        #region Fields

        /// <summary>
        /// Used to find the module once the model loads, to look up declared and initialized
        /// variables, and to reject source files in DoTouchUp.
        /// </summary>
        private readonly string fileName;
        private readonly Messages messages;
        private readonly IVariableProvider variableProvider;

        // Used for the declaration line in the point file
        private readonly string value = "666666.666";

        #endregion

        #region Ctor

        /// <summary>
        /// Only refactoringManager is checked for null here; lazyLoadingModel is dereferenced
        /// straight away to register OnKrlModelLoaded, which fills KrlModel and Module later.
        /// </summary>
        public WorkVisualJogging(IVariableProvider variableProvider, string datFileName, Messages techHandlerMessages,
            [NotNull] ILazyLoadingModel lazyLoadingModel, [NotNull] IRefactoringManager refactoringManager)
        {
            this.variableProvider = variableProvider;
            fileName = datFileName;
            messages = techHandlerMessages;
            if (refactoringManager == null)
                throw new ArgumentNullException("refactoringManager");
            RefactoringManager = refactoringManager;
            lazyLoadingModel.RegisterLoadedCallback(OnKrlModelLoaded);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Determines if the point is already linked
        /// </summary>
        /// <remarks />
        /// <param name="pointName">The name of the point</param>
        /// <returns>True, if the point is linked, otherwise false.</returns>
        public bool CanTouchUp(string pointName)
        {
            return CanTouchUpInternal(pointName);
        }

        /// <summary>
        /// Same check as the two-argument overload, with the reason discarded.
        /// </summary>
        protected bool CanTouchUpInternal(string pointName)
        {
            TouchUpResults reason;
            return CanTouchUpInternal(pointName, out reason);
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure: no module (the model has not
        /// loaded yet or lookup failed) gives ErrorUserNotAllowedToTouchUp, a module without a dat
        /// file gives ErrorDatFileNotAvailable, and for a global point a missing global points
        /// module or its dat file gives ErrorGlobalPointsNotAvailable; e.g. "gXP3" reaches the
        /// global check, "XP3" returns NoError once the module has a dat file.
        /// </summary>
        protected bool CanTouchUpInternal(string pointName, out TouchUpResults reason)
        {
            var module = Module;
            if (module == null)
            {
                reason = TouchUpResults.ErrorUserNotAllowedToTouchUp;
                return false;
            }

            if (!module.HasDatFile())
            {
                reason = TouchUpResults.ErrorDatFileNotAvailable;
                return false;
            }

            if (IsGlobalPoint(pointName))
            {
                var globalPointsModule = KrlModel.GetGlobalPoints();
                if (globalPointsModule == null || !globalPointsModule.HasDatFile())
                {
                    reason = TouchUpResults.ErrorGlobalPointsNotAvailable;
                    return false;
                }
                reason = TouchUpResults.NoError;
                return true;
            }

            reason =  TouchUpResults.NoError;
            return true;
        }

        /// <summary>
        /// Combines the availability check with an optional overwrite question; a failed check
        /// shows the matching error message and answers No without asking.
        /// </summary>
        public CheckTouchUpAnswer CheckTouchUpAndWriteErrors(string pointName, bool overwritePointWithoutQuestion)
        {
            TouchUpResults touchUpResults;
            if (!CanTouchUpInternal(pointName, out touchUpResults))
            {
                WriteTouchUpErrors(touchUpResults);
                return CheckTouchUpAnswer.No;
            }

            // The question is asked only when the flag is false and the point is already declared;
            // otherwise the touch-up goes ahead directly.
            if (!overwritePointWithoutQuestion && PointAlreadyExists(pointName))
            {
                switch (messages.ShowMessageBox("TechHandler", "TouchUpExistingPoint", MessageBoxButtons.Yes | MessageBoxButtons.No | MessageBoxButtons.Cancel,
                    MessageBoxSymbols.QuestionInformation, pointName))
                {
                    // No maps to Overwrite and Yes to DoTouchUp; any other button, such as Cancel,
                    // gives No.
                    case MessageBoxButtons.No:
                        return CheckTouchUpAnswer.Overwrite;
                    case MessageBoxButtons.Yes:
                        return CheckTouchUpAnswer.DoTouchUp;
                    default:
                        return CheckTouchUpAnswer.No;
                }
            }
            return CheckTouchUpAnswer.DoTouchUp;
        }

        /// <summary>
        /// Asks the variable provider about this handler's own dat file, even when the name is a
        /// global point.
        /// </summary>
        private bool PointAlreadyExists(string pointName)
        {
            return variableProvider.IsVariableDeclared(fileName, pointName);
        }

        /// <summary>
        /// Perform a linking operation
        /// </summary>
        /// <remarks />
        /// <param name="pointName">The name of the point.</param>
        /// <param name="baseIndex">The desired base index.</param>
        /// <param name="toolIndex">The desired tool index.</param>
        /// <param name="ipoMode">The desired IPO-Mode.</param>
        /// <param name="globalDatPath">The path to the global dat file</param>
        public void TouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string globalDatPath)
        {
            // Forwards with no base correction frame.
            TouchUp(pointName, baseIndex, toolIndex, ipoMode, null, globalDatPath);
        }

        /// <summary>
        /// Perform a linking operation
        /// </summary>
        /// <remarks />
        /// <param name="pointName">The name of the point.</param>
        /// <param name="baseIndex">The desired base index.</param>
        /// <param name="toolIndex">The desired tool index.</param>
        /// <param name="ipoMode">The desired IPO-Mode.</param>
        /// <param name="baseCorrection">The desired base correction frame name.</param>
        /// <param name="globalDatPath">The path to the Global.dat file in a multi-file environment.</param>
        public void TouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string baseCorrection,
            string globalDatPath)
        {
            // The single base correction goes into the first base correction slot; the second base
            // and both tool slots are null.
            TouchUp(pointName, baseIndex, toolIndex, ipoMode, null, baseCorrection, null, null, globalDatPath);
        }

        /// <summary>
        /// Perform a linking operation
        /// </summary>
        /// <remarks />
        /// <param name="pointName">The name of the point.</param>
        /// <param name="baseIndex">The desired base index.</param>
        /// <param name="toolIndex">The desired tool index.</param>
        /// <param name="ipoMode">The desired IPO-Mode.</param>
        /// <param name="baseCorrection1">The  desired base correction frame 1 name.</param>
        /// <param name="baseCorrection2">The desired base correction frame 2 name.</param>
        /// <param name="toolCorrection1">The desired tool correction frame 1 name.</param>
        /// <param name="toolCorrection2">The desired tool correction frame 2 name.</param>
        /// <param name="globalDatPath">The path to the Global.dat file in a multi-file environment.</param>
        public void TouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode,
            string baseCorrection1, string baseCorrection2, string toolCorrection1, string toolCorrection2,
            string globalDatPath)
        {
            // DoTouchUp re-runs the checks and shows its own error message before returning a
            // failure, so the exception below follows a message the user has already seen;
            // DataLoss counts as success here.
            var result = DoTouchUp(pointName, globalDatPath);
            if (result != TouchUpResults.NoError && result != TouchUpResults.DataLoss)
            {
                throw new InvalidOperationException(string.Format("The touch up did not succeed with this error: {0}. ",
                    result) + "That should not happen if you have checked the possibility with " +
                    "CanTouchUp or CheckTouchUpAndWriteErrors.");
            }
        }

        /// <summary>
        /// Each correction frame name is passed only when its flag variable in this dat file is
        /// initialized and true; e.g. with BASE_CORR_ON and TOOL_CORR_ON true, baseCorrection1 is
        /// "BASE_CORR", toolCorrection2 is "TOOL_CORR" and the other two stay null.
        /// </summary>
        public void TouchUpUsingDefaultCorrectionFramesIfEnabled(string pointName, int baseIndex, int toolIndex,
            IpoMode ipoMode, string globalDatPath)
        {
            string baseCorrection1 = null;
            string baseCorrection2 = null;
            if (GetBoolVariable(fileName, "BASE_CORR_ON", false))
            {
                baseCorrection1 = "BASE_CORR";
            }
            if (GetBoolVariable(fileName, "M_BAS_COR_ON", false))
            {
                baseCorrection2 = "M_BASE_CORR";
            }
            string toolCorrection1 = null;
            if (GetBoolVariable(fileName, "TOOL_CORR_W_ON", false))
            {
                toolCorrection1 = "TOOL_CORR_W";
            }
            string toolCorrection2 = null;
            if (GetBoolVariable(fileName, "TOOL_CORR_ON", false))
            {
                toolCorrection2 = "TOOL_CORR";
            }
            TouchUp(pointName, baseIndex, toolIndex, ipoMode, baseCorrection1, baseCorrection2, toolCorrection1, toolCorrection2,
                globalDatPath);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Falls back to defaultValue when the variable is not initialized, so the provider's bool
        /// getter is only reached for initialized variables.
        /// </summary>
        private bool GetBoolVariable(string moduleName, string variableName, bool defaultValue)
        {
            if (!variableProvider.IsVariableInitialized(moduleName, variableName))
            {
                return defaultValue;
            }
            return variableProvider.GetBoolVariable(moduleName, variableName);
        }

        #endregion
        
        #region Properties

        /// <summary>
        /// Both set only by OnKrlModelLoaded; until then they are null and every touch-up check
        /// fails.
        /// </summary>
        protected IKrlModel KrlModel { get; private set; }
        protected IKrlModule Module { get; private set; }
        protected IRefactoringManager RefactoringManager { get; }

        #endregion

        /// <summary>
        /// Global points are recognised by the "gXP" prefix in any letter case, so "GXP1" and
        /// "gxp1" both count.
        /// </summary>
        private static bool IsGlobalPoint(string variableName)
        {
            return variableName.StartsWith("gXP", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Source and sub files are rejected with an exception before any check. The point is then
        /// written either in place of its existing declaration or as a new line, in the global
        /// points module for global points and in this handler's module otherwise.
        /// </summary>
        private TouchUpResults DoTouchUp(string pointName, string globalDatPath)
        {
            if (KrlExtensions.IsSrcOrSubFile(fileName))
            {
                throw new InvalidOperationException("Touch up is not supported for source files");
            }
            TouchUpResults touchUpResult;
            if (!CanTouchUpInternal(pointName, out touchUpResult))
            {
                WriteTouchUpErrors(touchUpResult);
                return touchUpResult;
            }

            var globalPoint = IsGlobalPoint(pointName);
            // Puts GLOBAL after DECL for global points, giving e.g. "DECL GLOBAL E6POS gXP1 = { X
            // 666666.666, Y 66.6, ... }", and "DECL E6POS XP1 = ..." otherwise.
            var globalKeyWord = globalPoint ? " GLOBAL" : string.Empty;
            var module = globalPoint ? KrlModel.GetGlobalPoints(globalDatPath) : Module;

            IVariableDeclaration variableDeclaration;
            // An existing declaration is replaced on the line the symbol table recorded for it, so
            // the point keeps its place in the file.
            if (module.DeclarationList.SymbolTable.TryGetDeclaration(pointName, out variableDeclaration))
            {
                var declarationLine = "DECL" + globalKeyWord + " E6POS " + pointName + " = { " +
                "X " + value + ", Y 66.6, Z 666.66, A 6.6, B 66.66, C 666.6, S 0, T 0, E1 0, E2 0, E3 0, E4 0, E5 0, E6 0 }";

                var replaceLineChange = new ReplaceLineChange(module.DatPath,
                    variableDeclaration.Line, declarationLine, true);
                RefactoringManager.MakeChange(replaceLineChange);
            }
            else
            {
                // A new declaration's line is one less than the line of the ENDDAT marker in the
                // module's declaration list.
                var insertLine = module.DeclarationList.EndDat.Line - 1;
                var declarationLine = "DECL" + globalKeyWord + " E6POS " + pointName + " = { " +
                "X " + value + ", Y 66.6, Z 666.66, A 6.6, B 66.66, C 666.6, S 0, T 0, E1 0, E2 0, E3 0, E4 0, E5 0, E6 0 }";

                var insertLineChange = new InsertLineChange(module.DatPath, insertLine, declarationLine, true);
                RefactoringManager.MakeChange(insertLineChange);
            }

            return TouchUpResults.NoError;
        }

        /// <summary>
        /// Caches the loaded model and looks up the module under the dat file name; touch-up checks
        /// depend on this having run.
        /// </summary>
        private void OnKrlModelLoaded(ILazyLoadingModel lazyModel, object userState)
        {
            KrlModel = lazyModel.Model;
            Module = KrlModel.GetModule(fileName);
        }

        /// <summary>
        /// Each listed result shows the "TechHandler" message whose key equals the enum name;
        /// NoError, DataLoss and any value not listed show nothing.
        /// </summary>
        private void WriteTouchUpErrors(TouchUpResults touchUpResults)
        {
            switch (touchUpResults)
            {
                case TouchUpResults.ErrorRobotNotCalibrated:
                    messages.ShowMessageFromModule("TechHandler", "ErrorRobotNotCalibrated");
                    break;
                case TouchUpResults.ErrorRobotInSingularity:
                    messages.ShowMessageFromModule("TechHandler", "ErrorRobotInSingularity");
                    break;
                case TouchUpResults.ErrorRobotOverSoftwareLimit:
                    messages.ShowMessageFromModule("TechHandler", "ErrorRobotOverSoftwareLimit");
                    break;
                case TouchUpResults.ErrorRobotOverSoftwareLimitAsync:
                    messages.ShowMessageFromModule("TechHandler", "ErrorRobotOverSoftwareLimitAsync");
                    break;
                case TouchUpResults.ErrorUserNotAllowedToTouchUp:
                    messages.ShowMessageFromModule("TechHandler", "ErrorUserNotAllowedToTouchUp");
                    break;
                case TouchUpResults.ErrorUserHasNotEnougthRightsToTouchUp:
                    messages.ShowMessageFromModule("TechHandler", "ErrorUserHasNotEnougthRightsToTouchUp");
                    break;
                case TouchUpResults.ErrorRuntimeVariableTouchUpNotAllowed:
                    messages.ShowMessageFromModule("TechHandler", "ErrorRuntimeVariableTouchUpNotAllowed");
                    break;
                case TouchUpResults.ErrorCartesianDistanceOutOfTouchUpRange:
                    messages.ShowMessageFromModule("TechHandler", "ErrorCartesianDistanceOutOfTouchUpRange");
                    break;
                case TouchUpResults.ErrorAngleModificationOutOfTouchUpRange:
                    messages.ShowMessageFromModule("TechHandler", "ErrorAngleModificationOutOfTouchUpRange");
                    break;
                case TouchUpResults.ErrorDistanceExternalAxesOutOfTouchUpRange:
                    messages.ShowMessageFromModule("TechHandler", "ErrorDistanceExternalAxesOutOfTouchUpRange");
                    break;
                case TouchUpResults.ErrorDatFileNotAvailable:
                    messages.ShowMessageFromModule("TechHandler", "ErrorDatFileNotAvailable");
                    break;
                case TouchUpResults.ErrorGlobalPointsNotAvailable:
                    messages.ShowMessageFromModule("TechHandler", "ErrorGlobalPointsNotAvailable");
                    break;
            }
        }
    }

    /// <summary>
    /// Implements the tech-handler messages interface over a resource provider, one message log and
    /// an injected dialog service.
    /// </summary>
    internal class WorkVisualMessagesImpl : IMessagesTechHandler2
    {
        /// <summary>
        /// The "General" log, fetched once in the constructor and used for every log entry.
        /// </summary>
        private readonly Syritia.Components.IMessageLog2 generalMessage;

        private readonly ResourceProvider resources;
        private readonly IMessageBox messageBox;

        public WorkVisualMessagesImpl(ResourceProvider resources, Syritia.Components.IMessageLogs2 messageLogs2, IMessageBox messageBox)
        {
            this.resources = resources;
            this.messageBox = messageBox;
            generalMessage = messageLogs2.GetMessageLog("General");
        }

        #region MessagesTechHandler2

        /// <summary>
        /// No message number is ever reported as set.
        /// </summary>
        public bool IsMessageSet(int messageNumber)
        {
            return false;
        }

        public void Log(string logKey, LogSeverity severity, params object[] parameter)
        {
            LogFromModule(resources.DefaultModuleName, logKey, severity, parameter);
        }

        /// <summary>
        /// Text is resolved in the given resource module and formatted with the parameters; every
        /// entry is written with Information severity, whatever severity the caller passes, and the
        /// accessor is disposed after the lookup.
        /// </summary>
        public void LogFromModule(string module, string logKey, LogSeverity severity, params object[] parameter)
        {
            using (var resourceAccess = resources.GetResourceAccessor(module))
            {
                generalMessage.Message(resourceAccess.GetString(this, logKey, parameter), Syritia.Components.MessageSeverity.Information);
            }
        }

        /// <summary>
        /// User actions take the same path as ordinary log entries.
        /// </summary>
        public void LogUserAction(string logKey, LogSeverity severity, params object[] parameter)
        {
            Log(logKey, severity, parameter);
        }

        public void ShowMessage(string messageKey, params object[] parameter)
        {
            ShowMessageFromModule(resources.DefaultModuleName, messageKey, parameter);
        }

        public void ShowMessageBox(string messageKey)
        {
            ShowMessageBoxFromModule(resources.DefaultModuleName, messageKey);
        }

        /// <summary>
        /// This overload shows nothing and returns null.
        /// </summary>
        public string ShowMessageBox(MessageBoxSymbols symbol, string captionKey, string[] buttonResourceKeys,
            string messageKey, params object[] messageParams)
        {
            return null;
        }

        public MessageBoxButtons ShowMessageBox(string captionKey, string messageKey, MessageBoxButtons buttons, MessageBoxSymbols symbol,
            params object[] messageParams)
        {
            return ShowMessageBoxFromModule(resources.DefaultModuleName, captionKey, messageKey, buttons, symbol, messageParams);
        }

        /// <summary>
        /// Shows the text through WPF's static MessageBox, not the injected dialog service.
        /// </summary>
        public void ShowMessageBoxFromModule(string module, string messageKey)
        {
            System.Windows.MessageBox.Show(resources.GetResourceAccessor(module).GetString(this, messageKey));
        }

        /// <summary>
        /// Shows nothing and returns null.
        /// </summary>
        public string ShowMessageBoxFromModule(string module, MessageBoxSymbols symbol, string captionKey, string[] buttonResourceKeys,
            string messageKey, params object[] messageParams)
        {
            return null;
        }

        /// <summary>
        /// Caption and message come from the same resource accessor; only the message is formatted
        /// with messageParams.
        /// </summary>
        public MessageBoxButtons ShowMessageBoxFromModule(string module, string captionKey, string messageKey, MessageBoxButtons buttons,
            MessageBoxSymbols symbol, params object[] messageParams)
        {
            using (var access = resources.GetResourceAccessor(module))
            {
                return ShowInternal(access.GetString(this, captionKey), access.GetString(this, messageKey, messageParams), buttons, symbol);
            }
        }

        /// <summary>
        /// Messages are logged at Info level rather than shown in a dialog.
        /// </summary>
        public void ShowMessageFromModule(string module, string messageKey, params object[] parameter)
        {
            LogFromModule(module, messageKey, LogSeverity.Info, parameter);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Ok picks OK or OKCancel depending on Cancel; without Ok, Cancel picks YesNoCancel and
        /// anything else YesNo, so Yes|No|Cancel gives YesNoCancel and Yes alone gives YesNo.
        /// </summary>
        private MessageBoxButton GetButtons(MessageBoxButtons buttons)
        {
            if ((buttons & MessageBoxButtons.Ok) == MessageBoxButtons.Ok)
            {
                if ((buttons & MessageBoxButtons.Cancel) == MessageBoxButtons.Cancel)
                    return MessageBoxButton.OKCancel;
                return MessageBoxButton.OK;
            }
            if ((buttons & MessageBoxButtons.Cancel) == MessageBoxButtons.Cancel)
                return MessageBoxButton.YesNoCancel;
            return MessageBoxButton.YesNo;
        }

        private string GetCaption(string captionKey)
        {
            return resources.GetString(captionKey);
        }

        /// <summary>
        /// QuestionInformation maps to Question; Hand, Security and any unknown symbol all map to
        /// Information.
        /// </summary>
        private MessageBoxImage GetImage(MessageBoxSymbols symbol)
        {
            switch (symbol)
            {
                case MessageBoxSymbols.NoSymbol:
                    return MessageBoxImage.None;
                case MessageBoxSymbols.Information:
                    return MessageBoxImage.Information;
                case MessageBoxSymbols.QuestionInformation:
                    return MessageBoxImage.Question;
                case MessageBoxSymbols.Stop:
                    return MessageBoxImage.Stop;
                case MessageBoxSymbols.Warning:
                    return MessageBoxImage.Warning;
                case MessageBoxSymbols.Hand:
                    return MessageBoxImage.Information;
                case MessageBoxSymbols.Security:
                    return MessageBoxImage.Information;
                default:
                    return MessageBoxImage.Information;
            }
        }

        private string GetText(string messageKey, object[] messageParams)
        {
            return resources.GetString(messageKey, messageParams);
        }

        /// <summary>
        /// None comes back as default(MessageBoxButtons); a result outside the five handled values
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private MessageBoxButtons ShowInternal(string caption, string message, MessageBoxButtons buttons, MessageBoxSymbols symbol)
        {
            var messageBoxResult = messageBox.Show(message, caption, GetButtons(buttons), GetImage(symbol));
            switch (messageBoxResult)
            {
                case MessageBoxResult.None:
                    return default(MessageBoxButtons);
                case MessageBoxResult.OK:
                    return MessageBoxButtons.Ok;
                case MessageBoxResult.Cancel:
                    return MessageBoxButtons.Cancel;
                case MessageBoxResult.No:
                    return MessageBoxButtons.No;
                case MessageBoxResult.Yes:
                    return MessageBoxButtons.Yes;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion
    }
}
