/*
 * A dockable right-hand panel view model that hosts one lazily created property provider for the
 * optimize collision list. It shows and hides itself only through the dock-aware window manager.
 * It hides on any application context change and after the "RestoreLayout" action executes. It
 * raises OnOpenOrClosed when the manager reports a visibility change for this screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using BelneVel.CoreUtil.Attributes;
using UX.LanviTix.ProcessLayer.kLibModules.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;


namespace UX.LanviTix.ProcessLayer.kLibModules.OptimizeCollisionList.UI
{
    [Export(typeof(IDockableScreen))]
    [Export(typeof(IKLibOptimizeCollisionListViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ExcludeFromCodeCoverage]
    internal partial class KLibOptimizeCollisionListViewModel : DockableConductorSingleActive<IKLibOptimizeCollisionListViewModel>,
        IKLibOptimizeCollisionListViewModel,
        IHandle<TelveVo.Create3D.ApplicationContextChangedMessage>,
        IHandle<TelveVo.UX.Shared.ActionItemExecutedMessage>
    {
        private readonly IDockAwareWindowManager _windowManager;
        private KLibOptimizeCollisionListPropertyProvider _provider;

        internal KLibOptimizeCollisionListViewModel()
        {
            _windowManager = IoC.Get<IDockAwareWindowManager>();
            _windowManager.ScreenVisibilityChanged += ScreenVisibilityChanged;
            DisplayName = Resources.KLibOptimizeCollisionListPanelName;

            PaneLocation = DesiredPaneLocation.Right;
            TabGroupId = "Vc_R_TabGroup";
            PanelId = "KLibOptimizeCollisionListPanel";
            DesiredPanePosition = 20;
            PaneOrientation = System.Windows.Controls.Orientation.Vertical;
            IsPinned = true;
            Width = 320d;
            
            var eventAggregator = IoC.Get<IEventAggregator>();
            // Unsubscribing first keeps this instance from being registered with the aggregator
            // twice.
            eventAggregator.Unsubscribe(this);
            eventAggregator.Subscribe(this);
        }

        public event EventHandler<System.EventArgs> OnOpenOrClosed;

        public void Handle(TelveVo.UX.Shared.ActionItemExecutedMessage message)
        {
            // Only the layout-restore action hides the panel; every other executed action is
            // ignored.
            if (message.ActionItem.Id == "RestoreLayout")
            {
                _windowManager.SetScreenVisibility(this, false);
            }
        }

        public void Handle(TelveVo.Create3D.ApplicationContextChangedMessage message)
        {
            _windowManager.SetScreenVisibility(this, false);
        }

        public void Open()
        {
            _windowManager.SetScreenVisibility(this, true);
            // Makes the bound view re-read the list, which on first opening creates the provider.
            NotifyOfPropertyChange(() => KLibOptimizeCollisionListObjects);
        }

        public void Close()
        {
            _windowManager.SetScreenVisibility(this, false);
        }

        public void Update()
        {
            // The provider exists only after KLibOptimizeCollisionListObjects has been read, so
            // updates before then do nothing.
            _provider?.UpdateUi();
        }

        /// <summary>
        /// Each read builds a new one-element list, but it always wraps the same cached provider.
        /// </summary>
        public IEnumerable<object> KLibOptimizeCollisionListObjects => new List<object> {Provider};

        private KLibOptimizeCollisionListPropertyProvider Provider
        {
            get
            {
                _provider = _provider ?? new KLibOptimizeCollisionListPropertyProvider();
                return _provider;
            }
        }

        private void ScreenVisibilityChanged(object sender, System.EventArgs e)
        {
            // The window manager reports visibility changes for every screen, so changes for other
            // screens are ignored here.
            if (sender != this)
            {
                return;
            }

            OnOpenOrClosed?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
