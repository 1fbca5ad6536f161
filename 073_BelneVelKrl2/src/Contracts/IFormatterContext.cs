namespace BelneVel.Krl2.Contracts
{
    using System;

    /// <summary>
    /// An IFormatterContext contains all detailed configuration settings of the KrlFormatter and provides
    /// also detailed information about the used version of those settings.
    /// </summary>
    public interface IFormatterContext
    {
        /// <summary>
        /// Gets or sets a value indicating whether the comments should be indented, same as the source code.
        /// </summary>
        bool IndentComments { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether KRL folds (DEF, DECL etc.) should be intended.
        /// </summary>
        bool IndentFoldContent { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether EMPTY lines should be intended.
        /// </summary>
        bool IndentEmptyLines { get; set; }

        /// <summary>
        /// Gets or sets a value representing the indent size.
        /// </summary>
        int IndentSize { get; set; }

        /// <summary>
        /// Gets a value representing the formatter version.
        /// </summary>
        Version Version { get; }

        /// <summary>
        /// Gets a value indicating whether the case-statements of switch-cases-statements should be indented.
        /// </summary>
        bool IndentSwitchCases { get; }

        /// <summary>
        /// Decreases the indent level and updates the indent string.
        /// </summary>
        void DecreaseIndent();

        /// <summary>
        /// Gets the current indentation string.
        /// </summary>
        /// <returns>Returns the current indentation string.</returns>
        string GetIndentation();
        
        /// <summary>
        /// Increases the indent level and updates the indent string.
        /// </summary>
        void IncreaseIndent();
    }
}
