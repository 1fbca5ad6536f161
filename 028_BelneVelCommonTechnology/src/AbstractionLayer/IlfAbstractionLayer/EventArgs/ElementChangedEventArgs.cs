/*
 * Event data for a value change on an inline form element, carrying the element plus its value
 * before and after.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.EventArgs
{
    public class ElementChangedEventArgs<T> : System.EventArgs
    {
        public IInlineFormElement Element { get; set; }
        public T NewValue { get; set; }
        public T OldValue { get; set; }
    }
}
