/*
 * Picks the item template for a context action view model. Actions without children get
 * ExecutionTemplate. Actions with children get ExpandableExecutionTemplate when they can run
 * themselves, and ExpandableTemplate otherwise.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Editors.Common.ContextActions.Views
{
    /// <summary>
    /// Wählt die Vorlage der Kontextmenüeinträge anhand der Art und Struktur der Kontextaktionen aus.
    /// </summary>
    internal class ContextActionTemplateSelector
        : DataTemplateSelector
    {
        public DataTemplate ExecutionTemplate { get; set; }

        public DataTemplate ExpandableExecutionTemplate { get; set; }

        public DataTemplate ExpandableTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item gets no template. Any other non-null item that is not a
            // ContextActionViewModel makes the cast below throw.
            if (item == null)
            {
                return null;
            }

            var action = (ContextActionViewModel)item;

            if (!action.HasChilds)
            {
                return this.ExecutionTemplate;
            }

            if (action.IsExecutable)
            {
                return this.ExpandableExecutionTemplate;
            }

            return this.ExpandableTemplate;
        }
    }
}
