using System.Windows.Media;

namespace BelneVel.Controls.CodeCompletion
{
    /// <summary>
    /// Interface that defines all necessary properties to show a code completion item and any further descriptions.
    /// </summary>
    public interface ICompletionItem
    {
        /// <summary>
        /// The icon of code completion.
        /// </summary>
        ImageSource Image { get; }

        /// <summary>
        /// The main label of code completion.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Optional. Provides the possibility to use a content instead of the Text.
        /// </summary>
        object Content { get; }

        /// <summary>
        /// Optional. Provides further information about the code completion.
        /// </summary>
        object Description { get; }

        /// <summary>
        /// Priority of the code completion.
        /// It is used for sorting the items of code completion.
        /// </summary>
        double Priority { get; }
    }
}
