namespace BelneVel.Krl2.Visitors
{
    /// <summary>
    /// Defines a group of settings used when formatting code.
    /// </summary>
    public interface IFormatterSettings
    {
        /// <summary>
        /// Gets or sets the indentation level to apply.
        /// </summary>
        int Indentation { get; set; }

        /// <summary>
        /// Gets the indentation string.
        /// </summary>
        string IndentationString { get; }

        /// <summary>
        /// Gets or sets the size of one indentation step.
        /// </summary>
        int IndentSize { get; set; }

        /// <summary>
        /// Gets whether to apply indentation to comments.
        /// </summary>
        bool IndentComments { get; }

        /// <summary>
        /// Gets whether to indent statements inside a function body or not.
        /// </summary>
        bool IndentFunctionStatements { get; }

        /// <summary>
        /// Gets a value formatter that is applied to comments.
        /// </summary>
        IValueFormatter CommentFormatter { get; }

        /// <summary>
        /// Gets a value formatter that is applied to keywords.
        /// </summary>
        IValueFormatter KeywordFormatter { get; }

        /// <summary>
        /// Increases the <see cref="Indentation"/> by one.
        /// </summary>
        void IncreaseIndent();

        /// <summary>
        /// Decreases the <see cref="Indentation"/> by one.
        /// </summary>
        void DecreaseIndent();
    }
}
