/*
 * Chooses a tree item template by node type: DirectoryTemplate for DirectoryMergeNode and
 * FileTemplate for FileMergeNode. Any other item is passed to the base DataTemplateSelector.
 * Either template is null until set.
 */
using System.Windows;
using System.Windows.Controls;
using BelneVel.Diff.ContextMerge.Files.Nodes;

namespace BelneVel.Diff.ContextMerge.Files.Views.Selectors
{
    public class NodeTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DirectoryTemplate { get; set; }

        public DataTemplate FileTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is DirectoryMergeNode)
            {
                return this.DirectoryTemplate;
            }
            if (item is FileMergeNode)
            {
                return this.FileTemplate;
            }
            // Items that are neither node type fall back to the base selector's choice.
            return base.SelectTemplate(item, container);
        }
    }
}
