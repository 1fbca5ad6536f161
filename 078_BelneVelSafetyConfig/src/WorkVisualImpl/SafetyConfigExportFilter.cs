/*
 * Drives a wizard that exports a safety configuration, using CurrentStep as shared state: step 0
 * has no page, step 1 shows the controller selector, step 2 shows the path page, and Finish
 * exports and advances past step 2. Page loading at step 2 runs plausibility checks or creates a
 * Mediator, which later steer whether Finish is allowed and which object writes a zip export.
 * Finish picks zip or XML output from the ending of ConfigPath. A "sim" export skips the pages:
 * its parameters supply the controller and path, and it jumps straight to step 3 before exporting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using BelneVel.Atoms.Device;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.Common.Attributes;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel;
using PlausibilityCheck = BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.Resources;
using BelneVel.SafetyConfig.XmlExport;
using BelneVel.SafetyConfig.WorkVisualView;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    /// <summary>
    /// Export filter for safety configurations
    /// </summary>
    [UsesAutoNotify]
    public class SafetyConfigExportFilter : ImportExportFilterBase, IDisposable
    {
        /// <summary>
        /// The host for WPF controls.
        /// </summary>
        private ElementHost elementHost;

        /// <summary>
        /// Flag to sign whether this instance was disposed.
        /// </summary>
        private bool disposed;

        public SafetyConfigExportFilter(SafetyConfigHandlingComponent component)
                 : base(component)
        {
        }

        #region Public overriden Properties

        /// <summary>
        /// Null at step 0 and before the first page load, because elementHost is only created when
        /// the controller selector page loads.
        /// </summary>
        public override System.Windows.Forms.Control CurrentPage
        {
            get
            {
                return elementHost;
            }
        }

        /// <summary>
        /// Finish is only possible at step 2 with a non-empty path and no DataError plausibility
        /// results.
        /// </summary>
        public override bool CanDoFinish
        {
            get
            {
                if (CurrentStep == 2 && HasInvalidDataValues)
                {
                    return false;
                }

                System.IO.FileInfo fileInfo;
                bool isValidPath;
                if (this.CurrentStep == 2 && !string.IsNullOrEmpty(this.ConfigPath))
                {
                    // we first check to that we have a valid path and if the file has the correct extension it must exist
                    try
                    {
                        fileInfo = new System.IO.FileInfo(this.ConfigPath);
                        // The parent directory must exist, the name must be non-empty, and the
                        // lowercased extension must match the SCG or XML constant. The StartsWith
                        // test requires ConfigPath to begin with the resolved directory, so a bare
                        // relative name such as "out.xml", which resolves against the working
                        // directory, is rejected.
                        isValidPath = fileInfo.Directory != null && this.ConfigPath.StartsWith(fileInfo.Directory.FullName) && fileInfo.Directory.Exists && !string.IsNullOrEmpty(fileInfo.Name) && (fileInfo.Extension.ToLowerInvariant() == BelneVel.SafetyConfig.Common.SafetyConfigConstants.SafetyConfigFiletypeSCG || fileInfo.Extension.ToLowerInvariant() == BelneVel.SafetyConfig.Common.SafetyConfigConstants.SafetyConfigFiletypeXML);
                    }
                    catch (System.ArgumentException)
                    {
                        // Paths that FileInfo cannot parse throw ArgumentException and count as
                        // invalid.
                        isValidPath = false;
                    }
                }
                else
                {
                    return false;
                }

                return isValidPath;
            }
        }

        /// <summary>
        /// Step 0 can always advance, step 1 needs a selected controller, and step 2 or later
        /// cannot advance.
        /// </summary>
        public override bool CanDoNext
        {
            get
            {
                if (this.CurrentStep == 1)
                {
                    return this.Component.SelectedController != null;
                }

                return this.CurrentStep < 2;
            }
        }

        public override bool CanDoPrevious
        {
            get
            {
                return this.CurrentStep > 0;
            }
        }

        public override string FilterCaptionKey
        {
            get
            {
                return "ExportFilterCaption";
            }
        }

        public override string FormatName
        {
            get
            {
                return "SafetyConfigExport";
            }
        }

        /// <summary>
        /// Set by CheckNextPageIsPossible each time the path page loads with an Ok view model;
        /// otherwise it keeps its last value.
        /// </summary>
        public bool HasInvalidDataValues { get; set; }

        public override bool IsFinished
        {
            get
            {
                return CurrentStep == 3;
            }
        }

        public override bool IsLastPage
        {
            get
            {
                // Step 2 is the path page, so it and any later step count as last.
                return CurrentStep >= 2;
            }
        }

        public override ImportExportPrecondition Precondition
        {
            get
            {
                // An empty controller list and a cell where every controller has zero active
                // devices both give NoControllerFound; a single active device on any controller is
                // enough to allow the export.
                if (this.Component.TheCell.DeviceControllers.Count == 0)
                {
                    return ImportExportPrecondition.NoControllerFound;
                }

                // The export is blocked only when no controller has active devices.
                if (this.Component.TheCell.DeviceControllers.All(c => c.ActiveDevices.Count == 0))
                {
                    return ImportExportPrecondition.NoControllerFound;
                }

                return ImportExportPrecondition.None;
            }
        }

        public override string SelectFileMessageKey
        {
            get
            {
                return "ExportFileSelectMessage";
            }
        }

        public override FilterType Type
        {
            get
            {
                return FilterType.Export;
            }
        }

        #endregion

        #region Public overriden Methods

        public override void Cancel()
        {
        }

        public override void Close()
        {
        }

        /// <summary>
        /// Disposes this instance releasing all allocated resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes this instance releasing all allocated resources.
        /// </summary>
        /// <param name="disposing">true if being disposed otherwise false.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first.
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                // The host may still be null if no page was ever loaded.
                this.elementHost?.Dispose();
            }

            this.disposed = true;
        }

        public override void Finish()
        {
            try
            {
                // Sim setup sets CurrentStep to 3, so the step check below lets it through without
                // visiting the wizard pages.
                if (this.IsSimExport())
                {
                    this.SetUpForSimExport();
                }

                // Finish exports from the last wizard page, step 2, or from step 3 set by a sim
                // export.
                if (CurrentStep != 2 && CurrentStep != 3)
                {
                    return;
                }

                this.ShowWarnings = Visibility.Collapsed;
                this.ShowInfos = Visibility.Collapsed;

                // Any ending other than the two file type constants falls to the exception below,
                // which the catch turns into a failure.
                if (this.ConfigPath.EndsWith(SafetyConfigConstants.SafetyConfigFiletypeSCG))
                {
                    this.ExportToZip();
                }
                else if (this.ConfigPath.EndsWith(SafetyConfigConstants.SafetyConfigFiletypeXML))
                {
                    this.ExportToXml();
                }
                else
                {
                    throw CreateLocalizableException("ExportFailedMessage");
                }

                // Reached only when the chosen export completes without throwing.
                this.SingleMessageKey = "ExportSuccessfullMessage";
            }
            catch (Exception exec)
            {
                SCHelpers.LogException("The safety configuration export failed.", exec);
                // Sim callers get the original exception so they see the real cause; wizard users
                // get the localizable failure message.
                if (this.IsSimExport())
                {
                    throw;
                }
                else
                {
                    throw CreateLocalizableException("ExportFailedMessage");
                }
            }
            finally
            {
                // Runs on success and failure alike, so the message panel is always shown and the
                // step advances, for example 2 to 3, which makes IsFinished true.
                this.ShowMessageMode = Visibility.Visible;
                CurrentStep++;
            }
        }

        public override void NextPage()
        {
            this.CurrentStep++;
            // The step is changed first because LoadActualPage chooses the page from the new step.
            this.LoadActualPage();
        }

        /// <summary>
        /// Loads the actual page depending on the current step.
        /// </summary>
        private void LoadActualPage()
        {
            if (CurrentStep == 0)
            {
                // Clearing the reference makes CurrentPage null and makes the next controller page
                // load create a fresh host.
                this.elementHost = null;
                return;
            }
            
            if (CurrentStep == 1)
            {
                this.LoadControllerSelectorPage();
                return;
            }

            // Every step from 2 upward shows the path selector.
            this.LoadPathSelectorPage();
        }

        public override void PreviousPage()
        {
            this.CurrentStep--;
            this.LoadActualPage();
        }

        #endregion

        #region Private Methods

        private void LoadControllerSelectorPage()
        {
            FrameworkElement workVisualPage = new ControllerSelectorForImportExportPage();
            // Bound to the component so the selection lands in Component.SelectedController, which
            // CanDoNext checks at step 1.
            workVisualPage.DataContext = Component;

            if (elementHost == null)
            {
                elementHost = new ElementHost();
            }

            elementHost.Child = workVisualPage;
            elementHost.AutoSize = true;
            elementHost.Dock = DockStyle.Fill;

        }

        /// <summary>
        /// Loads the path selector page.
        /// </summary>
        private void LoadPathSelectorPage()
        {
            // Relies on elementHost having been created at step 1, because the child is assigned
            // below without a null check.
            if (Component.SelectedController == null)
            {
                this.ShowErrorMessage("ExportError_NoActiveDeviceController");
            }
            else
            {
                this.CheckNextPageIsPossible();
            }

            // Bound to the filter itself so the page can show ConfigPath and the message
            // properties set above.
            var pathSelectorPage = new ImportExportPage { DataContext = this };
            elementHost.Child = pathSelectorPage;
        }

        private void CheckNextPageIsPossible()
        {
            // An open view model in Ok state is checked for plausibility; otherwise a Mediator is
            // created for the selected controller and the project's existence is checked.
            if (Component.CurrentViewModel != null && Component.CurrentViewModel.State == SafetyConfigState.Ok)
            {
                this.ShowMessageMode = Visibility.Collapsed;

                // check plausibility for export configuration only (without filtering for all TPs in the project).
                var plausibilityResults = Component.CurrentViewModel.CheckPlausibility(false, string.Empty, string.Empty);

                // DataErrors are restructive, only these should disable the next button
                // On the other hand here we can check all the GUI known plausibilty errros
                this.HasInvalidDataValues = plausibilityResults.Any(pr => pr.Type == PlausibilityCheck.PlausibilityType.DataError);

                if (this.HasInvalidDataValues)
                {
                    // force update of this page to make errors visible
                    this.ShowMessageMode = Visibility.Visible;
                }

                if (plausibilityResults.Any())
                {
                    // Any result at all, including non-blocking ones, fills the warning text.
                    this.FillWarningMessages(plausibilityResults);
                }
            }
            else
            {
                // This Mediator is stored and later preferred by ExportToZip over the view model.
                this.Mediator = this.Component.WorkVisualFactory.CreateMediator(this.Component.SelectedController);

                // Check Safety project
                if (!this.Mediator.ExistsProjectInObjectStore)
                {
                    this.ShowErrorMessage("ExportError_NoSafetyProject");
                    // Returning here leaves the error message visible instead of collapsing it.
                    return;
                }

                this.ShowMessageMode = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shows the error message of the particular key.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        private void ShowErrorMessage(string errorMessage)
        {
            this.ShowMessageMode = Visibility.Visible;
            this.SingleMessageKey = errorMessage;
        }

        /// <summary>
        /// Exports the safety configuration to XML.
        /// </summary>
        private void ExportToXml()
        {
            // Remembered so the finally block can tell whether loading the view model below opened
            // the editor.
            var editorStateWasOpen = this.Component.IsEditorOpen;

            try
            {
                // Makes Component.CurrentViewModel available, since the XML export service is
                // built from it.
                this.Component.GetViewModel(null);

                // export viewmodel to XML format
                var xmlExportService = new XmlExportFactory().GetXmlExportService(this.Component.CurrentViewModel as IXmlExportModel, new SafetyConfigXmlUtil());
                xmlExportService.ExportToXml(this.ConfigPath);
            }
            finally
            {
                // if editor was not open before start the cleanup was not called
                // then we have to call it to remove possible temporary loaded devices
                if (editorStateWasOpen == false && this.Component.IsEditorOpen)
                {
                    this.Component.CleanupViewModels();
                }
            }
        }

        /// <summary>
        /// Exports the safety project to a zip file.
        /// </summary>
        private void ExportToZip()
        {
            try
            {
                // A Mediator set during page loading or sim setup takes precedence; otherwise the
                // current view model writes the zip.
                if (this.Mediator != null)
                {
                    this.Mediator.ExportSafetyProjectToZip(this.ConfigPath);
                }
                else
                {
                    this.Component.CurrentViewModel.ExportSafetyProjectToZip(this.ConfigPath);
                }
            }
            catch (Exception exec)
            {
                SCHelpers.LogException("The safety configuration export failed!", exec);
                // Finish then catches this, logs it again and either rethrows it for sim exports
                // or replaces it with its own localizable failure.
                throw CreateLocalizableException("ExportFailedMessage");
            }
        }

        /// <summary>
        /// Fills the warning messages
        /// </summary>
        /// <param name="plausibilityResults">The plausibility results.</param>
        private void FillWarningMessages(IList<IPlausibilityResult> plausibilityResults)
        {
            // Replaces any earlier warning text. With two results the text becomes the formatted
            // header followed by "\n*" and the first message, then "\n*" and the second.
            this.SingleMessageKey = "ExportError_InvalidSafetyConfiguration";
            this.WarningMessage = string.Format(SafetyConfigWorkVisual.PlausibilityErrorFound, Component.SelectedController);
            foreach (var item in plausibilityResults)
            {
                this.WarningMessage += "\n*" + BelneVel.SafetyConfig.Common.ResourceAccess.GetMessage(item.Message.MessageResourceKey, item.Message.MessageParams);
            }
        }

        private bool IsSimExport()
        {
            // A null Parameters collection or a non-string first entry makes this false; only the
            // exact lowercase string "sim" qualifies.
            string firstParameterValue = this.Parameters?[0] as string;
            return firstParameterValue != null && firstParameterValue == "sim";
        }

        /// <summary>
        /// Checks the second and third parameters, makes sure the editor holds the given
        /// controller, then creates the Mediator, sets ConfigPath and jumps to step 3.
        /// </summary>
        private void SetUpForSimExport()
        {
            // may not be null
            var controller = this.Parameters?[1] as IDeviceController;
            if (controller == null)
            {
                throw new ArgumentException("The second parameter value has to be the device controller.", nameof(Parameters));
            }

            var directory = this.Parameters?[2] as string;
            if (directory == null)
            {
                throw new ArgumentException("The third parameter value has to be the file path.", nameof(Parameters));
            }

            // No loaded editor means the requested controller is loaded directly.
            if (Component.CurrentViewModel?.DeviceController == null)
            {
                Component.LoadEditorComponent(controller);
            }

            var device = Component.CurrentViewModel?.DeviceController;
            // If an editor is open for a different controller identifier, it is closed before the
            // requested controller is loaded, so the export reads the right device.
            if (device != null && device.Identifier != controller.Identifier)
            {
                Component.CloseSafetyConfigEditorOfDevice(device.Identifier);
                Component.LoadEditorComponent(controller);
            }

            Mediator = Component.WorkVisualFactory.CreateMediator(controller);

            this.ConfigPath = directory;
            // Step 3 lets Finish pass its step check, and Finish then advances it once more in its
            // finally block.
            this.CurrentStep = 3;
        }

        #endregion Private Methods
    }
}
