using System;

namespace BelneVel.RuntimeTools.ControllerComponent
{
    /// <summary>
    /// Raised when the controller component editor's entries are confirmed: the component created
    /// (or the edited one) and the tag the editor's opener set (its editor frame).
    /// </summary>
    public class ConfirmEventArgs : EventArgs
    {
        public ConfirmEventArgs(object createdComponent, object tag)
        {
            this.CreatedComponent = createdComponent;
            this.Tag = tag;
        }

        public object CreatedComponent { get; }

        public object Tag { get; }
    }
}
