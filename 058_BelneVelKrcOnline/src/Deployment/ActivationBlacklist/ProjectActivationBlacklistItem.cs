/*
 * Holds one project controller identifier and the list of KRC identifiers grouped under it. The
 * constructor creates the list, so callers can add to it at once.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.KrcOnline.Deployment.ActivationBlacklist
{
    internal class ProjectActivationBlacklistItem
    {
        internal ProjectActivationBlacklistItem()
        {
            this.KrcIdentifiers = new List<string>();
        }

        internal IList<string> KrcIdentifiers { get; private set; }

        /// <summary>
        /// Identifier of the project controller
        /// </summary>
        internal string ProjectControllerIdentifier { get; set; }
    }
}
