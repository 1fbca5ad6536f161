/*
 * Toggle command that shows and switches the IsDataViewActive flag of the active executor
 * settings. IsChecked reads and writes that flag directly, and ExecuteCommand inverts it. The
 * command is enabled only when settings exist and the active program has both a source and a dat
 * file. The constructor subscribes to four context events that all lead to RaiseRefresh, which
 * recomputes enablement and makes the toggle re-read IsChecked. OnDispose must remove the same
 * four handlers so the context no longer calls into this instance.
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
    /// Exported as a shared part, so the composition container hands the same instance to every
    /// importer; other contexts get their own instance through CreateForContext.
    /// </summary>
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class IsDataViewActiveCommand : ProgrammingCommandBase
    {

        #region DI Constructor and Destructor

        /// <summary>
        ///     Default constructor used by the DI.
        /// </summary>
        /// <param name="programmingEnvironment"></param>
        [ImportingConstructor]
        // ReSharper disable once SuggestBaseTypeForParameter
        public IsDataViewActiveCommand([Import] IProgrammingEnvironment programmingEnvironment) : this((IProgrammingContext) programmingEnvironment)
        {
        }

        /// <summary>
        ///     Default constructor to allow multiple instances.
        /// </summary>
        /// <param name="programmingContext"></param>
        public IsDataViewActiveCommand([Import] IProgrammingContext programmingContext) : base(programmingContext, nameof(IsDataViewActiveCommand),
            Resources.IsDataViewActiveCommand, Resources.IsDataViewActiveCommandToolTip, IconNames.IsDataViewActiveIcon)
        {
            // Marks the command for display as a toggle whose checked state comes from IsChecked.
            ControlType = "ToggleButton";
            programmingContext.ActiveSettingsChanged += OnActiveSettingsChanged;
            programmingContext.ActiveSettingsPropertyChanged += OnActiveSettingsPropertyChanged;
            programmingContext.ActiveProgramChanged += OnActiveProgramChanged;
            programmingContext.ActiveProgramPropertyChanged += OnActiveProgramPropertyChanged;
            this.SetShortcut("Ctrl+Alt+L");
        }

        #region IsChecked

        public bool IsChecked
        {
            // Falls back to false when no settings are active, so the toggle shows unchecked
            // instead of failing.
            get { return ProgrammingContext.ActiveSettings?.IsDataViewActive ?? false; }
            set
            {
                // Writes straight into the settings object and raises no notification itself; the
                // toggle updates once the settings report the IsDataViewActive change and
                // OnActiveSettingsPropertyChanged calls RaiseRefresh. Without active settings the
                // value is dropped.
                IKrlRobotExecutorSettings settings = ProgrammingContext?.ActiveSettings;
                if (settings == null)
                {
                    return;
                }
                settings.IsDataViewActive = value;
            }
        }

        #endregion

        /// <inheritdoc />
        public override IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
        {
            return new IsDataViewActiveCommand(programmingContext);
        }

        #endregion

        #region override

        /// <inheritdoc />
        protected override void OnDispose()
        {
            // These removals must mirror the constructor's subscriptions exactly; a missing one
            // keeps this instance reachable and refreshing after disposal.
            ProgrammingContext.ActiveSettingsChanged -= OnActiveSettingsChanged;
            ProgrammingContext.ActiveSettingsPropertyChanged -= OnActiveSettingsPropertyChanged;
            ProgrammingContext.ActiveProgramChanged -= OnActiveProgramChanged;
            ProgrammingContext.ActiveProgramPropertyChanged -= OnActiveProgramPropertyChanged;
        }

        #endregion

        #region base implementation

        /// <inheritdoc />
        protected override bool CanExecuteCommand()
        {
            if (ProgrammingContext?.ActiveSettings == null)
            {
                return false;
            }
            var program = ProgrammingContext?.ActiveProgram;
            if (program == null)
            {
                return false;
            }
            // Both files are required: a program that has only a source file, for example, leaves
            // the toggle disabled.
            return program.KrlSourceFile != null && program.KrlDatFile != null;
        }

        /// <inheritdoc />
        protected override void ExecuteCommand()
        {
            // Example: with the flag false, IsChecked reads false and the setter writes true to
            // the settings.
            IsChecked = !IsChecked;
        }

        #endregion

        #region private
        private void OnActiveProgramPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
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
            // Enablement is re-evaluated because a new program or settings object can change the
            // outcome of the file and settings checks in CanExecuteCommand.
            EvaluateCanExecute();
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsChecked)));
        }

        private void OnActiveSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other settings properties are ignored, so unrelated edits do not refresh this
            // toggle.
            if (e.PropertyName != nameof(IKrlRobotExecutorSettings.IsDataViewActive))
            {
                return;
            }
            RaiseRefresh();
        }

        #endregion

    }

}
