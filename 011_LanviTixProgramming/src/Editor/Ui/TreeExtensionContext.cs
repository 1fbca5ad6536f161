/*
 * Gathers what tree extensions add to a single node: each Add method appends to a public list that
 * the caller reads afterward. Entries keep call order, and nulls or duplicates are stored as
 * given.
 */
using System.Collections.Generic;
using LanviTix.ProgrammingCore.Tree;

namespace LanviTix.Programming.Editor.Ui
{
    internal class TreeExtensionContext : ITreeExtensionContext
    {
        /// <summary>
        /// These are public fields, so callers can read, modify or replace the lists directly.
        /// </summary>
        public List<IAdditionalNodeDescription> Descriptions;
        public List<IAdditionalNodeContent> Contents;
        public List<INodeBrushOverride> BrushOverrides;

        public TreeExtensionContext(IExtensibleNode node)
        {
            Node = node;
            Descriptions = new List<IAdditionalNodeDescription>(1);
            Contents = new List<IAdditionalNodeContent>(1);
            BrushOverrides = new List<INodeBrushOverride>(1);
        }

        public IExtensibleNode Node { get; }

        public void AddDescription(IAdditionalNodeDescription description)
        {
            Descriptions.Add(description);
        }

        public void AddContent(IAdditionalNodeContent content)
        {
            Contents.Add(content);
        }

        public void AddBrushOverride(INodeBrushOverride brushOverride)
        {
            BrushOverrides.Add(brushOverride);
        }
    }
}
