// Stand-in for the Syncfusion WinForms edit control (commercial, not served here): only the members this code calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Syncfusion.Windows.Forms.Edit.Enums;
using Syncfusion.Windows.Forms.Edit.Interfaces;

namespace Syncfusion.Windows.Forms.Edit.Implementation.Formatting
{
    /// <summary>
    /// The formats of the applied language; the first one draws the plain text.
    /// </summary>
    public class FormatManager : IFormatManager, IEnumerable<ISnippetFormat>
    {
        private readonly List<ISnippetFormat> formats = new List<ISnippetFormat>();

        internal event EventHandler Changed;

        public int Count => this.formats.Count;

        public ISnippetFormat this[int index] => this.formats[index];

        /// <summary>
        /// Null for an unknown name.
        /// </summary>
        public ISnippetFormat this[string name] => this.formats.Find(f => f.Name == name);

        internal void Add(SnippetFormat format)
        {
            format.FontChanged += (s, e) => this.Changed?.Invoke(this, EventArgs.Empty);
            this.formats.Add(format);
        }

        public IEnumerator<ISnippetFormat> GetEnumerator() => this.formats.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.formats.GetEnumerator();
    }

    public class SnippetFormat : ISnippetFormat
    {
        private Font font;

        internal SnippetFormat(string name, Font font, Color fontColor, Color lineColor, UnderlineStyle underlineStyle, UnderlineWeight underlineWeight)
        {
            this.Name = name;
            this.font = font;
            this.FontColor = fontColor;
            this.LineColor = lineColor;
            this.UnderlineStyle = underlineStyle;
            this.UnderlineWeight = underlineWeight;
        }

        internal event EventHandler FontChanged;

        public string Name { get; }

        public Font Font
        {
            get { return this.font; }
            set
            {
                this.font = value;
                this.FontChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// FontColor, LineColor and the underline settings are read-only in this stub, fixed when
        /// the format is built, whereas the library's snippet formats let them be set.
        /// </summary>
        public Color FontColor { get; }

        public Color LineColor { get; }

        public UnderlineStyle UnderlineStyle { get; }

        public UnderlineWeight UnderlineWeight { get; }
    }
}
