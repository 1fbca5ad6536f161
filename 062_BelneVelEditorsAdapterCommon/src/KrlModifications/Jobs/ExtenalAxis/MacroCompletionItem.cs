/*
 * Completion entry that wraps one macro in one of two views: with useExpression the list shows the
 * expression and describes it by display name, without it the display name is shown and the
 * expression is the description. Inserting always writes the macro's expression, never its display
 * name, and replaces the whole text box content.
 */
using System.Windows.Controls;
using BelneVel.Controls.CodeCompletion;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis
{
   internal class MacroCompletionItem : CompletionItem, IInsertionHandler
   {
      private readonly IMacro macro;
      private readonly bool useExpression;

      public MacroCompletionItem(IMacro macro, bool useExpression)
      {
         this.macro = macro;
         this.useExpression = useExpression;
      }

      public void Insert(TextBox targetTextBox, ICompletionItem itemToInsert, IInsertionHandler defaultHandler)
      {
         // Uses the macro of the chosen item, not this one; items of any other type leave the text
         // box unchanged.
         var matchingMacro = itemToInsert as MacroCompletionItem;
         if (matchingMacro != null)
            targetTextBox.Text = matchingMacro.macro.Expression;
      }

      public override object Content
      {
         get { return useExpression ? this.macro.Expression : this.macro.DisplayName; }
      }

      public override object Description
      {
         get { return useExpression ? this.macro.DisplayName : macro.Expression; }
      }

      /// <summary>
      /// Text returns the same value as Content in both views.
      /// </summary>
      public override string Text
      {
         get { return useExpression ? this.macro.Expression : this.macro.DisplayName; }
      }
   }
}
