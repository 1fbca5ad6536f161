using System;

namespace Syritia.Text
{
    /// <summary>
    /// Defines the interface of the editor provider.
    /// </summary>
    public interface IEditorProvider
    {
        /// <summary>
        /// Provide initialization functionality.
        /// Is called immediately after the constructor call.
        /// </summary>
        /// <param name="textEditor">The service provider of the current text editor</param>
        void Init(IServiceProvider textEditor);

        /// <summary>
        /// Gets the name of the language configuration file to use.
        /// </summary>
        string LanguageConfigurationFilename { get; }

        /// <summary>
        /// Gets the language name this provider supports
        /// </summary>
        string LanguageName { get; }

        /// <summary>
        /// Gets the context choice items for the given conditions.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="column"></param>
        /// <param name="currentWord"></param>
        /// <param name="trigger"></param>
        /// <returns>A ContextChoiceItemCollection that is not null. It may have 0 objects in it.</returns>
        ContextChoiceItemCollection GetContextChoiceItems(int line, int column, string currentWord, string trigger);

        /// <summary>
        /// Gets the ParameterInfo for the specified step in the specified language.
        /// </summary>
        /// <param name="line"> The line of code currently being queried (0 based).</param>
        /// <param name="column"> The position on the line of code currently being queried (0 based).</param>
        /// <param name="currentWord">The word at the current line/position.</param>
        /// <param name="trigger"> The last character typed or null if not applicable.</param>
        /// <param name="parameterSeparator">Char used to separate parameter start and end positions.</param>
        /// <returns>A ParameterInfoCollection that is not null.</returns>
        ParameterInfoCollection GetParameterInfos(int line, int column, string currentWord, string trigger, out string parameterSeparator);

        /// <summary>
        /// Perform code check on the actual open document
        /// </summary>
        void PerformSyntaxCheck();
    }
}
