/*
 * Pairs a value with the display string shown for it; both can be replaced after construction.
 */
namespace BelneVel.ToolBaseManagement.ViewModel
{
    public class SelectionItem<T>
    {
        public SelectionItem(T item, string presentation)
        {
            Item = item;
            Presentation = presentation;
        }

        public T Item { get; set; }

        public string Presentation { get; set; }
    }
}
