/*
 * Keeps an interactive inline form in step with the statements selected in the KRL editor. Editor
 * changes are delayed by 200 ms, while editor activation and simulation state changes refresh at
 * once; each refresh waits until the editor is synchronized with the KRL module, reads the current
 * selection and, when it differs from the selection the current form was built for, disposes the
 * old form and builds a new one. A technology inline form, found through the technology provider
 * computed for the selected statements, is tried first and placed in the selection manager.
 * Initialize attaches the handlers and creates the delayed invoker; Exit detaches them and cancels
 * any pending refresh.
 */
namespace LanviTix.Programming.TechnologyCore.Interactive
{
    using System;
    using System.ComponentModel.Composition;
    using Landalia.Logging;
    using LanviTix.Programming.TechnologyCore.Transformation;
    using LanviTix.ProgrammingCore;
    using Landalia.TechnologyCore;
    using BelneVel.CoreUtil.Misc;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;
    using BelneVel.Krl2.Contracts;
    using SimulationStateChangedEventArgs = LanviTix.ProgrammingCore.SimulationStateChangedEventArgs;

    [Export(typeof(IPlugin))]
    public class InteractiveInlineFormSupport : IPlugin, IDisposable
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(InteractiveInlineFormSupport));
        private readonly IProgrammingEnvironment programmingEnvironment;
        private readonly ISelectionManager selectionManager;
        private readonly ITechnologyManager technologyManager;
        /// <summary>
        /// Schedules RefreshInteractiveInlineForm to run after 200 ms; created in Initialize and
        /// set to null in Exit.
        /// </summary>
        private DelayInvoker delayInvoker;
        /// <summary>
        /// The form currently shown; its SelectionInfo is what RefreshRequired compares against,
        /// and null means no form is shown.
        /// </summary>
        private IInteractiveInlineForm interactiveInlineForm;

        [ImportingConstructor]
        public InteractiveInlineFormSupport(
        [Import] IProgrammingEnvironment programmingEnvironment,
        [Import] ITechnologyManager technologyManager,
        [Import] ISelectionManager selectionManager)
        {
            this.selectionManager = selectionManager ?? throw new ArgumentNullException(nameof(selectionManager));
            this.programmingEnvironment = programmingEnvironment;
            this.technologyManager = technologyManager ?? throw new ArgumentNullException(nameof(technologyManager));
        }

        public void Initialize()
        {
            programmingEnvironment.KrlTeachContext.Changed += OnKrlTeachContextChanged;
            programmingEnvironment.KrlTeachContext.Activated += OnKrlTeachContextActivated;
            programmingEnvironment.SimulationControl.SimulationStateChanged += OnSimulationStateChanged;

            delayInvoker = new DelayInvoker(() =>
            {
                RefreshInteractiveInlineForm(programmingEnvironment.KrlTeachContext);
            }, TimeSpan.FromMilliseconds(200));
        }

        public void Exit()
        {
            programmingEnvironment.KrlTeachContext.Changed -= OnKrlTeachContextChanged;
            programmingEnvironment.KrlTeachContext.Activated -= OnKrlTeachContextActivated;
            programmingEnvironment.SimulationControl.SimulationStateChanged -= OnSimulationStateChanged;

            delayInvoker.Cancel();
            delayInvoker = null;
        }

        private void DisposeCurrentInlineForm()
        {
            // The selection is cleared before the form is disposed, so the selection manager no
            // longer holds the form when it is disposed.
            selectionManager.Clear<IInteractiveInlineForm>(true);

            interactiveInlineForm?.Dispose();
            interactiveInlineForm = null;
        }

        private ISelectionInfo GetSelectionInfo(IKrlTeachContext krlTeachContext)
        {
            // An invalid context is treated as an empty selection, so a shown form is dropped on
            // the next refresh instead of staying over code that cannot be edited.
            return !IsContextValid(krlTeachContext) ? KrlSelectionInfo.Empty : krlTeachContext.GetSelectionInfo();
        }

        private bool IsContextValid(IKrlTeachContext krlTeachContext)
        {
            if (krlTeachContext.ActiveEditor == null)
                return false;

            if (krlTeachContext.KrlModule == null)
                return false;

            // Forms are offered only while the simulation is idle; a change of simulation state
            // triggers a refresh, so the form is dropped when a run starts.
            if (programmingEnvironment.SimulationControl.SimulationState != SimulationState.Idle)
                return false;

            return krlTeachContext.IsSynchronizedWithKrlModule;
        }

        private void OnKrlTeachContextActivated(object sender, EventArgs e)
        {
            RefreshInteractiveInlineForm(programmingEnvironment.KrlTeachContext);
        }

        private void OnKrlTeachContextChanged(object sender, EventArgs e)
        {
            delayInvoker.CallActionDelayed();
        }

        private void OnSimulationStateChanged(object sender, SimulationStateChangedEventArgs e)
        {
            RefreshInteractiveInlineForm(programmingEnvironment.KrlTeachContext);
        }

        private void RefreshInteractiveInlineForm(IKrlTeachContext teachContext)
        {
            // An editor still out of sync with its KRL module is not read; the refresh is
            // rescheduled after another delay and retried until the context reports
            // synchronization.
            if (teachContext.IsSynchronizedWithKrlModule)
            {
                UpdateInteractiveInlineForm(teachContext);
            }
            else
            {
                delayInvoker.CallActionDelayed();
            }
        }

        private bool RefreshRequired(ISelectionInfo selectionInfo)
        {
            // With no form shown, a refresh is needed only for a non-empty selection; with a form
            // shown, any selection unequal to the one it was built for, including an empty one,
            // triggers a rebuild.
            return interactiveInlineForm == null
                ? !selectionInfo.IsEmpty()
                : !Equals(interactiveInlineForm.SelectionInfo, selectionInfo);
        }

        private void SelectExpertInlineForm(ISelectionInfo selectionInfo)
        {
        }

        private bool TrySelectTechnologyInlineForm(ISelectionInfo selectionInfo)
        {
            TechnologyInfo technologyInfo = InlineFormStatementTransformer.ComputeTechnologyInfo(technologyManager,
                programmingEnvironment.ActiveComponent, selectionInfo.InvolvedStatements);
            // Once provider info is found the method returns true even when building the form
            // throws; only a missing provider or a null inline form returns false and lets the
            // caller fall back.
            if (technologyInfo.TryGetProviderInfo(out string providerId, out string providerTypeName, out string providerOption))
            {
                try
                {
                    IInlineForm inlineForm = technologyManager.GetInlineForm(programmingEnvironment.ActiveComponent,
                        providerId, providerTypeName, providerOption);
                    if (inlineForm == null)
                        return false;

                    IKrlLanguageImporter importer =
                        inlineForm.GetImporter<IKrlLanguageImporter>("krl");
                    // import statements to initialize local variables
                    importer.Import(selectionInfo.InvolvedStatements);

                    Logger.Debug($"Selecting interactive inline form {inlineForm.DisplayText}");

                    var formContext =
                        new InteractiveInlineFormContext(selectionInfo.InvolvedStatements, inlineForm, programmingEnvironment);
                    interactiveInlineForm = new InteractiveTechnologyInlineForm(programmingEnvironment.KrlTeachContext, formContext);

                    // Stored so the next refresh can tell whether the selection has moved.
                    interactiveInlineForm.SelectionInfo = selectionInfo;
                    selectionManager.SetSelection(interactiveInlineForm);
                }
                catch (Exception e)
                {
                    // On failure no form remains shown and the selection of forms is cleared
                    // again.
                    interactiveInlineForm = null;
                    selectionManager.Clear<IInteractiveInlineForm>(true);
                    Logger.Error("Error while displaying an interactive technology inline form", e);
                }

                return true;
            }

            return false;
        }

        private void UpdateInteractiveInlineForm(IKrlTeachContext krlTeachContext)
        {
            ISelectionInfo selectionInfo = GetSelectionInfo(krlTeachContext);
            if (RefreshRequired(selectionInfo))
            {
                // The old form is disposed before a replacement is looked up, so even when no new
                // form is built the stale one is gone.
                DisposeCurrentInlineForm();
                if (!TrySelectTechnologyInlineForm(selectionInfo))
                    SelectExpertInlineForm(selectionInfo);
            }
        }

        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    delayInvoker?.Dispose();
                    interactiveInlineForm?.Dispose();
                }
            }

            disposed = true;
        }
    }
}
