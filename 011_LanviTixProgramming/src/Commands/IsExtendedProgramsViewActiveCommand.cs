/*
 * Toggle command for the IsExtendedProgramsViewActive flag of the active executor settings.
 * IsChecked reads and writes that flag, and ExecuteCommand inverts it. The command is enabled
 * whenever settings are active, regardless of any program. Only the two settings events are
 * subscribed because nothing here depends on the active program. Both handlers re-evaluate
 * enablement and raise a change for IsChecked so the toggle re-reads the flag, and OnDispose
 * removes the same two handlers.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using LanviTix.Programming.Icons;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{

    /// <summary>
    ///     Command represents configuration of <see cref="IKrlRobotExecutor" /> - whether holds Homes and Reset programs.
    /// </summary>
    [Export(typeof(IActionItem))]
    public class IsExtendedProgramsViewActiveCommand : ProgrammingCommandBase
    {

        #region DI Constructor and Destructor

        /// <summary>
        ///     Default constructor used by the DI.
        /// </summary>
        /// <param name="programmingEnvironment"></param>
        [ImportingConstructor]
        // ReSharper disable once SuggestBaseTypeForParameter
        public IsExtendedProgramsViewActiveCommand([Import] IProgrammingEnvironment programmingEnvironment) : this((IProgrammingContext) programmingEnvironment)
        {
        }

        /// <summary>
        ///     Default constructor to allow multiple instances.
        /// </summary>
        /// <param name="programmingContext"></param>
        public IsExtendedProgramsViewActiveCommand([Import] IProgrammingContext programmingContext) : base(programmingContext,
            nameof(IsExtendedProgramsViewActiveCommand), Resources.IsExtendedProgramsViewActiveCommand,
            Resources.IsExtendedProgramsViewActiveCommandToolTip,
            IconNames.IsExtendedProgramsViewActiveIcon)
        {
            // Shown as a toggle button whose checked state is taken from IsChecked.
            ControlType = "ToggleButton";
            programmingContext.ActiveSettingsChanged += OnActiveSettingsChanged;
            programmingContext.ActiveSettingsPropertyChanged += OnActiveSettingsPropertyChanged;
        }

        #region IsChecked

        public bool IsChecked
        {
            // With no active settings the toggle reads as unchecked.
            get { return ProgrammingContext.ActiveSettings?.IsExtendedProgramsViewActive ?? false; }
            set
            {
                // No change notification is raised here; the refresh comes when the settings
                // report that IsExtendedProgramsViewActive changed. Without active settings the
                // new value is discarded.
                IKrlRobotExecutorSettings settings = ProgrammingContext?.ActiveSettings;
                if (settings == null)
                {
                    return;
                }
                settings.IsExtendedProgramsViewActive = value;
            }
        }

        #endregion

        /// <inheritdoc />
        public override IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
        {
            return new IsExtendedProgramsViewActiveCommand(programmingContext);
        }

        #endregion

        #region override

        /// <inheritdoc />
        protected override void OnDispose()
        {
            ProgrammingContext.ActiveSettingsChanged -= OnActiveSettingsChanged;
            ProgrammingContext.ActiveSettingsPropertyChanged -= OnActiveSettingsPropertyChanged;
        }

        #endregion

        #region base implementation

        /// <inheritdoc />
        protected override bool CanExecuteCommand()
        {
            // The only requirement is an active settings object; the program selection plays no
            // part.
            return ProgrammingContext?.ActiveSettings != null;
        }

        /// <inheritdoc />
        protected override void ExecuteCommand()
        {
            // Flips the stored flag; for example, true becomes false and is written back through
            // the setter.
            IsChecked = !IsChecked;
        }

        #endregion

        #region private

        private void OnActiveSettingsChanged(object sender, EventArgs e)
        {
            // A new settings object may hold a different flag value, so both enablement and
            // IsChecked are refreshed.
            EvaluateCanExecute();
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsChecked)));
        }

        private void OnActiveSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other settings property are ignored.
            if (e.PropertyName != nameof(IKrlRobotExecutorSettings.IsExtendedProgramsViewActive))
            {
                return;
            }
            EvaluateCanExecute();
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsChecked)));
        }

        #endregion

    }

}
