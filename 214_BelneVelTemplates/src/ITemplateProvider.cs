using System.Collections.Generic;

namespace BelneVel.Templates
{
    /// <summary>
    /// A source of templates.
    /// </summary>
    public interface ITemplateProvider
    {
        IEnumerable<ITemplate> GetTemplates(InsertionContext context);
    }
}
