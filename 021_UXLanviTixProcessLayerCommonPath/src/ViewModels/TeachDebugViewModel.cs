/*
 * Floating debug pane that shows the debug stages handler. It is made visible through Open. It is
 * hidden again when the application context changes or a RestoreLayout action runs. Visibility
 * changes of this screen are forwarded through OnOpenOrClosed.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using BelneVel.CoreUtil.Attributes;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;

namespace UX.LanviTix.ProcessLayer.Common.Path.ViewModels
{
    [Export(typeof(IDockableScreen))]
    [Export(typeof(ITeachDebugViewModel))]
    [ExcludeFromCodeCoverage]
    partial class TeachDebugViewModel : DockableConductorSingleActive<ITeachDebugViewModel>, ITeachDebugViewModel, IHandle<ApplicationContextChangedMessage>, IHandle<ActionItemExecutedMessage>
    {

        private readonly IDockAwareWindowManager _windowManager;

        public TeachDebugViewModel()
        {
            this.DisplayName = "Teach Debug";
            this.TabGroupId = "Vc_R_TabGroup";
            this.PanelId = "TeachDebugPanel";
            this.PaneLocation = DesiredPaneLocation.Floating;
            this.DesiredPanePosition = 20 + 0;
            this.Width = 320;
            this.PaneOrientation = Orientation.Vertical;
            this.IsPinned = true;
            this._windowManager = IoC.Get<IDockAwareWindowManager>();
            // The window manager reports changes for any screen; ScreenVisibilityChanged passes on
            // only those for this one.
            this._windowManager.ScreenVisibilityChanged += this.ScreenVisibilityChanged;
            IoC.Get<IEventAggregator>().Unsubscribe(this);
            IoC.Get<IEventAggregator>().Subscribe(this);
        }

        public void Handle(ActionItemExecutedMessage message)
        {
            // Only the RestoreLayout action hides the pane; other executed actions are ignored.
            if (message.ActionItem.Id == "RestoreLayout")
            {
                this._windowManager.SetScreenVisibility(this, false);
            }
        }

        public void Handle(ApplicationContextChangedMessage message)
        {
            this._windowManager.SetScreenVisibility(this, false);
        }

        public void Open()
        {
            // Raising the change first makes the binding read UiObjects again, which resolves
            // DebugStagesHandler from IoC on each read.
            this.NotifyOfPropertyChange(() => this.UiObjects);
            this._windowManager.SetScreenVisibility(this, true);
        }

        public IEnumerable<object> UiObjects => new List<object> { IoC.Get<DebugStagesHandler>() };

        public event EventHandler<EventArgs> OnOpenOrClosed;

        private void ScreenVisibilityChanged(object sender, EventArgs e)
        {
            // Visibility events from other screens are ignored.
            if (sender == this)
            {
                this.OnOpenOrClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
