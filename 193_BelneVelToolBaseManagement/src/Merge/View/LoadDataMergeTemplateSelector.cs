/*
 * Picks EmptyTemplate when the item is not a LoadDataItemDiffInfo or its Content is null or empty,
 * and picks ValidDateTemplate otherwise.
 */
using BelneVel.ToolBaseManagement.Merge.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.ToolBaseManagement.Merge.View
{
    public class LoadDataMergeTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EmptyTemplate { get; set; }
        public DataTemplate ValidDateTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (string.IsNullOrEmpty((item as LoadDataItemDiffInfo)?.Content))
                return EmptyTemplate;
            return ValidDateTemplate;
        }
    }
}
