/*
 * Holds the stored credentials whose target matches a wildcard filter. Load refills the list and
 * returns the set for chaining, and Dispose disposes every credential and empties the list.
 */
namespace BelneVel.CoreUtil.CredentialsManagement
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    /// <summary>
    /// The stored credentials whose target matches a filter ('*' stands for any text).
    /// </summary>
    public class CredentialSet : List<Credential>, IDisposable
    {
        private readonly Regex filter;

        public CredentialSet(string filter)
        {
            // The filter becomes an anchored, case-insensitive pattern: "App*" gives ^App.*$, and
            // null becomes "*", which matches every target. Other characters stay literal because
            // of Escape.
            this.filter = new Regex("^" + Regex.Escape(filter ?? "*").Replace("\\*", ".*") + "$", RegexOptions.IgnoreCase);
        }

        public CredentialSet Load()
        {
            this.Clear();
            this.AddRange(Credential.LoadAll(target => this.filter.IsMatch(target)));
            return this;
        }

        public void Dispose()
        {
            this.ForEach(c => c.Dispose());
            this.Clear();
        }
    }
}
