using System;
using BelneVel.Common.KfdXml.Model;

namespace BelneVel.Common.Technology
{
    /// <summary>
    /// Raised by an inline form when its focused field changes (callers import it from BelneVel.Common.Technology).
    /// </summary>
    public class CurrentFieldIndexChangedEventArgs : EventArgs
    {
        public CurrentFieldIndexChangedEventArgs(Field newField)
        {
            this.NewField = newField;
        }

        /// <summary>The newly focused field; null when no field is focused.</summary>
        public Field NewField { get; }
    }
}
