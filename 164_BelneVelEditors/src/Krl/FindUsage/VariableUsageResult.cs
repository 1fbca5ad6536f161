/*
 * Result type for variable searches. It reuses FindUsagesResult with a header template selector
 * keyed "IconHeaderTemplate", and exposes the field icon as its ImageSource.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using BelneVel.Editors.Resources;

namespace BelneVel.Editors.Krl.FindUsage
{
    internal class VariableUsageResult : FindUsagesResult
    {
        public VariableUsageResult(IList<IUsage> usages, string title)
            : base(usages, title, new HeaderTemplateSelector("IconHeaderTemplate"))
        {
        }

        public object ImageSource
        {
            get
            {
                // Every variable result shows the same field icon, whatever kind of identifier was
                // searched.
                return Icons.Field;
            }
        }
    }
}
