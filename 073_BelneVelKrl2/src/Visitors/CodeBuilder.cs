/*
 * Collects generated code in a single StringBuilder behind ICodeBuilder. Every append returns the
 * same instance so calls can be chained. The settable Length lets callers truncate text that was
 * already appended.
 */
using System.Text;

namespace BelneVel.Krl2.Visitors
{
    public class CodeBuilder : ICodeBuilder
    {
        private readonly StringBuilder builder = new StringBuilder();

        public ICodeBuilder Append(string code)
        {
            builder.Append(code);
            return this;
        }

        public ICodeBuilder AppendLine()
        {
            builder.AppendLine();
            return this;
        }

        public ICodeBuilder AppendLine(string code)
        {
            builder.AppendLine(code);
            return this;
        }

        public int Length
        {
            get { return builder.Length; }
            set { builder.Length = value;}
        }

        public override string ToString()
        {
            return builder.ToString();
        }
    }
}
