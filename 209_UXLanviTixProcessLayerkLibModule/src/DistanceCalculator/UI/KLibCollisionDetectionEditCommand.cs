/*
 * A small toolbar toggle button in the "Configure" context that shows or hides the kLib detector
 * edit view through a shared view model.
 */
using System.ComponentModel.Composition;
using Caliburn.Micro;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.UI
{
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class KLibCollisionDetectionEditCommand : ActionItem<bool>
    {
        private readonly IKLibCollisionDetectionEditViewModel _collisionSettingsVM;
        private bool _isExecuting;

        [ImportingConstructor]
        public KLibCollisionDetectionEditCommand() : base("KLibCollisionSettings", "Edit KLib Detectors", "rSettings",
            null, "ToggleButton")
        {
            ToolSize = ToolSizingMode.Small;
            ContextFilter = "Configure";
            // The command can always be executed.
            canExecute = () => { return true; };
            // The view model is resolved once, at construction, and reused for every toggle.
            _collisionSettingsVM = IoC.Get<IKLibCollisionDetectionEditViewModel>();
        }

        /// <summary>
        /// The setter runs Execute instead of only storing the value, so binding the toggle state
        /// opens or closes the view directly.
        /// </summary>
        public bool IsChecked
        {
            get { return _isExecuting; }
            set { Execute(value); }
        }

        public bool IsOpen
        {
            get { return IsChecked; }
            set { IsChecked = value; }
        }

        public override void Execute(bool show)
        {
            // The state is updated before the executing message is published, so listeners already
            // read the new IsChecked value.
            _isExecuting = show;
            EventMng.Publish(new ActionItemExecutingMessage(this));
            _collisionSettingsVM.Show(show);
            EventMng.Publish(new ActionItemExecutedMessage(this));
        }
    }
}
