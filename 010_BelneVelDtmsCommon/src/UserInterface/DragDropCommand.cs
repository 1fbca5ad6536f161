/*
 * Carries a drag-and-drop payload: the source control, a required start object and the dragged
 * item of type T. All three are fixed once constructed.
 */
using System;
using System.Windows.Forms;

namespace BelneVel.Dtms.Common.UserInterface
{
    internal class DragDropCommand<T>
    {
        public object Start { get; private set; }
        
        public T Object { get; private set; }
        
        public Control Control { get; private set; }
        
        public DragDropCommand(Control control, object Start, T Object)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            // Only control and Start are checked; Object may be null.
            if (Start == null)
            {
                throw new ArgumentNullException("Start");
            }
            Control = control;
            this.Start = Start;
            this.Object = Object;
        }
    }
}
