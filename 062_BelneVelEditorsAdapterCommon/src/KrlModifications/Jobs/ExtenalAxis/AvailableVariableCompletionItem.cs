/*
 * Completion entry for one variable name usable in an axis expression, shown with a free-text
 * description; choosing it replaces the whole text box content with the name.
 */
using System;
using System.Windows.Controls;
using JetBrains.Annotations;
using BelneVel.Controls.CodeCompletion;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis
{
   public sealed class AvailableVariableCompletionItem : CompletionItem, IInsertionHandler
   {
      private readonly string description;
      public AvailableVariableCompletionItem([NotNull] string name, string description)
      {
         // Only the name is checked; a null description is accepted and returned as is by
         // Description.
         if (name == null)
            throw new ArgumentNullException("name");

         this.description = description;
         Text = name;
      }

      #region Overrides of CompletionItem

      public void Insert(TextBox targetTextBox, ICompletionItem itemToInsert, IInsertionHandler defaultHandler)
      {
         // Overwrites the entire text rather than inserting at the caret; itemToInsert and
         // defaultHandler are not used.
         targetTextBox.Text = Text;
      }

      public override object Description { get { return description; } }

      #endregion
   }
}
