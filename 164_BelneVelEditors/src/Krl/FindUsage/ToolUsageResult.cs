/*
 * Find-usages result for a tool frame: it passes the usages and title to the base result with the
 * icon header template and exposes the tool icon as ImageSource.
 */
using BelneVel.Krl2.Contracts;
using System.Collections.Generic;
using BelneVel.Editors.Resources;

namespace BelneVel.Editors.Krl.FindUsage
{
    internal class ToolUsageResult : FindUsagesResult
    {
        public ToolUsageResult(IList<IUsage> usages, string title)
            : base(usages, title, new HeaderTemplateSelector("IconHeaderTemplate"))
        {
        }

        public object ImageSource
        {
            get
            {
                return BelneVel.Editors.Resources.Icons.Tool;
            }
        }
    }
}
