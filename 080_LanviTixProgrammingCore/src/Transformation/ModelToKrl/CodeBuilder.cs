/*
 * Collects generated code text in a StringBuilder and keeps a running line count, so callers can
 * learn which lines a piece of output will occupy. A root builder can hand out one named child
 * builder at a time. Text appended to the child is also written straight into the parent chain, so
 * the root always holds the full output. While a child is open, the parent refuses its own appends
 * and new children. Closing or disposing the child raises Closed, which the parent handles by
 * releasing the child slot.
 */
namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
    using System;
    using System.Diagnostics;
    using System.Text;

    [DebuggerDisplay("Name={Name} [{ToString()}]")]
    public class CodeBuilder : ICodeBuilder
    {
        /// <summary>
        /// Holds only what was appended to this builder or to its children, which mirror their text
        /// into it.
        /// </summary>
        private readonly StringBuilder builder;
        /// <summary>
        /// Null only for the root; the mirrored append methods use it to forward every change
        /// upward.
        /// </summary>
        private readonly CodeBuilder parentBuilder;
        private readonly object childBuilderLock = new object();
        /// <summary>
        /// Parent's span taken once, when the child is created; later growth of the parent is not
        /// reflected here.
        /// </summary>
        private readonly LineSpan parentLineSpan;
        private readonly object stringBuilderLock = new object();
        /// <summary>
        /// The single open child, or null; while set, EnsureCanBeModified blocks appends to this
        /// builder.
        /// </summary>
        private CodeBuilder childBuilder;
        private bool disposed;
        /// <summary>
        /// Starts at 1 because an empty builder still spans one line; each '\n' appended adds one.
        /// </summary>
        private int lineCount = 1;

        public CodeBuilder()
        {
            Name = "Root";
            builder = new StringBuilder();
            parentLineSpan = new LineSpan(1, 1);
        }

        private CodeBuilder(CodeBuilder parentBuilder, string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            this.parentBuilder = parentBuilder ?? throw new ArgumentNullException(nameof(parentBuilder));
            // The child starts on the parent's current last line, since appended text continues
            // that line.
            parentLineSpan = parentBuilder.GetLineSpan();
            builder = new StringBuilder();
        }

        public string Name { get; }

        /// <summary>
        /// Only '\n' is counted, so "\r\n" is one break and a lone '\r' none; null gives 0.
        /// </summary>
        internal static int CountNewLines(string code)
        {
            int newLines = 0;
            if (code == null)
            {
                return newLines;
            }

            foreach (char c in code)
            {
                if (c == '\n')
                {
                    newLines++;
                }
            }

            return newLines;
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) closes the builder, which for a child frees its parent.
            GC.SuppressFinalize(this);
        }

        public ICodeBuilder Append(string code)
        {
            lock (stringBuilderLock)
            {
                EnsureCanBeModified();
                AppendWithoutCheck(code);
            }

            return this;
        }

        public ICodeBuilder AppendLine()
        {
            lock (stringBuilderLock)
            {
                EnsureCanBeModified();
                AppendLineWithoutCheck();
            }

            return this;
        }

        public ICodeBuilder AppendLine(string code)
        {
            lock (stringBuilderLock)
            {
                EnsureCanBeModified();
                AppendLineWithoutCheck(code);
            }

            return this;
        }

        /// <summary>
        /// Can be called more than once; Closed is raised each time, but the parent unsubscribes
        /// after the first.
        /// </summary>
        public void Close()
        {
            lock (stringBuilderLock)
            {
                IsClosed = true;
                Closed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Example: a root with 5 lines gives (1,5); a child created then starts at (5,5), and
        /// after it appends two line breaks its count is 3, giving (5,7).
        /// </summary>
        public LineSpan GetLineSpan()
        {
            if (parentBuilder == null)
            {
                return new LineSpan(parentLineSpan.EndLine, LineCount);
            }

            return new LineSpan(parentLineSpan.EndLine, parentLineSpan.EndLine + LineCount - 1);
        }

        public int LineCount => lineCount;

        public bool IsClosed { get; private set; }

        public ICodeBuilder CreateChildBuilder(string name)
        {
            // childBuilderLock guards the child slot; text changes use stringBuilderLock instead.
            lock (childBuilderLock)
            {
                if (childBuilder != null)
                {
                    throw new InvalidOperationException("Only one child builder is allowed at a time.");
                }

                EnsureCanBeModified();
                childBuilder = new CodeBuilder(this, name);
                // The parent learns of the child's close through this event and then clears
                // childBuilder.
                childBuilder.Closed += OnChildBuilderClosed;
                return childBuilder;
            }
        }

        public override string ToString()
        {
            lock (stringBuilderLock)
            {
                return builder.ToString();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Closing here also makes later appends throw, because EnsureCanBeModified
                    // checks IsClosed.
                    Close();
                }
            }

            disposed = true;
        }

        private void AppendLineWithoutCheck()
        {
            builder.AppendLine();
            lineCount++;
            // The parent is updated without its checks or lock; its own EnsureCanBeModified would
            // throw while this child is open.
            parentBuilder?.AppendLineWithoutCheck();
        }

        private void AppendLineWithoutCheck(string code)
        {
            builder.AppendLine(code);
            // The terminator StringBuilder.AppendLine adds counts as one more line on top of the
            // breaks inside code.
            lineCount += CountNewLines(code) + 1;
            parentBuilder?.AppendLineWithoutCheck(code);
        }

        private void AppendWithoutCheck(string code)
        {
            lineCount += CountNewLines(code);
            builder.Append(code);
            parentBuilder?.AppendWithoutCheck(code);
        }

        private void EnsureCanBeModified()
        {
            if (IsClosed)
            {
                throw new InvalidOperationException("This code builder was already closed.");
            }

            if (childBuilder != null)
            {
                throw new InvalidOperationException(
                    "This code builder can not be modified as long as there are child builders out there .");
            }
        }

        /// <summary>
        /// Runs inside the child's Close; after this the parent accepts appends and a new child
        /// again.
        /// </summary>
        private void OnChildBuilderClosed(object sender, EventArgs e)
        {
            lock (childBuilderLock)
            {
                childBuilder.Closed -= OnChildBuilderClosed;
                childBuilder = null;
            }
        }

        public event EventHandler Closed;
    }
}
