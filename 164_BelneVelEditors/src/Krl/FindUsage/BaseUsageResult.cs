/*
 * Builds a find-usages result whose header uses a HeaderTemplateSelector keyed on
 * "IconHeaderTemplate", and exposes Icons.Base as an untyped ImageSource.
 */
using System.Collections.Generic;
using BelneVel.Editors.Resources;
using JetBrains.Annotations;

namespace BelneVel.Editors.Krl.FindUsage
{
    internal class BaseUsageResult : FindUsagesResult
    {
        public BaseUsageResult([NotNull] IList<IUsage> usages, [NotNull] string title)
            : base(usages, title, new HeaderTemplateSelector("IconHeaderTemplate"))
        {
        }

        public object ImageSource
        {
            get
            {
                return Icons.Base;
            }
        }
    }
}
