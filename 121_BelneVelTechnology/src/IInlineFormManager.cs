/*
 * Looks up inline form descriptions by file path. Grouped results may contain null items, and one
 * overload filters them by expected action flags.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.Technology
{
    public interface IInlineFormManager
    {
        bool ContainsInlineForms([NotNull] string path);

        [ItemNotNull]
        IEnumerable<IInlineFormDescription> GetAvailableInlineForms([NotNull] string path);

        [ItemCanBeNull]
        IEnumerable<IInlineFormDescription> GetGroupedInlineForms([NotNull] string path);

        [ItemCanBeNull]
        IEnumerable<IInlineFormDescription> GetGroupedInlineForms(string path, InlineFormActions expectedActions);
    }
}
