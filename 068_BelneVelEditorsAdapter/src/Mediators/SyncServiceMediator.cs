/*
 * Links the synchronisation service with the editor manager. Before an upload it offers to save
 * modified editors and lets the user cancel. After a download it closes editors whose files have
 * gone and refreshes editors for files that were downloaded. When the current editor or debugger
 * program changes, it requests a download of the affected files. Handlers are attached in OnRun
 * and detached by Dispose, and editor actions that need the dispatcher thread are queued through
 * the dispatcher.
 */
using System.Collections.Generic;
using BelneVel.CoreUtil.Windows;
using BelneVel.Editors.Common;
using BelneVel.Editors.Debugging;
using BelneVel.Editors.Krl;
using BelneVel.EditorsAdapter.Common.EditorHandling;
using BelneVel.EditorsAdapter.Properties;
using JetBrains.Annotations;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.WorkOnline.Contracts;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkVisualCommonUI;
using BelneVel.Debugging;

namespace BelneVel.EditorsAdapter.Mediators
{
    public class SyncServiceMediator : ServiceEventMediatorGeneric<ISyncService, IEditorManager>
    {
        private bool disposed;

        public SyncServiceMediator([NotNull]ISyncService source,
                                   [NotNull]IEditorManager target,
                                   IDispatcher dispatcher)
            : base(source, target)
        {
            Dispatcher = dispatcher;
        }

        public IDispatcher Dispatcher { get; private set; }

        protected override void Dispose(bool disposing)
        {
            // Repeated calls do nothing; with disposing false the handlers stay attached, but the
            // instance is still marked disposed.
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                Source.DownloadFinished -= OnDownloadFinished;
                Source.UploadStarting -= OnUploadStarting;
                Target.CurrentProgramChanged -= OnCurrentProgramChanged;
                Target.CurrentEditorChanged -= OnCurrentEditorChanged;
            }

            this.disposed = true;
        }

        protected override void OnRun()
        {
            Source.DownloadFinished += OnDownloadFinished;
            Source.UploadStarting += OnUploadStarting;
            Target.CurrentEditorChanged += OnCurrentEditorChanged;
            Target.CurrentProgramChanged += OnCurrentProgramChanged;
        }

        private static bool CheckForUserCancel(IList<IEditor> editors)
        {
            string message;

            // Up to five editors are listed by caption, while six or more get the generic save-all
            // message; for example 3 editors are named and 6 are not.
            if (editors.Count > 5)
            {
                message = Resources.SaveAllEditorsMessage;
            }
            else
            {
                message = GetEditorDependentMessage(editors);
            }

            // Returns true only when the user presses Cancel; OK means the caller goes on to save.
            return (LandaliaMessageBox.Show(message, Resources.SaveModifiedEditorsHeader, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.Cancel);
        }

        private static string GetEditorDependentMessage(IEnumerable<IEditor> editors)
        {
            // The header text is followed by a blank line and then one caption per line.
            StringBuilder messageBuilder = new StringBuilder(Resources.SaveEditorsMessage);
            messageBuilder.AppendLine();
            messageBuilder.AppendLine();
            foreach (IEditor editor in editors)
            {
                messageBuilder.AppendLine(editor.Caption);
            }

            return messageBuilder.ToString();
        }

        private void CloseEditor(IEditor editor)
        {
            if (editor == null)
            {
                return;
            }

            // Closes directly on the dispatcher thread; otherwise the close is queued with
            // BeginInvoke and this method returns without waiting.
            if (Dispatcher.CheckAccess())
            {
                editor.Close();
            }
            else
            {
                Dispatcher.BeginInvoke(new Func<bool>(editor.Close));
            }
        }

        private void CloseNoLongerExistingEditors()
        {
            // Checks each editor that isn't solution-dependent and closes it if its file no longer
            // exists on disk; the list is copied before any editor is closed.
            foreach (IEditor editor in Target.Editors.Where(x => !x.IsSolutionDependant).ToList())
            {
                if (!File.Exists(editor.FilePath))
                {
                    CloseEditor(editor);
                }
            }
        }

        private void OnCurrentEditorChanged(object sender, EditorChangedEventArgs e)
        {
            // Proceeds only for a KRL editor whose debugger visualizer is attached and requires
            // synchronisation; every other case returns without requesting anything.
            if (e.Current == null ||
                e.Current.Control == null)
            {
                return;
            }

            KrlEditor editor = e.Current.Control as KrlEditor;

            if (editor == null)
            {
                return;
            }

            IDebuggerVisualizer visualizer = editor.GetService(typeof(IDebuggerVisualizer)) as IDebuggerVisualizer;
            if (visualizer == null || !visualizer.IsAttached || !visualizer.RequiresSynchronization)
            {
                return;
            }

            try
            {
                // The file itself is always requested; for a src or sub file whose module has a
                // dat file, module.DatPath is requested as well.
                Source.RequestDownload(editor.FilePath);
                if (editor.FilePath.IsSrcOrSubFile())
                {
                    IKrlModule module = editor.KrlModelManager.GetModule(editor.FilePath);
                    if (module.HasDatFile())
                    {
                        Source.RequestDownload(module.DatPath);
                    }
                }
            }
            catch (Exception exception)
            {
                // Failures are logged to both loggers and not rethrown, so switching editors
                // carries on.
                TraceLogger.Error(exception.ToString());
                DebugLogger.WriteError(exception);
            }
        }

        private void OnCurrentProgramChanged(object sender, DebuggerProgramChangedEventArgs e)
        {
            Source.RequestDownload(e.LocalPath);
        }

        private void OnDownloadFinished(object sender, SynchronizationEventArgs e)
        {
            // Vanished files are handled first, so the refresh below only reaches editors that are
            // still open.
            CloseNoLongerExistingEditors();

            // Only file elements that synced successfully are refreshed; a path with no open
            // editor gives null, which UpdateEditor ignores.
            IEnumerable<SyncElement> syncElements =
                e.Elements.Where(x => x.Type == ElementType.File && x.Successfull);
            foreach (SyncElement element in syncElements)
            {
                IEditor editor = Target.GetEditor(element.LocalPath);
                UpdateEditor(editor);
            }
        }

        private void OnUploadStarting(object sender, System.ComponentModel.CancelEventArgs args)
        {
            // Only modified editors that aren't solution-dependent are considered; if there are
            // none, the upload goes ahead without a prompt.
            List<IEditor> editors = Target.Editors.Where(e => !e.IsSolutionDependant && e.IsModified).ToList();
            if (editors.Any())
            {
                if (CheckForUserCancel(editors))
                {
                    // Cancelling stops the upload, and none of the editors is saved.
                    args.Cancel = true;
                    return;
                }

                foreach (IEditor editor in editors)
                {
                    // Each listed editor is saved on the calling thread before the upload
                    // continues.
                    editor.Save();
                }
            }
        }

        private void UpdateEditor(IEditor editor)
        {
            if (editor == null)
            {
                return;
            }

            if (Dispatcher.CheckAccess())
            {
                editor.UpdateEditor();
            }
            else
            {
                // The refresh is queued with true as its argument, the same as a direct call.
                Dispatcher.BeginInvoke(new Action<bool>(editor.UpdateEditor), true);
            }
        }
    }
}
