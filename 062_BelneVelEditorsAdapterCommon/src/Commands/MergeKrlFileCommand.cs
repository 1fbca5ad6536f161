/*
 * Opens a merge editor that merges a source .dat file into a destination .dat file and writes the
 * result back to the destination. Inputs come from a MergeData parameter or from positional string
 * parameters; missing paths are filled from the UI framework's selected object (destination) or
 * from an open-file dialog (source). If the merge run has syntax errors, the user is offered to
 * open the faulty file. Otherwise a merge window opens unless the same destination is already
 * being merged and the user cancels. runningMerges links each open view model to its frame, and
 * the import, error and frame-closed handlers use it to save, close and unsubscribe.
 */
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.UIFramework.Dialogs;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.TextEditor;
using BelneVel.Editors.Common.Contracts;
using BelneVel.EditorsAdapter.Common.EditorHandling;
using BelneVel.EditorsAdapter.Common.FileImport;
using BelneVel.EditorsAdapter.Common.Properties;
using BelneVel.Krl2;
using BelneVel.Krl2.Compare;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IMessageBox = Syritia.UIFramework.Dialogs.IMessageBox;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    public class MergeKrlFileCommand : Command
    {
        private readonly IFileAccess fileAccess;
        private readonly IMessageBox messageBox;
        private readonly IOptionsProvider optionsProvider;
        private readonly ICaptionProvider captionProvider;
        private readonly IUIFramework2 uiFramework;
        /// <summary>
        /// Holds one entry per open merge window, keyed by its view model. Entries are added when a
        /// window opens and removed when the frame closes, the import is canceled or cannot be
        /// saved, or a non-syntax merge error occurs. The map also detects a destination that is
        /// already being merged.
        /// </summary>
        private readonly Dictionary<MergeEditorViewModel, IEditorFrame2> runningMerges =
            new Dictionary<MergeEditorViewModel, IEditorFrame2>();

        public MergeKrlFileCommand(IUIFramework2 uiFramework, IFileAccess fileAccess, IOptionsProvider optionsProvider, ICaptionProvider captionProvider,
            IMessageBox messageBox)
        {
            OriginalName = "Edit.MergeKrlFile";
            this.uiFramework = uiFramework;
            this.fileAccess = fileAccess;
            this.optionsProvider = optionsProvider;
            this.captionProvider = captionProvider;
            this.messageBox = messageBox;
        }

        /// <summary>
        /// With no parameters, the command is enabled only for a selected FileInfo or external file
        /// whose path is a dat file. With parameters, it is enabled only when one of them is an
        /// IMergeData; plain path strings alone leave it disabled.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (parameters == null || parameters.Length == 0)
            {
                //Try to get selected object from ui framework
                ISelectedObject so = uiFramework.SelectedObject as ISelectedObject;

                if (so == null)
                {
                    return CommandStates.Disabled;
                }

                if (so.SelectedObject is FileInfo fi && fi.FullName.IsDatFile())
                {
                    return CommandStates.Enabled;
                }

                if (so.SelectedObject is IExternalFile ef && ef.ArchiveFolderPath.IsDatFile()) 
                {
                    return CommandStates.Enabled;
                }
            }
            else
            {
                var mergeData = parameters.OfType<IMergeData>().FirstOrDefault();

                if (mergeData != null)
                {
                    return CommandStates.Enabled;
                }
            }

            return CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // An explicit MergeData parameter is used as is; otherwise a new one is built from
            // positional strings, and blanks are filled next.
            var mergeParameters = ComputeMergeData(parameters);

            // Stops silently when no destination is selected or the user cancels the file dialog.
            if (!TryCompleteData(mergeParameters))
            {
                return;
            }

            var merger = new MergeFactory().CreateDatFileMerger();
            var viewModel = new MergeEditorViewModel(merger, mergeParameters);

            // HasErrors is read right after the view model is built. When it is set, no window
            // opens and the user only gets the error notification.
            if (viewModel.MergeRun.HasErrors)
            {
                NotifyUserWithError(viewModel);

                return;
            }

            // This duplicate-destination check runs only for merges without errors.
            if (CancelWhenDestinationAllreadyOpen(mergeParameters))
            {
                return;
            }

            // The handlers are attached before the frame is registered; until then they find no
            // entry in runningMerges and do nothing for this view model.
            viewModel.ImportCompleted += OnImportCompleted;
            viewModel.MergeError += OnMergeError;

            var mergeView = new MergeEditorView
            {
                DataContext = viewModel
            };

            var frame = uiFramework.OpenEditorWindow("merge", mergeView);
            frame.Closed += OnFrameClosed;
            // Registers the frame under its view model, which lets the event handlers find and
            // close the window.
            this.runningMerges[viewModel] = frame;
            frame.Caption = string.Format(Resources.MergeKrlFileTitle, Path.GetFileName(mergeParameters.DestinationPath));
            frame.IconName = "datMerge";

            // EndInit comes after caption and icon are set, so the window finishes initialization
            // with its final appearance.
            frame.EndInit();
        }

        /// <summary>
        /// Shows nothing when GetErrorFile finds no side with errors. If the user answers Yes, the
        /// faulty file is opened.
        /// </summary>
        private void NotifyUserWithError(MergeEditorViewModel viewModel)
        {
            var errorFile = GetErrorFile(viewModel.MergeRun, viewModel.MergeData);

            if (errorFile == null)
            {
                return;
            }

            MessageBoxResult res = messageBox.Show(
                string.Format(Resources.SyntaxErrorDuringMergeMessage, errorFile),
                Resources.SyntaxErrorDuringMergeTitle,
                MessageBoxButton.YesNo, MessageBoxImage.Error);

            if (res == MessageBoxResult.Yes)
            {
                this.Open(viewModel.MergeRun, errorFile);
            }
        }

        /// <summary>
        /// Syntax errors only notify the user and leave the merge window open. Any other error
        /// shows its message, then deregisters and closes that window.
        /// </summary>
        private void OnMergeError(object sender, MergeEditorErrorEventArgs e)
        {
            MergeEditorViewModel markup = sender as MergeEditorViewModel;

            if (markup == null)
            {
                return;
            }

            if (e.IsSyntaxError)
            {
                NotifyUserWithError(markup);

                return;
            }

            messageBox.Show(e.ErrorMessage, Resources.ErrorDuringMergeTitle, MessageBoxButton.OK, MessageBoxImage.Error);

            if (runningMerges.TryGetValue(markup, out IEditorFrame2 frame))
            {
                runningMerges.Remove(markup);
                frame.Close();
            }
        }

        /// <summary>
        /// Paths are compared with string.Equals, which is ordinal and case-sensitive, so
        /// "C:\a.dat" and "c:\a.dat" are not treated as the same destination. The method returns
        /// true, meaning cancel, only when a match exists and the user does not press OK.
        /// </summary>
        private bool CancelWhenDestinationAllreadyOpen(MergeData mergeData)
        {
            bool anyAllreadyOpen = false;

            foreach (var viewModel in runningMerges.Keys)
            {
                if (string.Equals(viewModel.MergeData.DestinationPath, mergeData.DestinationPath))
                {
                    anyAllreadyOpen = true;
                    break;
                }
            }

            if (anyAllreadyOpen)
            {
                var message = string.Format(Resources.MergeDestinationAllreadyOpen, mergeData.DestinationPath);

                return messageBox.Show(message, Resources.MergeDestinationAllreadyOpenTitle, MessageBoxButton.OKCancel,
                           MessageBoxImage.Error) != MessageBoxResult.OK;
            }

            return false;
        }

        /// <summary>
        /// Parameter 0 becomes the destination and parameter 1 the source; an entry that is not a
        /// string gives null. For example, ["a.dat"] yields destination "a.dat" and a null source,
        /// which TryCompleteData later asks the user for.
        /// </summary>
        private MergeData ComputeMergeData(object[] parameters)
        {
            var mergeData = parameters.OfType<MergeData>().FirstOrDefault();

            if (mergeData != null)
            {
                return mergeData;
            }

            mergeData = new MergeData(fileAccess);

            if (parameters.Length > 0)
            {
                mergeData.DestinationPath = parameters[0] as string;
            }

            if (parameters.Length > 1)
            {
                mergeData.SourcePath = parameters[1] as string;
            }

            return mergeData;
        }

        /// <summary>
        /// Destination errors (Data1) take precedence over source errors (Data2); the method
        /// returns null when no error belongs to either side.
        /// </summary>
        private string GetErrorFile(IMergeRun mergeRun, IMergeData data)
        {
            if (mergeRun.Errors.Any(e => e.Side == MergeSide.Data1))
            {
                return data.DestinationPath;
            }

            if (mergeRun.Errors.Any(e => e.Side == MergeSide.Data2))
            {
                return data.SourcePath;
            }

            return null;
        }

        /// <summary>
        /// The dialog accepts only one existing .dat file. ShowDialog returns bool?, so "!= true"
        /// treats both false and null as a cancel.
        /// </summary>
        private string GetFileFromUser()
        {
            var openFileDlg = new OpenFileDialog
            {
                Multiselect = false,
                CheckPathExists = true,
                CheckFileExists = true,
                Filter = "Datfiles (*.dat)|*.dat"
            };

            if (openFileDlg.ShowDialog() != true)
            {
                return null;
            }

            return openFileDlg.FileName;
        }

        /// <summary>
        /// An external file gives a string form of its archive file URI rather than a plain path;
        /// any other selection gives null.
        /// </summary>
        private string GetSelectedFilePath()
        {
            if (!(uiFramework.SelectedObject is ISelectedObject so))
            {
                return null;
            }

            if (so.SelectedObject is FileInfo fi)
            {
                return fi.FullName;
            }

            if (so.SelectedObject is IExternalFile ef)
            {
                return ExternalFilesUtilities.CreateArchiveFileUri(ef.ArchiveFolderPath).ToString();
            }

            return null;
        }

        /// <summary>
        /// Matching entries are copied with ToArray before the loop, so removing them from the
        /// dictionary does not disturb the enumeration. Each entry gets all three handlers
        /// detached.
        /// </summary>
        private void OnFrameClosed(object sender, EventArgs e)
        {
            foreach (var model in this.runningMerges.Where(x => x.Value == sender).ToArray())
            {
                model.Key.ImportCompleted -= OnImportCompleted;
                model.Key.MergeError -= OnMergeError;
                model.Value.Closed -= OnFrameClosed;

                runningMerges.Remove(model.Key);
            }
        }

        /// <summary>
        /// Ignores view models that are no longer registered. A canceled import closes the window.
        /// Otherwise the merged content is saved: success refreshes the view and keeps the window
        /// open, and failure closes it.
        /// </summary>
        private void OnImportCompleted(object sender, ImportEventArgs e)
        {
            MergeEditorViewModel markup = sender as MergeEditorViewModel;

            if (markup == null)
            {
                throw new InvalidOperationException($"Expected sender to by of type {typeof(MergeEditorViewModel)}");
            }

            if (!runningMerges.TryGetValue(markup, out IEditorFrame2 frame))
            {
                return;
            }

            if (e.Canceled)
            {
                runningMerges.Remove(markup);
                frame.Close();

                return;
            }

            var saved = SaveFile(e.DestinationPath, e.MergedFileContent);

            if (saved)
            {
                markup.Refresh();
            }
            else
            {
                runningMerges.Remove(markup);
                frame.Close();
            }
        }

        private void Open(IMergeRun mergeRun, string filePath)
        {
            if (mergeRun.Errors.Any(e => e.Side == MergeSide.Data1))
            {
                uiFramework.Jump(new TextEditorJumpUri(filePath, 1, 1, 0), null);

                return;
            }

            if (mergeRun.Errors.Any(e => e.Side == MergeSide.Data2))
            {
                var environmentProvider = new SingleFileEnvironment(filePath, optionsProvider);

                environmentProvider.Open(filePath, null);
            }
        }

        /// <summary>
        /// The destination may have been deleted while the merge window was open. In that case the
        /// user is told, and false makes the caller close the window; otherwise the file is
        /// overwritten with the merged content.
        /// </summary>
        private bool SaveFile(string filePath, string resultContent)
        {
            if (!fileAccess.FileExists(filePath))
            {
                messageBox.Show(
                    string.Format(Resources.DestinationFileDeletedMessage,
                        captionProvider.GetFrameCaption(filePath, false)),
                    Resources.DestinationFileDeletedTitle, MessageBoxButton.OK, MessageBoxImage.Error);

                return false;
            }

            fileAccess.SetText(filePath, resultContent);

            return true;
        }

        /// <summary>
        /// Fills a missing destination from the selection and then a missing source from the
        /// dialog. A title is set only for a path filled here. The method returns false as soon as
        /// either path is still empty, so the dialog is not shown when no destination can be found.
        /// </summary>
        private bool TryCompleteData(MergeData mergeParameters)
        {
            if (string.IsNullOrEmpty(mergeParameters.DestinationPath))
            {
                mergeParameters.DestinationPath = GetSelectedFilePath();

                if (string.IsNullOrEmpty(mergeParameters.DestinationPath))
                {
                    return false;
                }

                mergeParameters.DestinationTitle =
                    captionProvider.GetFrameCaption(mergeParameters.DestinationPath, false);
            }

            if (string.IsNullOrEmpty(mergeParameters.SourcePath))
            {
                mergeParameters.SourcePath = GetFileFromUser();

                if (string.IsNullOrEmpty(mergeParameters.SourcePath))
                {
                    return false;
                }

                mergeParameters.SourceTitle = captionProvider.GetFrameCaption(mergeParameters.SourcePath, false);
            }

            return true;
        }
    }
}
