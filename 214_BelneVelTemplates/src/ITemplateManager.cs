using System.Collections.Generic;

namespace BelneVel.Templates
{
    /// <summary>
    /// The templates of all registered providers.
    /// </summary>
    public interface ITemplateManager
    {
        IEnumerable<ITemplate> GetTemplates(InsertionContext context);
    }
}
