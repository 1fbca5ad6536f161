/*
 * Exposes whatever project the mediator currently holds, so callers keep one stable object while
 * the project behind it changes. Each data property reads mediator.Project on every call and
 * returns null while no project is set. The class subscribes to the mediator's DataProviderChanged
 * event and keeps a handler on the TaskNamesChanged event of the project it observes. When the
 * mediator switches projects, the handler moves to the new project and TaskNamesChanged is raised,
 * because the task list may now differ.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider
{
    using System;
    using System.Collections.Generic;
    using BelneVel.SignalConnection.Common;

    public class CurrentMediatorDataProvider : IMpProjectData
    {
        private readonly IMpMediator mediator;
        /// <summary>
        /// The project whose TaskNamesChanged is currently hooked; it is kept so that the handler
        /// can be detached from that same object later.
        /// </summary>
        private IMpProjectData observedDataProvider;

        public CurrentMediatorDataProvider(IMpMediator mediator)
        {
            if (mediator == null) { throw new ArgumentNullException("mediator"); }

            this.mediator = mediator;
            mediator.DataProviderChanged += MediatorDataProviderChanged;
            // Stays null when the mediator has no project yet, and the early return then skips the
            // subscription.
            observedDataProvider = mediator.Project;

            if (observedDataProvider == null)
            {
                return;
            }

            observedDataProvider.TaskNamesChanged += DataProviderTaskNamesChanged;
        }

        public event EventHandler TaskNamesChanged;

        public IDictionary<string, IMpDataType> DataTypes
        {
            get { return mediator.Project != null ? mediator.Project.DataTypes : null; }
        }

        public IList<string> TaskNames
        {
            get { return mediator.Project != null ? mediator.Project.TaskNames : null; }
        }

        public IList<string> UsedLibraries
        {
            get { return mediator.Project != null ? mediator.Project.UsedLibraries : null; }
        }

        public IMpConnectionData Variables
        {
            get { return mediator.Project != null ? mediator.Project.Variables : null; }
        }

        public IMpConnectionData Segments
        {
            get { return mediator.Project != null ? mediator.Project.Segments : null; }
        }

        public IMpIOConfigurations IOConfiguration
        {
            get { return mediator.Project != null ? mediator.Project.IOConfiguration : null; }
        }

        protected virtual void OnTaskNamesChanged(EventArgs e)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot cause a null invocation.
            EventHandler handler = TaskNamesChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void MediatorDataProviderChanged(object sender, EventArgs e)
        {
            // Detaching from the old project first keeps it from raising events through this
            // object after the switch.
            if (observedDataProvider != null)
            {
                observedDataProvider.TaskNamesChanged -= DataProviderTaskNamesChanged;
            }

            observedDataProvider = mediator.Project;

            if (observedDataProvider != null)
            {
                observedDataProvider.TaskNamesChanged += DataProviderTaskNamesChanged;
            }
            
            // Raised even when the old and new project are the same object or both are null.
            OnTaskNamesChanged(EventArgs.Empty);
        }

        private void DataProviderTaskNamesChanged(object sender, EventArgs e)
        {
            OnTaskNamesChanged(EventArgs.Empty);
        }
    }
}
