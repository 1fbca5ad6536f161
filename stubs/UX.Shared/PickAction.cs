// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using Caliburn.Micro;

namespace TelveVo.UX.Shared
{
    /// <summary>
    /// A pick in the host's 3D view: started with a completion callback, finished by the host when
    /// the user clicks an object, or cancelled. There is no 3D view here, so a pick only ends by Cancel.
    /// </summary>
    public partial class PickAction
    {
        private Func<PickResult, bool> resultFilter;

        private EventHandler<ResultCompletionEventArgs> completed;

        public SelectionTypes Filter { get; set; } = SelectionTypes.Component | SelectionTypes.Shape;

        public bool HighlightResult { get; set; }

        public bool AbortOnSelection { get; set; }

        public bool IsFinished { get; private set; }

        public PickResult PickResult { get; private set; }

        public void StartAction(EventHandler<ResultCompletionEventArgs> onCompleted, object context)
        {
            IsFinished = false;
            PickResult = null;
            completed = onCompleted;
        }

        /// <summary>Starts picking; only results the filter accepts complete the action.</summary>
        public void StartAction(EventHandler<ResultCompletionEventArgs> onCompleted, Func<PickResult, bool> filter)
        {
            StartAction(onCompleted, (object)null);
            resultFilter = filter;
        }

        /// <summary>Ends the pick with the object the host's view hit.</summary>
        public void Complete(PickResult result)
        {
            if (IsFinished || (resultFilter != null && !resultFilter(result)))
            {
                return;
            }

            PickResult = result;
            Finish(false);
        }

        public void Cancel()
        {
            if (!IsFinished)
            {
                Finish(true);
            }
        }

        private void Finish(bool cancelled)
        {
            IsFinished = true;
            var handler = completed;
            completed = null;
            handler?.Invoke(this, new ResultCompletionEventArgs { WasCancelled = cancelled });
        }

        /// <summary>True for a picked result that the pick's match (if any) accepts.</summary>
        public bool MatchResult(PickResult result) => result != null && (resultFilter == null || resultFilter(result));
    }
}
