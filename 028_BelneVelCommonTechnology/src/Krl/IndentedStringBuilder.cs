/*
 * Builds text in which each line begins with Indent spaces. The indentation is written lazily, at
 * the first append after a line end. A change to Indent therefore takes effect on the next line
 * only once text on the current line has been written.
 */
using System.Globalization;
using System.Linq;
using System.Text;

namespace BelneVel.Common.Technology.Krl
{
    public class IndentedStringBuilder
    {
        /// <summary>
        /// One space per level, so Indent 3 produces three spaces.
        /// </summary>
        private const string indentationString = " ";
        private readonly StringBuilder sb;
        /// <summary>
        /// Starts as true so the very first append is indented. Only the AppendLine methods set it
        /// back to true. Newlines inside text passed to Append do not trigger indentation.
        /// </summary>
        private bool lastCharWasLineEnd;

        public IndentedStringBuilder()
        {
            this.sb = new StringBuilder();
            this.lastCharWasLineEnd = true;
        }

        public int Indent { get; set; }

        public void Append(string value)
        {
            this.AppendIndentIfNeededAndSetLastCharWasEndLineToFalse();
            this.sb.Append(value);
        }

        public void AppendFormat(string format, params object[] args)
        {
            this.AppendIndentIfNeededAndSetLastCharWasEndLineToFalse();
            this.sb.AppendFormat(CultureInfo.InvariantCulture, format, args);
        }

        public void AppendLine(string value)
        {
            this.AppendIndentIfNeededAndSetLastCharWasEndLineToFalse();
            this.sb.AppendLine(value);
            this.lastCharWasLineEnd = true;
        }

        /// <summary>
        /// No indentation is written for a bare line end, so empty lines carry no trailing spaces.
        /// </summary>
        public void AppendLine()
        {
            this.sb.AppendLine();
            this.lastCharWasLineEnd = true;
        }

        /// <summary>
        /// The level is clamped at zero. Indent 1 becomes 0, and a negative value set through the
        /// property also becomes 0.
        /// </summary>
        public void DecreaseIndent()
        {
            if (this.Indent <= 1)
            {
                this.Indent = 0;
            }
            else
            {
                this.Indent -= 1;
            }
        }

        /// <summary>
        /// Returns this so that an append can be chained after it.
        /// </summary>
        public IndentedStringBuilder IncreaseIndent()
        {
            this.Indent += 1;
            return this;
        }

        public override string ToString()
        {
            return this.sb.ToString();
        }

        private void AppendIndentIfNeededAndSetLastCharWasEndLineToFalse()
        {
            if (!this.lastCharWasLineEnd)
            {
                return;
            }

            this.AppendIndent();
            this.lastCharWasLineEnd = false;
        }

        private void AppendIndent()
        {
            for (int i = 0; i < this.Indent; i++)
            {
                this.sb.Append(indentationString);
            }
        }
    }
}
