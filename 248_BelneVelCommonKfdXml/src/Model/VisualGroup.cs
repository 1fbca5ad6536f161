using System.Collections.Generic;

namespace BelneVel.Common.KfdXml.Model
{
    /// <summary>
    /// A group of fields of an inline form.
    /// </summary>
    public class VisualGroup : IVisualGroup
    {
        public IList<Field> Fields { get; } = new List<Field>();
    }
}
