using System;
using System.Windows;
using System.Windows.Media;
using BelneVel.Editors.Common.Sidebars.IconBar;
using BelneVel.Editors.Properties;
using ICSharpCode.AvalonEdit.Rendering;

namespace BelneVel.Editors.Common.Debugging
{
    using Resources = BelneVel.Editors.Properties.Resources;
    /// <summary>
    /// Icon bar marker for an debugger advance pointer.
    /// </summary>
    public class AdvanceRunPointerElement : ISidebarElement, ISidebarElementToolTip
    {
        //=================================================================
        // ctor

        public AdvanceRunPointerElement(int advanceLine)
        {
            // Line is fixed at construction, so the marker does not follow later edits.
            Line = advanceLine;
        }

        //=================================================================
        // public events (ISidebarElementToolTip)

        public event EventHandler Changed;

        //=================================================================
        // public properties (ISidebarElementToolTip)

        /// <summary>
        ///  Gets the used column index.
        /// </summary>
        public int Column
        {
            get
            {
                // The marker always occupies sidebar column 1.
                return 1;
            }
        }

        /// <summary>
        ///  Gets the image source.
        /// </summary>
        public ImageSource Image
        {
            get
            {
                return DebuggerIcons.ArrowRightGreen;
            }
        }

        /// <summary>
        /// Gets the line index. 
        /// </summary>
        public int Line
        {
            get;
            private set;
        }

        public bool RenderWhenHiddenByFold
        {
            get
            {
                // The marker stays visible even when its line is collapsed inside a fold.
                return true;
            }
        }

        /// <summary>
        ///  Gets or sets the sidebar reference. 
        /// </summary>
        public ISidebar Sidebar
        {
            get;
            set;
        }

        /// <summary>
        ///  Gets the z-order of the element. 
        /// </summary>
        public int ZOrder
        {
            // No other element can have a higher z-order.
            get { return int.MaxValue; }
        }

        //=================================================================
        // public functions (ISidebarElement)

        public void Remove()
        {
            // Sidebar is null until assigned, and Remove does nothing then.
            if (Sidebar != null)
            {
                Sidebar.Remove(this);
            }
        }

        //=================================================================
        // public functions (ISidebarElementToolTip)

        public object GetToolTip()
        {
            // The tooltip text comes from the resources.
            return Resources.AdvanceRunPointer;
        }

        //=================================================================
        // Heplerfunktionen

        /// <summary>
        /// Raises the changed event.
        /// </summary>
        protected void RaiseChanged()
        {
            // Changed is only raised through this protected helper, so only derived classes can
            // fire it. With no subscribers, nothing happens.
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}
