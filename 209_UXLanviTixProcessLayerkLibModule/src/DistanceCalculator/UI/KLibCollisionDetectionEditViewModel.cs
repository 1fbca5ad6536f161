/*
 * Hosts a shared, dockable right-side panel that lists the kLib collision detector settings. The
 * constructor fixes the panel's docking layout and subscribes to window-manager visibility changes
 * and to event-aggregator messages. Restoring the layout or changing the application context hides
 * the panel. `Show` sets visibility and, on opening, signals that the settings objects changed.
 * This makes the binding build a fresh property provider.
 */
using Caliburn.Micro;
using BelneVel.CoreUtil.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.UI
{
    [Export(typeof(IDockableScreen))]
    [Export(typeof(IKLibCollisionDetectionEditViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ExcludeFromCodeCoverage]
    internal partial class KLibCollisionDetectionEditViewModel : DockableConductorSingleActive<IKLibCollisionDetectionEditViewModel>, IKLibCollisionDetectionEditViewModel, IHandle<TelveVo.Create3D.ApplicationContextChangedMessage>, IHandle<ActionItemExecutedMessage>
    {
        private readonly IDockAwareWindowManager _windowManager;

        internal KLibCollisionDetectionEditViewModel()
        {
            _windowManager = IoC.Get<IDockAwareWindowManager>();
            _windowManager.ScreenVisibilityChanged += ScreenVisibilityChanged;
            DisplayName = "KLib Collision Detectors";
            PaneLocation = DesiredPaneLocation.Right;
            TabGroupId = "Vc_R_TabGroup";
            PanelId = "KLibCollisionDetectionSettingsPanel";
            DesiredPanePosition = 20;
            PaneOrientation = System.Windows.Controls.Orientation.Vertical;
            IsPinned = true;
            Width = 320.0;
            var eventAggregator = IoC.Get<IEventAggregator>();
            // Unsubscribing before subscribing leaves exactly one registration for this instance.
            eventAggregator.Unsubscribe(this);
            eventAggregator.Subscribe(this);
        }

        /// <inheritdoc />
        public event EventHandler<EventArgs> OnOpenOrClosed;

        /// <inheritdoc />
        public void Handle(ActionItemExecutedMessage message)
        {
            // Only the action with Id "RestoreLayout" hides the panel, and every other executed
            // action is ignored.
            if (message.ActionItem.Id == "RestoreLayout")
            {
                _windowManager.SetScreenVisibility(this, show: false);
            }
        }

        /// <inheritdoc />
        public void Handle(TelveVo.Create3D.ApplicationContextChangedMessage message)
        {
            _windowManager.SetScreenVisibility(this, show: false);
        }

        public void Show(bool open)
        {
            _windowManager.SetScreenVisibility(this, open);
            if (open)
            {
                // The getter creates a new provider on every read, so this notification makes the
                // view build a new one. The provider's static state carries over between
                // instances.
                NotifyOfPropertyChange(() => KLibCollisionDetectorSettingsObjects);
            }
        }

        /// <inheritdoc />
        public IEnumerable<object> KLibCollisionDetectorSettingsObjects => new List<object> { new KLibCollisionDetectionEditPropertyProvider() };

        /// <summary>
        /// The window manager reports visibility changes for all screens, so only changes whose
        /// sender is this panel are passed on as `OnOpenOrClosed`.
        /// </summary>
        private void ScreenVisibilityChanged(object sender, EventArgs e)
        {
            if (sender == this)
            {
                OnOpenOrClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
