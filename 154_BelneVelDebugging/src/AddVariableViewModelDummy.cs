using BelneVel.Controls.CodeCompletion;
using BelneVel.Debugging.CodeCompletion;

namespace BelneVel.Debugging
{
    /// <summary>
    /// The empty last row of the watch list: a name typed or chosen there adds a new watched variable.
    /// </summary>
    public class AddVariableViewModelDummy : InsertionHandler
    {
        public AddVariableViewModelDummy(VariableServiceViewModel parentModel)
            : base(parentModel)
        {
        }

        /// <summary>
        /// Gets the text of the row (empty: a new name is typed into it).
        /// </summary>
        public string Name => string.Empty;

        /// <summary>
        /// Adds the chosen item as a new watched variable, read in the data module it is declared in.
        /// </summary>
        public override void Insert(System.Windows.Controls.TextBox targetTextBox, ICompletionItem itemToInsert, IInsertionHandler defaultHandler)
        {
            if (this.VariableService == null || !(itemToInsert is CompletionItemBase completionItem))
            {
                return;
            }

            var module = completionItem.Module;
            string path = module != null && module.HasDatFile() ? string.Format("/R1/{0}", module.Name) : string.Empty;
            var description = this.VariableService.CreateVariableDescription(completionItem.InsertionText, path);
            description.Group = this.ParentModel.GetDefaultGroupName();
            this.VariableService.AddVariable(description);
            if (targetTextBox != null)
            {
                targetTextBox.Text = string.Empty;
            }
        }
    }
}
