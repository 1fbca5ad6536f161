using System;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Notifies about changes of struct components.
    /// </summary>
    public interface INotifyComponentChanged
    {
        /// <summary>
        /// Raised when a single struct component changes value.
        /// </summary>
        event EventHandler<StructComponentChangedEventArgs> ComponentChanged;
    }
}
