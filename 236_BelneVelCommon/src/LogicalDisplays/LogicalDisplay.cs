using System.Windows;

namespace BelneVel.Common.LogicalDisplays
{
    /// <summary>
    /// A place of the user interface a view is shown in: a permanent panel of the main window, or a
    /// temporary one (floating display, dialog) that is opened and closed with its content.
    /// </summary>
    public abstract class LogicalDisplay
    {
        public abstract string ID { get; }

        /// <summary>True for a panel that always exists; false for a display that is opened and closed.</summary>
        public abstract bool IsPermanent { get; }

        public abstract bool IsOpen { get; }

        /// <summary>True if an open display is also visible (a temporary display may open hidden).</summary>
        public virtual bool IsVisibleWhenOpen
        {
            get { return false; }
        }

        public abstract bool HasCaption { get; }

        public abstract string Caption { get; set; }

        public abstract UIElement Content { get; set; }

        /// <summary>The system name of the view shown.</summary>
        public string ContentID { get; set; }

        public abstract void Open(object displayParameters);

        public abstract void Close();

        /// <summary>Brings the display to the front and gives it the focus.</summary>
        public virtual void Select()
        {
            var content = this.Content;
            if (content != null)
            {
                content.Focus();
            }
        }
    }
}
