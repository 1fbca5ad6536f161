/*
 * Find-usages result for a function: it passes the usages and title to the base result with the
 * icon header template and exposes the method icon as ImageSource.
 */
using JetBrains.Annotations;
using System.Collections.Generic;

namespace BelneVel.Editors.Krl.FindUsage
{
    internal class FunctionUsageResult : FindUsagesResult
    {
        public FunctionUsageResult(IList<IUsage> usages, string title)
            : base(usages, title, new HeaderTemplateSelector("IconHeaderTemplate"))
        {
        }

        public object ImageSource
        {
            get { return BelneVel.Editors.Resources.Icons.Method; }
        }
    }
}
