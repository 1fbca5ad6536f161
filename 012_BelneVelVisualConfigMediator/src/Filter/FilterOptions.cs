/*
 * Holds the current signal filter criteria: text, an optional data type, and source or destination
 * signals. Reset clears them all, and IsFilterActive reports whether any criterion is set.
 */
using System;
using Syritia.SignalConnection;

namespace BelneVel.VisualConfig.Mediator.Filter
{
    public class FilterOptions
    {
        public bool IsFilterDataTypeActive { get; set; }
        public ConnectableSignal SignalFrom { get; set; }
        public ConnectableSignal SignalTo { get; set; }
        public string Text { get; set; }
        public IecType DataType { get; set; }

        public void Reset()
        {
            Text = "";
            IsFilterDataTypeActive = false;
            // IsFilterActive ignores DataType, so setting IecBool here does not turn on a type
            // filter; only IsFilterDataTypeActive does.
            DataType = IecType.IecBool;
            SignalFrom = null;
            SignalTo = null;
        }

        public bool IsFilterActive
        {
            // Null and empty Text both count as no text filter; for example, Text of "" with only
            // SignalTo set still returns true.
            get { return !String.IsNullOrEmpty(Text) || IsFilterDataTypeActive || SignalFrom != null || SignalTo != null; }
        }

    }
}
