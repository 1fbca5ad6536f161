/*
 * One found occurrence, holding its location and a display line with a highlight range. The
 * constructor builds Text from a fixed-width prefix (line, column, file name), followed by the
 * line text with its leading spaces and tabs removed. StartIndex and UsageLength then mark the
 * identifier inside that combined Text.
 */
using System;

using BelneVel.Editors.Common;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.FindUsage
{
    internal class Usage : IUsage, IUsageHighlightingInfo
    {
        public Usage(string path, int line, int column, string lineText, int length)
        {
            Path = path;
            Line = line;
            Column = column;
            Length = length;

            var prefix = $"({line,4}, {column,4}) : {PathFormatter.GetUserfriendlyName(path)}      =>    ";
            // A null line gets the placeholder "<empty>". In that case nothing was trimmed, so no
            // offset is subtracted below.
            string usageText = lineText != null ? lineText.TrimStart(' ', '\t') : "<empty>";
            Text = $"{prefix}{usageText}";
            // Column is 1-based, hence the minus one. For example, with lineText "  foo = 1" and
            // foo at column 3, two characters are trimmed, so StartIndex = prefix length + 3 - 1 -
            // 2. That points at the "f" of foo in Text.
            StartIndex = prefix.Length + column - 1;
            if (lineText != null)
            {
                StartIndex -= lineText.Length - usageText.Length;
            }

            UsageLength = length;
        }

        public AccessMode AccessMode
        {
            get;
            set;
        }

        public int Column
        {
            get;
            set;
        }

        public int Length
        {
            get;
            private set;
        }

        public int Line
        {
            get;
            set;
        }

        /// <summary>
        /// The constructor does not fill this. The text it receives is only used to build Text.
        /// </summary>
        public string LineText
        {
            get;
            set;
        }

        public string Path
        {
            get;
            set;
        }

        public string Text
        {
            get;
            private set;
        }

        public int StartIndex
        {
            get;
            private set;
        }

        public int UsageLength
        {
            get;
            private set;
        }
    }
}
