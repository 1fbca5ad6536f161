/*
 * Splits a variable's content string into a dictionary of string pairs.
 */
using System.Collections.Generic;

namespace BelneVel.Common.Technology.AbstractionLayer.Interfaces
{
    public interface IVariableSplitter
    {
        Dictionary<string, string> SplitVariable(string content);
    }
}
