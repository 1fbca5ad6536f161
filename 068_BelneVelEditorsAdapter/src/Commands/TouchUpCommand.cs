/*
 * Creates or updates a touch-up point in a KRL module's data file, using a RuntimeManagerFacade
 * for the controller given by the file's device info. GetCommandState and OnExecute both resolve
 * that device info and a TouchUpParameters, taken from the command arguments or from the caret.
 * Execution checks that the controller is online, then gets KRL text and a name either silently
 * from TouchUpViewModel or from TouchUpDialog. It passes a line change to the editor's
 * IRefactoringManager, replacing an existing declaration of that name in place or inserting a new
 * line. Errors are logged and shown in a message box.
 */
using System;
using System.Linq;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.AFApplicationCore;
using BelneVel.EditorsAdapter.Common.Commands;
using BelneVel.EditorsAdapter.Properties;
using BelneVel.EditorsAdapter.TouchUp;
using BelneVel.Editors.Krl;
using BelneVel.Online;
using BelneVel.WorkVisualCommonUI;
using BelneVel.OnlineServicesFacade;
using JetBrains.Annotations;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Commands
{
    public class TouchUpCommand : TextEditorCommand
    {
        private readonly IControllerDataProvider controllerDataProvider;
        private readonly IOnlineDevices onlineDevices;

        /// <summary>
        /// Both services are required; a null argument throws ArgumentNullException when the
        /// command is built.
        /// </summary>
        public TouchUpCommand(IUIFramework2 uiFramework2, [NotNull] IControllerDataProvider controllerDataProvider, [NotNull] IOnlineDevices onlineDevices) : base(uiFramework2)
        {
            if (controllerDataProvider == null)
            {
                throw new ArgumentNullException("controllerDataProvider");
            }
            if (onlineDevices == null)
            {
                throw new ArgumentNullException("onlineDevices");
            }
            this.controllerDataProvider = controllerDataProvider;
            this.onlineDevices = onlineDevices;
            this.OriginalName = "KrlEditor.TouchUp";
        }

        public override Syritia.Components.CommandStates GetCommandState( object context, params object[] parameters )
        {
            var krlEditor = this.CurrentEditor as KrlEditor;
            // Read-only editors are excluded because the command writes into the module.
            if (krlEditor == null || krlEditor.IsReadOnly)
            {
                return Syritia.Components.CommandStates.Disabled;
            }
            var deviceInfo = this.GetDeviceInfo();
            if (deviceInfo == null)
            {
                return Syritia.Components.CommandStates.Disabled;
            }
            var touchUpParameters = this.GetParameters(parameters);
            if (touchUpParameters == null)
            {
                return Syritia.Components.CommandStates.Disabled;
            }
            // The module is found by the parameters' file name, which can differ from the editor's
            // file when arguments are passed in. It must have a data file to receive the point.
            var module = this.GetModule(touchUpParameters.FileName);
            if (module != null && module.HasDatFile())
            {
                return Syritia.Components.CommandStates.Enabled;
            }
            return Syritia.Components.CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            try
            {
                var deviceInfo = this.GetDeviceInfo();
                // CheckAvailability shows its own message when the controller is offline, so
                // returning here needs no further report.
                if (!this.CheckAvailability(deviceInfo))
                {
                    return;
                }
                var touchUpParameters = this.GetParameters(parameters);
                if (touchUpParameters == null)
                {
                    return;
                }
                if (touchUpParameters.Silent)
                {
                    // Silent mode skips the dialog and takes the KRL text and name straight from
                    // the view model for the given point name.
                    var touchUpViewModel = new TouchUpViewModel(new RuntimeManagerFacade(deviceInfo, false), this.GetModule(touchUpParameters.FileName), touchUpParameters.PointName);
                    this.InsertTouchUp(touchUpParameters, touchUpViewModel.Krl, touchUpViewModel.Name);
                }
                else
                {
                    var touchUpDialog = new TouchUpDialog(new RuntimeManagerFacade(deviceInfo, false), this.GetModule(touchUpParameters.FileName), touchUpParameters.PointName);
                    // ShowWpfDialog returns a nullable bool, and only an explicit true inserts.
                    // Cancelling or closing the dialog leaves the file unchanged.
                    if (TheApplication.ShowWpfDialog(touchUpDialog) == true)
                    {
                        this.InsertTouchUp(touchUpParameters, touchUpDialog.TouchUpKrl, touchUpDialog.TouchUpName);
                    }
                }
            }
            catch (LocalizableException ex)
            {
                this.TraceLogger.Error(ex.ToString());
                DebugLogger.WriteError(ex);
                // Both catch blocks log to the trace and debug loggers and show the message under
                // the KrlTouchUpPoint caption. This includes the InvalidOperationException thrown
                // by FindDeclarationLine.
                LandaliaMessageBox.Show(ex.Message, Resources.KrlTouchUpPoint, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
            catch (Exception ex2)
            {
                this.TraceLogger.Error(ex2.ToString());
                DebugLogger.WriteError(ex2);
                LandaliaMessageBox.Show(ex2.Message, Resources.KrlTouchUpPoint, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
        }

        private bool CheckAvailability(FullDeviceInfo deviceInfo)
        {
            // TestOnline receives a one-element array. On failure the message names the
            // controller's HostName.
            if (!this.onlineDevices.AllDeviceWatcher.TestOnline(new FullDeviceInfo[] { deviceInfo }))
            {
                LandaliaMessageBox.Show(string.Format(BelneVel.WorkOnline.Properties.Resources.ConnectionToControllerFailed, deviceInfo.HostName), Resources.KrlTouchUpPoint, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                return false;
            }
            return true;
        }

        private IVariableDeclaration FindDeclarationLine(IKrlModule module, string touchUpName)
        {
            var declaration = module.DeclarationList.GetDeclaration<IVariableDeclaration>(touchUpName);
            if (declaration == null)
            {
                return null;
            }
            // Only a declaration whose type name is a base structure is returned for replacement.
            // Any other type throws "Type not supported", which aborts the insertion. A missing
            // declaration returns null, which leads to a new line being inserted.
            if (BaseDataType.IsBaseStruc(declaration.Type.GetName()))
            {
                return declaration;
            }
            throw new InvalidOperationException("Type not supported");
        }

        private int FindInsertionLine(IKrlModule module)
        {
            var declaration = module.DeclarationList.LastOrDefault<IKrlDeclaration>();
            int caretLine = base.CurrentEditor.TextArea.Caret.Line;
            int result;
            if (base.CurrentEditor.FilePath.IsDatFile())
            {
                result = caretLine;
            }
            else
            {
                result = ((declaration == null) ? module.DeclarationList.Line : declaration.Line);
            }
            return result;
        }

        private FullDeviceInfo GetDeviceInfo()
        {
            var krlEditor = this.CurrentEditor as KrlEditor;
            if (krlEditor == null)
            {
                return null;
            }
            var deviceInfo = this.controllerDataProvider.GetDeviceInfo(krlEditor.FilePath);
            // Device info without a BaseAddress counts as no controller, which disables the
            // command.
            if (deviceInfo != null && !string.IsNullOrEmpty(deviceInfo.BaseAddress))
            {
                return deviceInfo;
            }
            return null;
        }

        private IKrlModule GetModule(string filePath)
        {
            // The model manager comes from the current KrlEditor's services; without a KrlEditor,
            // the overload below returns null.
            var krlModelManager = (this.CurrentEditor as KrlEditor)?.GetService<IKrlModelManager>();
            return this.GetModule(krlModelManager, filePath);
        }

        private IKrlModule GetModule(IKrlModelManager modelManager, string filePath)
        {
            if (modelManager == null)
            {
                return null;
            }
            return modelManager.GetModule(filePath);
        }

        private TouchUpParameters GetParameters(object[] parameters)
        {
            // Three argument shapes are accepted: none (taken from the caret), one
            // TouchUpParameters object, or point name, file name and silent flag in that order.
            if (parameters == null || parameters.Length == 0)
            {
                return this.GetParametersFromContext();
            }
            if (parameters.Length == 1)
            {
                // A single argument of any other type gives null, which disables the command.
                return parameters[0] as TouchUpParameters;
            }
            TouchUpParameters result;
            if (parameters.Length == 3)
            {
                try
                {
                    result = new TouchUpParameters
                    {
                        PointName = (string)parameters[0],
                        FileName = (string)parameters[1],
                        Silent = (bool)parameters[2]
                    };
                }
                catch (Exception)
                {
                    // A wrong argument type makes a cast throw; e.g. ("P1", "Main.dat", "yes")
                    // fails on the bool, and the arguments are treated as unusable.
                    result = null;
                }
            }
            else
            {
                // Two arguments, or four and more, are rejected.
                result = null;
            }
            return result;
        }

        private TouchUpParameters GetParametersFromContext()
        {
            // From the caret the dialog is always shown, since Silent is false.
            return new TouchUpParameters
            {
                FileName = base.CurrentEditor.FilePath,
                PointName = this.GetSelectedPoint(),
                Silent = false
            };
        }

        private string GetSelectedPoint()
        {
            var krlEditor = this.CurrentEditor as KrlEditor;
            if (krlEditor == null)
            {
                return string.Empty;
            }
            var module = this.GetModule(krlEditor.GetService<IKrlModelManager>(), krlEditor.FilePath);
            if (module == null)
            {
                return string.Empty;
            }
            // The part matching the editor's file is searched: the data part for a .dat path,
            // otherwise the source part.
            var krlNode = (!krlEditor.FilePath.IsDatFile()) ? (IKrlFile)module.SourceFile : module.DatFile;
            if (krlNode == null)
            {
                return string.Empty;
            }
            var elementAt = krlNode.GetElementAt(this.CurrentEditor.TextArea.Caret.Line, this.CurrentEditor.TextArea.Caret.Column);
            if (elementAt == null)
            {
                return string.Empty;
            }
            // A caret anywhere inside a variable declaration, not only on its name, yields that
            // declaration's name.
            var variableDeclaration = elementAt as IVariableDeclaration ?? elementAt.GetParentNode<IVariableDeclaration>();
            if (variableDeclaration != null)
            {
                return variableDeclaration.Id.Name;
            }
            var krlIdentifierReference = elementAt as IKrlIdentifierReference;
            if (krlIdentifierReference != null)
            {
                // For a reference, the declared variable's name is returned. An unresolved
                // reference falls back to its own written name, and a declaration of another kind
                // gives an empty string.
                var declaration = krlIdentifierReference.GetDeclaration();
                if (declaration == null)
                {
                    return krlIdentifierReference.Name;
                }
                variableDeclaration = (declaration as IVariableDeclaration);
                if (variableDeclaration != null)
                {
                    return variableDeclaration.Id.Name;
                }
            }
            return string.Empty;
        }

        private void InsertTouchUp(TouchUpParameters touchUpParameters, string krl, string touchUpName)
        {
            var service = ((KrlEditor)base.CurrentEditor).GetService<IRefactoringManager>();
            IKrlModule module = this.GetModule(touchUpParameters.FileName);
            IVariableDeclaration variableDeclaration = this.FindDeclarationLine(module, touchUpName);
            ChangeBase change;
            if (variableDeclaration != null)
            {
                // The change targets the module's DatPath, not necessarily the editor's file, and
                // replaces the declaration's line with the new KRL text.
                change = new ReplaceLineChange(module.DatPath, variableDeclaration.Line, krl, true);
            }
            else
            {
                change = new InsertLineChange(module.DatPath, this.FindInsertionLine(module), krl, true);
            }
            // The silent flag is passed on to the refactoring manager together with the change.
            service.MakeChange(change, touchUpParameters.Silent);
        }
    }
}
