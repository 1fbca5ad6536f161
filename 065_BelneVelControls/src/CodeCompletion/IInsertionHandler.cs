using System.Windows.Controls;

namespace BelneVel.Controls.CodeCompletion
{
    /// <summary>
    /// This interface should be implemented by the datacontext of each code completion item, to determine how the item should be inserted.
    /// </summary>
    public interface IInsertionHandler
    {
        /// <summary>
        /// The actual insert method, which should insert the chosen code completion item.
        /// </summary>
        /// <param name="targetTextBox">The targeted textbox</param>
        /// <param name="itemToInsert">The chosen code completion item</param>
        /// <param name="defaultHandler">
        /// The default text insertion handler.
        /// If you code acutally wants to do some insertion stuff, not just a simple text replacement, and still wants the default bahavior to happen first,
        /// or just for some helper things, you should use the defaul handler first.
        /// </param>
        void Insert(System.Windows.Controls.TextBox targetTextBox, ICompletionItem itemToInsert, IInsertionHandler defaultHandler);
    }
}
