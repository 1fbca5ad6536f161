using BelneVel.Controls.CodeCompletion;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Base of the watch window rows that take over the insertion of a chosen completion item (the code completion
    /// behavior hands the item to the row when it is an <see cref="IInsertionHandler"/>); the rows reach the variable
    /// service of their watch list.
    /// </summary>
    public abstract class InsertionHandler : NotifyPropertyChanged, IInsertionHandler
    {
        protected InsertionHandler(VariableServiceViewModel parentModel)
        {
            this.ParentModel = parentModel;
        }

        /// <summary>
        /// Gets the watch list the row belongs to.
        /// </summary>
        public VariableServiceViewModel ParentModel { get; }

        /// <summary>
        /// Gets the variable service of the watch list.
        /// </summary>
        public IVariableService VariableService => this.ParentModel?.VariableService;

        public abstract void Insert(System.Windows.Controls.TextBox targetTextBox, ICompletionItem itemToInsert, IInsertionHandler defaultHandler);
    }
}
