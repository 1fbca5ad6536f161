/*
 * Packages a find-usages result with the text that was searched for, and exposes that result's
 * usage list directly.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Editors.Krl.FindUsage;

namespace BelneVel.Editors.Krl.Events
{
    public class FindUsageEventArgs : EventArgs
    {
        public FindUsageEventArgs(string searchedFor, [NotNull] IFindUsagesResult result)
        {
            // A null result is rejected here because the next line reads its Usages.
            if (result == null)
            {
                throw new ArgumentNullException("result");
            }

            this.Usages = result.Usages;
            this.SearchedFor = searchedFor;
            this.Result = result;
        }

        public string SearchedFor { get; private set; }

        public IFindUsagesResult Result { get; private set; }

        public IList<IUsage> Usages { get; private set; }
    }
}
