/*
 * Reports whether any of a node's tags has the given Id, using the null-safe ordinal
 * String.Equals, so a null id matches a tag whose Id is null.
 */
using System;
using System.Windows.Controls;
using LanviTix.CellDiagram.Interfaces.Nodes;
using TelveVo.UX.Shared;

namespace LanviTix.CellDiagram.Implementation.Utils
{
    public static class NodeExtension
    {
        public static bool ContainsTag(this INode node, string id) 
        {
            foreach (var t in node.Tags)
            {
                if (String.Equals(t.Id, id))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
