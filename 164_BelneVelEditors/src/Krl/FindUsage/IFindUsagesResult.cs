/*
 * Result of a find-usages query: title, list of usages, empty and not-supported flags, and a
 * header template selector.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace BelneVel.Editors.Krl.FindUsage
{
    public interface IFindUsagesResult
    {
        DataTemplateSelector HeaderTemplateSelector { get; }

        bool IsEmpty { get; }

        bool IsNotSupported { get; }

        string Title { get; }

        IList<IUsage> Usages { get; }
    }
}
