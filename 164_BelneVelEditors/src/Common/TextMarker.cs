/*
 * A text segment carrying marker styling (colors, type, thickness, priority), an id and a tooltip,
 * used by the marker renderer to decorate ranges of an AvalonEdit document.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace BelneVel.Editors.Common
{
    using BelneVel.Editors.Common.Contracts;

    public class TextMarker : ICSharpCode.AvalonEdit.Document.TextSegment
    {
        /// <summary>
        /// Pen width for underline drawing; defaults to 0.7.
        /// </summary>
        double thickness = 0.7;

        public event EventHandler Deleted;


        public TextMarker(int offset, int length, string toolTip)
        {
            this.ToolTip = toolTip;
            this.StartOffset = offset;

            // A negative length marks a range ending at offset: offset 10, length -4 gives start
            // 6, length 4; offset 2, length -5 gives start 0 after clamping, length 5.
            if (length < 0)
            {
                int delta = StartOffset + length;
                StartOffset = System.Math.Max(0, delta);
            }

            this.Length = System.Math.Abs(length);
        }

        /// <summary>
        /// Null means the renderer draws no background fill for this marker.
        /// </summary>
        public Color? Background
        {
            get;
            set;
        }

        public Color Color
        {
            get;
            set;
        }

        public Color? Foreground
        {
            get;
            set;
        }

        public string Id
        {
            get;
            set;
        }

        public bool IsDeleted { get { return false; } }

        public TextMarkerType MarkerType
        {
            get;
            set;
        }

        public int Offset { get { return this.StartOffset; } }

        public int Priority
        {
            get;
            set;
        }

        public object Tag
        {
            get;
            set;
        }

        public double Thickness
        {
            get { return thickness; }
            set { thickness = value; }
        }

        public object ToolTip
        {
            get;
            set;
        }

        public void Delete()
        {
        }

        /// <summary>
        /// Raises Deleted to any subscribers, with empty event args.
        /// </summary>
        public void FireDeleted()
        {
            EventHandler handler = this.Deleted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
