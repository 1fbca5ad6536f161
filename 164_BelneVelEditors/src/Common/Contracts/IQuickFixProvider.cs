/*
 * Supplies the quick fix resolvers that turn analyser results into resolutions.
 */
using System.Collections.Generic;
using BelneVel.Editors.Krl.QuickFix;

namespace BelneVel.Editors.Common.Contracts
{
    public interface IQuickFixProvider
    {
        IEnumerable<IQuickFixResolver> GetQuickFixResolver();
    }
}
