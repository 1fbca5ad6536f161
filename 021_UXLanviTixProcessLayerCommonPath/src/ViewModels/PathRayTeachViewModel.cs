/*
 * Shared view model for the path ray teach panel, built on StatementTeachViewModel. It owns two
 * property UI handlers, one for the quick view and one for the expert view. Each handler is
 * exposed to binding as a one-item list, and both are reset on deactivation. The selected tab
 * index maps to OpenTab and publishes TabInTeachViewIsChangedMessage only on a real change. A
 * snapper change message triggers a full property refresh on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using TelveVo.UX.Shared;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders;

namespace UX.LanviTix.ProcessLayer.Common.Path.ViewModels
{
    public class ActionPropertyChangedMessage
    {
        public string Name { get; set; }
    }

    public class TabInTeachViewIsChangedMessage
    {
        public OpenTab ActiveTab { get; set; }
    }

    [Export(typeof(TelveVo.UX.Shared.ICommandViewModel))]
    [Export(typeof(IPathRayTeachViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class PathRayTeachViewModel : StatementTeachViewModel, IPathTeachPropertyUi, IHandle<SnapperChangedMessage>
    {
        private OpenTab _openTab;

        /// <summary>
        /// The base constructor has already subscribed this instance to the event aggregator. This
        /// view model is passed into each handler.
        /// </summary>
        public PathRayTeachViewModel()
        {
            this.PathTeachPropertyQuickUiHandler = new PathTeachPropertyUiHandler(PathTeachViewKind.Quick, this);
            this.PathTeachPropertyExpertUiHandler = new PathTeachPropertyUiHandler(PathTeachViewKind.Expert, this);
        }

        /// <summary>
        /// Set while a queued full refresh is pending; snapper change messages that arrive
        /// meanwhile are dropped.
        /// </summary>
        private bool isUpdating;

        public void Handle(SnapperChangedMessage message)
        {
            // Names compare case-insensitively, so a change from "Spline" to "SPLINE" causes no
            // refresh. A null old or new name would throw here.
            if (this.isUpdating || message == null || message.OldSnapperName.ToLower().Equals(message.NewSnapperName.ToLower()))
            {
                return;
            }

            this.isUpdating = true;
            Execute.OnUIThreadAsync(async () =>
                                    {
                                        try
                                        {
                                            // An empty property name tells bindings that every
                                            // property has changed.
                                            this.NotifyOfPropertyChange(string.Empty);
                                        }
                                        finally
                                        {
                                            // Cleared in finally so that a throwing notification
                                            // does not block later refreshes.
                                            this.isUpdating = false;
                                        }
                                    });
        }

        public IPathTeachPropertyUiHandler PathTeachPropertyExpertUiHandler { get; set; }

        public IPathTeachPropertyUiHandler PathTeachPropertyQuickUiHandler { get; set; }

        /// <summary>
        /// A new list is built on every read, holding only the expert handler.
        /// </summary>
        public IEnumerable<object> ExpertUiObjects => new List<object> { this.PathTeachPropertyExpertUiHandler };

        public IEnumerable<object> QuickUiObjects => new List<object> { this.PathTeachPropertyQuickUiHandler };

        public int SelectedIndex
        {
            get
            {
                // Quick maps to 0 and Expert to 1; any other state gives -1.
                switch (this._openTab)
                {
                    case OpenTab.Quick:
                        return 0;
                    case OpenTab.Expert:
                        return 1;
                    default:
                        return -1;
                }
            }
            set
            {
                // Only the values 0 and 1 are acted on; any other value is ignored. The message is
                // published only when the tab actually changes, so setting the same index again
                // stays silent.
                if (value == 0 && this._openTab != OpenTab.Quick)
                {
                    this._openTab = OpenTab.Quick;
                    this.EventAggregator.Publish(new TabInTeachViewIsChangedMessage{ActiveTab = OpenTab.Quick});
                }
                if (value == 1 && this._openTab != OpenTab.Expert)
                {
                    this._openTab = OpenTab.Expert;
                    this.EventAggregator.Publish(new TabInTeachViewIsChangedMessage {ActiveTab = OpenTab.Expert});
                }
            }
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            // Runs after the base deactivation; a null handler is skipped.
            this.PathTeachPropertyQuickUiHandler?.Reset();
            this.PathTeachPropertyExpertUiHandler?.Reset();
        }

        #region IDockableScreen

        /// <summary>
        /// A null ActionItem leaves the placeholder empty.
        /// </summary>
        public override string Title => string.Format(Properties.Resources.TeachActionView_Title2, this.ActionItem?.Title);

        #endregion

        public override string AssociatedCommandId => "PathRayTeach";
    }
}
