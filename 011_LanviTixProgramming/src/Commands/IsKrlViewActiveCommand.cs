/*
 * Toggle command for the IsKrlViewActive flag of the active executor settings, bound through
 * IsChecked and inverted by ExecuteCommand. It is enabled when both settings and an active program
 * exist; unlike the data-view toggle, the program does not need any particular files. Four context
 * events feed RaiseRefresh: settings replaced, a settings property changed, program replaced, and
 * a program property changed. RaiseRefresh re-checks enablement and republishes IsChecked.
 * OnDispose detaches the same four handlers, so the two lists must stay in step.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using LanviTix.Programming.Icons;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.Utils.Utilities;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{

    /// <summary>
    /// Shared creation policy: the container supplies one instance, and other contexts obtain their
    /// own from CreateForContext.
    /// </summary>
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class IsKrlViewActiveCommand : ProgrammingCommandBase
    {

        #region DI Constructor and Destructor

        /// <summary>
        ///     Default constructor used by the DI.
        /// </summary>
        /// <param name="programmingEnvironment"></param>
        [ImportingConstructor]
        // ReSharper disable once SuggestBaseTypeForParameter
        public IsKrlViewActiveCommand([Import] IProgrammingEnvironment programmingEnvironment) : this((IProgrammingContext) programmingEnvironment)
        {
        }

        /// <summary>
        ///     Default constructor to allow multiple instances.
        /// </summary>
        /// <param name="programmingContext"></param>
        public IsKrlViewActiveCommand([Import] IProgrammingContext programmingContext) : base(programmingContext, nameof(IsKrlViewActiveCommand),
            Resources.IsKrlViewActiveCommand, Resources.IsKrlViewActiveCommandToolTip, IconNames.IsKrlViewActiveIcon)
        {
            // Displayed as a toggle whose state is read from IsChecked.
            ControlType = "ToggleButton";
            programmingContext.ActiveSettingsChanged += OnActiveSettingsChanged;
            programmingContext.ActiveSettingsPropertyChanged += OnActiveSettingsPropertyChanged;
            programmingContext.ActiveProgramChanged += OnActiveProgramChanged;
            programmingContext.ActiveProgramPropertyChanged += OnActiveProgramPropertyChanged;
            this.SetShortcut("Ctrl+Alt+K");
        }

        #region IsChecked

        public bool IsChecked
        {
            // Missing settings read as false, so the toggle appears unchecked.
            get { return ProgrammingContext.ActiveSettings?.IsKrlViewActive ?? false; }
            set
            {
                // The value is stored only in the settings; the toggle's checked state follows
                // later through OnActiveSettingsPropertyChanged. If no settings are active, the
                // call does nothing.
                IKrlRobotExecutorSettings settings = ProgrammingContext?.ActiveSettings;
                if (settings == null)
                {
                    return;
                }
                settings.IsKrlViewActive = value;
            }
        }

        #endregion

        /// <inheritdoc />
        public override IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
        {
            // Each context gets a new instance subscribed to that context's own events.
            return new IsKrlViewActiveCommand(programmingContext);
        }

        #endregion

        #region override

        /// <inheritdoc />
        protected override void OnDispose()
        {
            // Mirrors the four subscriptions made in the constructor; leaving one attached would
            // keep the context calling into a disposed command.
            ProgrammingContext.ActiveSettingsChanged -= OnActiveSettingsChanged;
            ProgrammingContext.ActiveSettingsPropertyChanged -= OnActiveSettingsPropertyChanged;
            ProgrammingContext.ActiveProgramChanged -= OnActiveProgramChanged;
            ProgrammingContext.ActiveProgramPropertyChanged -= OnActiveProgramPropertyChanged;
        }

        #endregion

        /// <inheritdoc />
        protected override bool CanExecuteCommand()
        {
            // Settings must exist to hold the flag, and a program must be active; if either is
            // missing, the toggle is disabled.
            if (ProgrammingContext?.ActiveSettings == null)
            {
                return false;
            }
            if (ProgrammingContext?.ActiveProgram == null)
            {
                return false;
            }
            return true;
        }

        /// <inheritdoc />
        protected override void ExecuteCommand()
        {
            // Reads the current flag and writes its inverse; for example, false becomes true.
            IsChecked = !IsChecked;
        }

        #region private

        private void OnActiveProgramPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This handler does not filter by property name, so any program property change
            // triggers a refresh.
            RaiseRefresh();
        }

        private void OnActiveProgramChanged(object sender, EventArgs e)
        {
            RaiseRefresh();
        }

        private void OnActiveSettingsChanged(object sender, EventArgs e)
        {
            RaiseRefresh();
        }

        private void RaiseRefresh()
        {
            // Enablement is recomputed before IsChecked is republished, because a replaced program
            // or settings object can change both.
            EvaluateCanExecute();
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsChecked)));
        }

        private void OnActiveSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only this flag's change matters; other settings edits are ignored.
            if (e.PropertyName != nameof(IKrlRobotExecutorSettings.IsKrlViewActive))
            {
                return;
            }
            RaiseRefresh();
        }

        #endregion

    }

}
