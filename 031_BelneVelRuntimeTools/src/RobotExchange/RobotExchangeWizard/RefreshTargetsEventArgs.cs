/*
 * Carries the result of a target refresh as three lists of target strings: reached, unreached and
 * invalid. Each list is stored exactly as passed, including null.
 */
using System.Collections.Generic;

namespace BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard
{
    public class RefreshTargetsEventArgs
    {
        public RefreshTargetsEventArgs(List<string> reachedTargets, List<string> unreachedTargets, List<string> invalidTargets)
        {
            this.InvalidTargets = invalidTargets;
            this.ReachedTargets = reachedTargets;
            this.UnreachedTargets = unreachedTargets;
        }

        /// <summary>
        /// This is the only list that cannot be replaced after construction.
        /// </summary>
        public List<string> InvalidTargets { get; }

        public List<string> ReachedTargets { get; set; }

        public List<string> UnreachedTargets { get; set; }
    }
}
