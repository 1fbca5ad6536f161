/*
 * Describes an inline form: the provider, command and variant that open it, allowed action flags,
 * display data and nested children.
 */
using System.Collections.Generic;

namespace BelneVel.Technology
{
    public interface IInlineFormDescription
    {
        InlineFormActions Actions { get; }

        IReadOnlyList<IInlineFormDescription> Children { get; }

        string Command { get; }

        string DisplayName { get; }

        int MergeOrder { get; }

        string Option { get; }

        string Provider { get; }

        string Variant { get; }
    }
}
