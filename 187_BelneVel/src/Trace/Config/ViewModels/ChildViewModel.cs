/*
 * Common base for the trace configuration pages: it keeps the parent view model, reports whether a
 * configuration is loaded, and offers an UpdateTraceConfig event that pages raise through
 * OnUpdateTraceConfig.
 */
using BelneVel.Common.Tracing;
using BelneVel.Common.ViewModel;
using System;

namespace BelneVel.Trace.Config.ViewModels
{
    public abstract class ChildViewModel : PropertyChangedNotifier, ITraceViewModel, IDisposable
    {
        #region Field
        protected readonly TraceConfigBaseViewModel Parent;

        #endregion Field

        #region Properties

        /// <summary>
        /// True only while Parent holds a current configuration. Pages notify it after
        /// configuration updates.
        /// </summary>
        public bool TraceConfigLoaded
        {
            get { return Parent.CurrentTraceConfig != null; }
        }
        #endregion Properties

        #region IViewModel Members

        protected readonly PrettyTraceSource Trace = TraceSourceFactory.GetSource("TraceConfig");

        public ChildViewModel(TraceConfigBaseViewModel parent)
        {
            Parent = parent;
        }

        public virtual void OnAuthorizationServiceRightsChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The finalizer passes false and Dispose passes true, so overrides of Dispose(bool) can
        /// tell the two paths apart.
        /// </summary>
        ~ChildViewModel()
        {
            Dispose(false);
        }

        public event UpdateTraceConfigHandler UpdateTraceConfig;

        /// <summary>
        /// Raises the event only when it has subscribers.
        /// </summary>
        public void OnUpdateTraceConfig(TraceConfigArgs args)
        {
            if (UpdateTraceConfig != null)
            {
                UpdateTraceConfig(this, args);
            }
        }

        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Empty hook for subclasses to release resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion
    }
}
