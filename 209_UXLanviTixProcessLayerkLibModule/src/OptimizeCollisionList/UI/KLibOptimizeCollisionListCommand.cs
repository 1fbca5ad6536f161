/*
 * A toggle-button command that shows or hides the optimize-collision-list panel and keeps that
 * panel refreshed. Through world and application events, the panel is refreshed whenever a
 * collision detector is added or removed, and whenever a layout is loaded.
 */
using System.ComponentModel.Composition;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.kLibModules.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using TelveVo.UX.Shared.MenuCommands.CollisionDetection;

namespace UX.LanviTix.ProcessLayer.kLibModules.OptimizeCollisionList.UI
{
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class KLibOptimizeCollisionListCommand : ActionItem<bool>
    {
        private readonly IKLibOptimizeCollisionListViewModel _optimizedListVM;
        private bool _isExecuting;

        [ImportingConstructor]
        public KLibOptimizeCollisionListCommand(
            [Import] IApplication application,
            [Import] IDetectorManager manager) : base("KLibOptimizeCollisionList",
            Resources.KLibOptimizeCollisionListEditButton, "rSettings", null, "ToggleButton", true, true)
        {
            ToolSize = ToolSizingMode.Large;
            ContextFilter = "Configure";
            // The view model is fetched from the IoC container instead of being imported, so this
            // command shares the single exported instance.
            _optimizedListVM = IoC.Get<IKLibOptimizeCollisionListViewModel>();
            // Only layout items that are collision detectors trigger a refresh, both when added
            // and when about to be removed.
            application.World.LayoutItemAdded +=
                (a, s) =>
                {
                    if (s.LayoutItem is ICollisionDetector)
                    {
                        _optimizedListVM.Update();
                    }
                };
            application.World.LayoutItemRemoving +=
                (a, s) =>
                {
                    if (s.LayoutItem is ICollisionDetector)
                    {
                        _optimizedListVM.Update();
                    }
                };
            application.LayoutLoaded += (sender, args) => { _optimizedListVM.Update(); };
        }

        /// <summary>
        /// The getter returns the last state passed to Execute. Setting the property opens or
        /// closes the panel right away.
        /// </summary>
        public bool IsChecked
        {
            get => _isExecuting;
            set => Execute(value);
        }

        /// <summary>
        /// An alias of IsChecked, so a binding through either name drives the same toggle.
        /// </summary>
        public bool IsOpen
        {
            get => IsChecked;
            set => IsChecked = value;
        }

        public override void Execute(bool show)
        {
            // The state is stored before the executing message is published, so observers already
            // see the new value.
            _isExecuting = show;
            EventMng.Publish(new ActionItemExecutingMessage(this));
            if (show)
            {
                _optimizedListVM.Open();
            }
            else
            {
                _optimizedListVM.Close();
            }

            EventMng.Publish(new ActionItemExecutedMessage(this));
        }
    }
}
