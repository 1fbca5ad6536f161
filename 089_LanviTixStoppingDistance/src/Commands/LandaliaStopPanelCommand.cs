/*
 * Ribbon toggle that switches the stop panel on and off. The constructor hooks selection changes
 * so availability is rechecked, and outside headless mode it sets the tooltip, the execute
 * delegate and a can-execute rule. Setting IsChecked to a new value runs Execute, while
 * UpdateIsChecked changes the state and notifies the UI without running it. Execute creates the
 * panel view model on first use, hands it this command, and sets its enabled flag between an
 * executing and an executed message.
 */
using TelveVo.Create3D;

namespace LanviTix.StoppingDistance.Commands
{
    using System.ComponentModel.Composition;

    using Caliburn.Micro;

    using LanviTix.ProgrammingCore.Conversion;
    using LanviTix.StoppingDistance.Extensions;
    using LanviTix.StoppingDistance.Properties;
    using LanviTix.StoppingDistance.ViewModels;

    using TelveVo.UX.Shared;

    /// <summary>
    /// Stop services action item.
    /// </summary>
    [Export(typeof(IActionItem))]
    [Export(typeof(ILandaliaStopPanelCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class LandaliaStopPanelCommand
        : ActionItem<bool>,
          ILandaliaStopPanelCommand

    {
        /// <summary>
        /// The ID of the 'Landalia stop services' ribbon group.
        /// </summary>
        internal const string LandaliaStopServicesId = "LandaliaStopServices";

        /// <summary>
        /// Landalia Stop panel command svg icon path.
        /// </summary>
        internal const string LandaliaStopPanelIcon = "StoppingDistance\\LandaliaStopPanelCommand\\safetystop_32.svg";

        /// <summary>
        /// The application.
        /// </summary>
        private readonly IApplication application;

        /// <summary>
        /// The is checked field.
        /// </summary>
        private bool isChecked;

        /// <summary>
        /// The landalia stop panel view model
        /// </summary>
        private ILandaliaStopPanelViewModel landaliaStopPanelViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="LandaliaStopPanelCommand"/> class.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="selectionManager">The selection manager.</param>
        [ImportingConstructor]
        internal LandaliaStopPanelCommand([Import] IApplication application, [Import] ISelectionManager selectionManager)
            : base(
                LandaliaStopServicesId,
                Resources.LandaliaStoppingService,
                LandaliaStopPanelIcon,
                null,
                "ToggleButton",
                false)
        {
            this.application = application;
            // The subscription is made in every mode, but the can-execute rule below is only
            // assigned when not headless.
            selectionManager.SelectionChanged += (sender, args) =>
                {
                    this.EvaluateCanExecute();
                };

            // In headless mode none of the UI setup runs, so executeAction and canExecute keep
            // whatever the base class gave them.
            if (!this.application.IsInHeadlessMode)
            {
                this.executeAction = this.Execute;
                this.ToolTipVisibility = System.Windows.Visibility.Visible;
                this.ToolTipHeader = Resources.LandaliaStoppingService;
                this.ToolTipContent = Resources.LandaliaStoppingService;
                this.ToolTipHeaderSeparatorVisibility = System.Windows.Visibility.Collapsed;
                this.ToolTipFooterSeparatorVisibility = System.Windows.Visibility.Collapsed;
                this.ToolSize = ToolSizingMode.SmallIcon32;

                this.canExecute = () =>
                    {
                        // A null selection or a component without a robot yields null through the
                        // ?. chain.
                        IRobot robot = IoC.Get<ISelectionManager>().GetSelected<ISimComponent>()?.GetRobot();
                        // Available only for a robot that exists and reports IsKrlActivated; with
                        // nothing selected this gives false.
                        return robot != null && robot.IsKrlActivated();
                    };

                this.isChecked = false;
            }
        }

        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                // Comparing first means assigning the same value twice does not run Execute again.
                if (this.isChecked != value)
                {
                    this.isChecked = value;
                    this.Execute(value);
                }
            }
        }

        /// <summary>
        /// Updates the is checked.
        /// </summary>
        /// <param name="isCheckedValue">if set to <c>true</c> [is checked value].</param>
        public void UpdateIsChecked(bool isCheckedValue)
        {
            // Writes the field directly so the IsChecked setter, and with it Execute, is skipped;
            // only the binding is told to refresh.
            this.isChecked = isCheckedValue;
            this.NotifyOfPropertyChange(nameof(this.IsChecked));
        }

        /// <summary>
        ///     Enables or disables the stop panel.
        /// </summary>
        public override void Execute(bool p1)
        {
            // Execute can also be reached from the IsChecked setter, so headless mode is checked
            // here and nothing is published.
            if (this.application.IsInHeadlessMode)
            {
                return;
            }

            this.EventMng.Publish(new ActionItemExecutingMessage(this));

            // The view model is resolved once and cached; its Command back-reference is set only
            // at that time.
            if (this.landaliaStopPanelViewModel == null)
            {
                this.landaliaStopPanelViewModel = IoC.Get<ILandaliaStopPanelViewModel>();
                this.landaliaStopPanelViewModel.Command = this;
            }

            // p1 is the requested toggle state, so checking the button passes true and enables the
            // panel.
            this.landaliaStopPanelViewModel.IsEnabled = p1;

            this.EventMng.Publish(new ActionItemExecutedMessage(this));
        }
    }
}
