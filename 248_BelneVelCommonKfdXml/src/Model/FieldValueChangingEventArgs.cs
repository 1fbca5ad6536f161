/*
 * Event data for a field whose value is about to change. It holds the field, the value before and
 * the requested value, all fixed at construction.
 */
using System;

namespace BelneVel.Common.KfdXml.Model
{
    public class FieldValueChangingEventArgs : EventArgs
    {
        public FieldValueChangingEventArgs(Field field, string previousValue, string newValue)
        {
            this.Field = field;
            this.PreviousValue = previousValue;
            this.NewValue = newValue;
        }

        public Field Field { get; }

        public string PreviousValue { get; }

        public string NewValue { get; }
    }
}
