/*
 * Picks a data template for each context action: actions without children get ExecutionTemplate,
 * while those with children get ExpandableExecutionTemplate if they are executable and
 * ExpandableTemplate otherwise.
 */
using System.Windows;
using System.Windows.Controls;

using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.ContextActions.Views;

namespace LanviTix.Programming.Editor.Ui.ContextActions
{
    /// <summary>
    /// DataTemplateSelector to retrieve the correct  template for each context action
    /// </summary>
    internal class SimContextActionTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ExecutionTemplate { get; set; }
        public DataTemplate ExpandableExecutionTemplate { get; set; }
        public DataTemplate ExpandableTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item yields no template; any non-null item that is not a
            // ContextActionViewModel makes the cast throw.
            if (item == null) return null;

            var actionViewModel = (ContextActionViewModel)item;
            if (!actionViewModel.HasChilds) return ExecutionTemplate;
            if (actionViewModel.IsExecutable) return ExpandableExecutionTemplate;
            return ExpandableTemplate;
        }
    }
}
