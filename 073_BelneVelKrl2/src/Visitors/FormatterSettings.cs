/*
 * Holds indentation state and the formatters used when writing code. Indentation counts levels,
 * changed by one at a time with IncreaseIndent and DecreaseIndent. IndentationString expands the
 * level to Indentation × IndentSize spaces: two levels at the default size of 3 give six spaces. A
 * zero or negative level yields an empty string.
 */
using System.Text;

namespace BelneVel.Krl2.Visitors
{
    public class FormatterSettings : IFormatterSettings
    {
        public int Indentation { get; set; }

        public string IndentationString
        {
            get
            {
                var builder = new StringBuilder();
                for (var i = 0; i < Indentation; i++)
                {
                    for (var j = 0; j < IndentSize; j++)
                    {
                        builder.Append(" ");
                    }
                }
                return builder.ToString();
            }
        }

        public bool IndentComments { get; set; }

        public bool IndentFunctionStatements { get; set; }

        public int IndentSize { get; set; } = 3;

        public void IncreaseIndent()
        {
            Indentation++;
        }

        public void DecreaseIndent()
        {
            Indentation--;
        }

        public IValueFormatter CommentFormatter { get; } = new CommentFormatter();

        public IValueFormatter KeywordFormatter { get; } = new UpperCaseFormatter();
    }
}
