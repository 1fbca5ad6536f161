using System;
using System.Diagnostics;
using System.Text;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Serialization
{
    /// <summary>
    /// Describes a formatter context.
    /// </summary>
    public class FormatterContext : IFormatterContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormatterContext"/> class.
        /// </summary>
        [DebuggerStepThrough]
        public FormatterContext() : this(new Version())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormatterContext"/> class.
        /// </summary>
        /// <param name="version">Version.</param>
        [DebuggerStepThrough]
        public FormatterContext(Version version) : this(version, 3)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormatterContext"/> class.
        /// </summary>
        /// <param name="version">Version.</param>
        /// <param name="indentSize">Indent size.</param>
        [DebuggerStepThrough]
        public FormatterContext(Version version, int indentSize)
        {
            // The version is stored as given; the parameterless constructor passes a default
            // Version, and the indent size defaults to 3.
            this.Version = version;
            this.IndentSize = indentSize;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to indent folding content.
        /// </summary>
        public bool IndentFoldContent { get; set; } = true;

        /// <summary>
        /// Gets a value indicating whether to indent the switch cases.
        /// </summary>
        public bool IndentSwitchCases { get; internal set; } = true;

        /// <summary>
        /// Gets a value indicating whether to indent comments.
        /// </summary>
        public bool IndentComments { get; set; } = false;

        /// <summary>
        /// Gets a value indicating whether to indent empty lines.
        /// </summary>
        public bool IndentEmptyLines { get; set; } = false;

        /// <summary>
        /// Gets the indent size.
        /// </summary>
        public int IndentSize { get; set; }

        /// <summary>
        /// Gets the version.
        /// </summary>
        public Version Version { get; }

        /// <summary>
        /// Decrease the indent.
        /// </summary>
        public void DecreaseIndent()
        {
            // The indent level never drops below zero, so extra decreases are ignored.
            if (this.Count > 0)
            {
                this.Count--;
            }
        }

        /// <summary>
        /// Gets the current indent content.
        /// </summary>
        /// <returns>Returns the indent content.</returns>
        public string GetIndentation()
        {
            var stringBuilder = new StringBuilder();

            // Produces Count times IndentSize spaces, e.g. level 2 with size 3 gives 6 spaces.
            for (int index = 0; index < Count; index++)
            {
                for (int j = 0; j < this.IndentSize; j++)
                {
                    stringBuilder.Append(" ");
                }
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Increases the indent.
        /// </summary>
        public void IncreaseIndent()
        {
            // There is no upper bound on the indent level.
            Count++;
        }

        /// <summary>
        /// Gets the indent level.
        /// </summary>
        public int Count { get; internal set; }
    }
}
