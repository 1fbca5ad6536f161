/*
 * A line that holds several KRL nodes, returned by GetElements.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Interfaces
{
    internal interface IMultiElementLine
    {
        IEnumerable<IKrlNode> GetElements();
    }
}
