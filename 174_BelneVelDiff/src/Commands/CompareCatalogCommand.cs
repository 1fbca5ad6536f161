/*
 * Lets the user pick a second catalog file, compares the open solution's working catalog against
 * it, and shows the result in a diff editor window. InternalExecute loads the chosen file into a
 * separate object store and keeps it in a field. ShowDiffEditor then pairs that store with the new
 * editor frame. When the frame closes, the pairing is dropped and the compare solution is closed.
 * Services are resolved on first use, and compare errors go to the trace log and the diff message
 * log instead of opening an editor.
 */
using System;
using System.Collections.Generic;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.Common.WorkVisual;
using BelneVel.CoreUtil.Logging;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Extensions;
using BelneVel.Diff.Properties;
using BelneVel.Diff.ViewModels;
using BelneVel.Diff.Views;
using Microsoft.Win32;

namespace BelneVel.Diff.Commands
{
    public class CompareCatalogCommand : CompareCommand
    {
        /// <summary>
        /// Keyed by the editor frame that shows a comparison; the dictionary is created on the
        /// first read of DiffEditorViewModels.
        /// </summary>
        private Dictionary<IEditorFrame2, DiffControlViewModel> diffEditorViewModels;
        /// <summary>
        /// For each open diff editor, holds the object store whose solution was loaded for that
        /// comparison, so it can be closed together with the editor.
        /// </summary>
        private readonly Dictionary<IEditorFrame2, IObjectStore> diffEditorObjectStores = new Dictionary<IEditorFrame2, IObjectStore>();
        /// <summary>
        /// Set by InternalExecute and read by ShowDiffEditor, so the store from the latest
        /// comparison is the one paired with the next editor.
        /// </summary>
        private IObjectStore compareObjectStore;
        private IDialogManager dialogManager;
        private ITraceLogger traceLogger;

        public Dictionary<IEditorFrame2, DiffControlViewModel> DiffEditorViewModels
        {
            get { return diffEditorViewModels ?? (diffEditorViewModels = new Dictionary<IEditorFrame2, DiffControlViewModel>()); }
        }

        public CompareCatalogCommand([NotNull] IServiceProvider serviceProvider)
            : base(serviceProvider.GetServiceSafe<ISyritiaConfigurationService>(), serviceProvider.GetServiceSafe<IUIFramework2>(),
                   serviceProvider.GetServiceSafe<ICompareService>(), serviceProvider.GetServiceSafe<IObjectStore>(),
                   serviceProvider.GetServiceSafe<IObjectStoreManager>(), serviceProvider.GetServiceSafe<ISyritiaCommandManager>())
        {
        }

        public IDialogManager DialogManager
        {
            get { return dialogManager ?? (dialogManager = ObjectStore.GetService<IDialogManager>()); }
        }

        public ITraceLogger TraceLogger
        {
            get { return traceLogger ?? (traceLogger = LoggerFactory.GetLogger(GetType())); }
        }

        protected override CommandStates GetCommandStateInternal(object context, params object[] parameters)
        {
            // Comparing needs the working catalog of an open solution.
            if (!ObjectStore.Solution.IsOpen)
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        protected override void InternalExecute(object context, params object[] parameters)
        {
            //Select Catalog
            compareObjectStore = LoadCompareCatalogObjectStore();
            // Null means the user cancelled the file dialog, so nothing is compared.
            if (compareObjectStore == null)
            {
                return;
            }

            // Access rights are not considered, and progress is shown only in the application.
            var result = Compare(ObjectStore.Solution.WorkingCatalog, compareObjectStore.Solution.WorkingCatalog, AccessRightsHandling.Ignore, ProgressTypes.Application);

            if (result.Error == null)
            {
                ShowDiffEditor(result.Result);
            }
            else
            {
                TraceLogger.Error(string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.ErrorDuringCompare, result.Error.Message));
                MessageLoggerExtensions.WriteDiffError(() => Resources.ErrorDuringCompare, result.Error.Message);
            }
        }

        private IObjectStore LoadCompareCatalogObjectStore()
        {
            var fileDialog = new OpenFileDialog
            {
                Filter = string.Format(Resources.LoadCatalogFileFilter, ObjectStore.Configuration.CatalogExtension),
                Title = Resources.LoadCatalogFileTitle
            };
            // ShowDialog returns a nullable bool, so only an explicit true counts as confirmed;
            // false and null both cancel.
            if (DialogManager.ShowDialog(fileDialog) == true)
            {
                // LoadObjectStore may reuse a cached store whose solution is closed instead of
                // creating a new one.
                return LoadObjectStore(fileDialog.FileName);
            }

            return null;
        }

        private void OpenEditorWindowClosed(object sender, EventArgs e)
        {
            var classEditor = sender as IEditorFrame2;
            if (classEditor == null)
            {
                throw new ArgumentException("Closed event wasn't called by an editor.");
            }

            // Frames that ShowDiffEditor never registered are only unsubscribed.
            if (diffEditorViewModels.ContainsKey(classEditor))
            {
                if (diffEditorViewModels[classEditor] != null)
                {
                    // This closes the solution of the compare store this editor showed.
                    IObjectStore editorObjectStore;
                    // The compare solution is closed only when a view model was stored for this
                    // editor.
                    if (diffEditorObjectStores.TryGetValue(classEditor, out editorObjectStore))
                    {
                        editorObjectStore.Solution.Close();
                    }
                }

                diffEditorViewModels.Remove(classEditor);
                diffEditorObjectStores.Remove(classEditor);
            }

            // Unsubscribing means the command no longer holds a reference to the closed frame.
            classEditor.Closed -= OpenEditorWindowClosed;
        }

        private void ShowDiffEditor(IComparisonResult result)
        {
            var viewModel = DiffControlViewModelFactory.CreateDiffControlViewModelForCatalogCompare(result);
            var view = new DiffControlView(viewModel);

            var diffEditor = UiFramework.OpenEditorWindow("DiffComponent", view);
            diffEditor.Caption = Resources.EditorCaption;
            // Subscribed before registration, so a later close cleans up both dictionaries.
            diffEditor.Closed += OpenEditorWindowClosed;

            // Dictionary.Add throws if the same frame is already registered.
            DiffEditorViewModels.Add(diffEditor, viewModel);
            diffEditorObjectStores.Add(diffEditor, compareObjectStore);

            // EndInit runs last, after the caption, the close handler and the bookkeeping are in
            // place.
            diffEditor.EndInit();
            TraceLogger.Info("{0}: Opened catalog merge editor", DateTime.Now);
        }
    }
}
