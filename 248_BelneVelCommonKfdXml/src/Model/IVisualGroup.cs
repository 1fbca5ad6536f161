using System.Collections.Generic;

namespace BelneVel.Common.KfdXml.Model
{
    /// <summary>
    /// Fields an inline form shows together in one group.
    /// </summary>
    public interface IVisualGroup
    {
        IList<Field> Fields { get; }
    }
}
