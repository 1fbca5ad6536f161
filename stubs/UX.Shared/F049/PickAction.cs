// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using Caliburn.Micro;

namespace TelveVo.UX.Shared
{
    public partial class PickAction
    {
        private Func<PickResult, bool> resultMatch;

        /// <summary>Starts a pick whose result counts only when <paramref name="match"/> accepts it.</summary>
        public void StartAction(EventHandler<ResultCompletionEventArgs> onCompleted, Func<PickResult, bool> match)
        {
            resultMatch = match;
            StartAction(onCompleted, (object)match);
        }

        /// <summary>True for a picked result that the pick's match (if any) accepts.</summary>
        public bool MatchResult(PickResult result) => result != null && (resultMatch == null || resultMatch(result));
    }
}
