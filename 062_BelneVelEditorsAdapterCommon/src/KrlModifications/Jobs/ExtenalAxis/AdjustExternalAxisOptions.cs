/*
 * Holds the editable state behind the external-axis adjustment options: an expression text, its
 * description, a fixed list of macros over axes E1 to E6, and a completion list built from those
 * macros and the axis variables. Choosing a macro copies its expression and display name into the
 * backing fields and signals a change at once. Typing an expression updates the description right
 * away and signals the change through a DelayInvoker with a 300 ms delay. Every change signal
 * flips ValidationToggle and then raises OptionsChanged. Results flow back through
 * OptionsChangedCallback, which stores the message that Validate returns and flips the toggle
 * again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BelneVel.CoreUtil.Misc;
using BelneVel.Editors.Common.Common;
using BelneVel.EditorsAdapter.Common.Properties;
using BelneVel.Controls.CodeCompletion;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis
{
   using Resources = BelneVel.EditorsAdapter.Common.Properties.Resources;

   public class AdjustExternalAxisOptions : NotifyPropertyChanged, IAdjustExternalAxisOptions
   {
      #region Fields

      /// <summary>
      /// Created in the constructor with UpdateTransformationMethod as its action; the Expression
      /// setter calls it on each real text change.
      /// </summary>
      private readonly DelayInvoker invocation;
      private IList<ICompletionItem> completionData;
      private string expression;
      private string expressionDescription;
      private bool isExpanded;
      private IMacro selectedMacro;
      /// <summary>
      /// Its value carries no meaning; only each flip matters, since every flip raises
      /// PropertyChanged for ValidationToggle.
      /// </summary>
      private bool validationToggle;

      #endregion

      #region Constructor

      public AdjustExternalAxisOptions()
      {
         this.invocation = new DelayInvoker(this.UpdateTransformationMethod, TimeSpan.FromMilliseconds(300)); 
         // Makros must be filled here, because CompletionData and UpdateExpressionDescription both
         // enumerate it.
         this.Makros = this.LoadMakros();
      }

      #endregion

      #region Implementation of IModificationOptions

      public event EventHandler<EventArgs> OptionsChanged;

      public IMacro SelectedMacro
      {
         get { return this.selectedMacro; }
         set
         {
            // Null is stored too; the expression and description then keep their values, but the
            // change is still signalled below.
            this.selectedMacro = value;

            if (this.selectedMacro != null)
            {
               // Backing fields are written directly so the Expression setter's description lookup
               // and delayed update do not run; the immediate call below signals the change
               // instead.
               this.expression = this.selectedMacro.Expression;
               this.expressionDescription = this.selectedMacro.DisplayName;

               this.FirePropertyChanged(() => this.Expression);
               this.FirePropertyChanged(() => this.ExpressionDescription);
            }

            this.UpdateTransformationMethod();
         }
      }

      /// <summary>
      /// wird aufgerufen, wenn die Optionen geändert wurden
      /// </summary>
      /// <param name="reason">grund</param>
      public void OptionsChangedCallback(string reason)
      {
         // The message becomes the result of every later Validate call; flipping the toggle lets
         // listeners bound to it notice the new message.
         this.Message = reason;

         this.InvalidateValidation();
      }

      public string Expression
      {
         get { return this.expression; }
         set
         {
            // Setting the same text again returns early, so no notification and no delayed update
            // happen.
            if (this.expression == value)
               return;

            this.expression = value;

            this.FirePropertyChanged(() => this.Expression);
            // The description follows at once, e.g. text that a macro's Corresponds accepts shows
            // that macro's display name, any other text shows the custom-macro description.
            this.UpdateExpressionDescription(value);
            this.invocation.CallActionDelayed();
         }
      }

      public bool Silent { get; set; }

      public bool SupportsSilentChange
      {
         get { return true; }
      }


      #endregion

      #region Implementation of IAdjustExternalAxisOptions

      public IList<ICompletionItem> CompletionData
      {
         // Built on first access and then cached: two entries per macro followed by 18 variable
         // entries, so with the 56 macros from LoadMakros the list holds 112 + 18 = 130 items.
         get { return this.completionData ?? (this.completionData = this.LoadCompletionData().ToList()); }
      }

      public string ExpressionDescription
      {
         get { return this.expressionDescription; }
         set
         {
            if (this.expressionDescription == value)
               return;

            this.expressionDescription = value;

            this.FirePropertyChanged(() => this.ExpressionDescription);
         }
      }

      public bool IsExpanded
      {
         get { return this.isExpanded; }
         set
         {
            if (value == this.isExpanded)
               return;

            this.isExpanded = value;

            this.FirePropertyChanged(() => this.IsExpanded);
         }
      }

      /// <summary>
      /// Fixed at construction; UpdateExpressionDescription searches it in this order.
      /// </summary>
      public IList<IMacro> Makros { get; private set; }

      /// <summary>
      /// Written by OptionsChangedCallback and read back by Validate.
      /// </summary>
      public string Message { get; set; }

      public bool ValidationToggle
      {
         get { return this.validationToggle; }
         set
         {
            if (this.validationToggle == value)
               return;

            this.validationToggle = value;
            this.FirePropertyChanged(() => this.ValidationToggle);
         }
      }

      /// <summary>
      /// Closing only collapses the panel; expression and macro selection are kept.
      /// </summary>
      public void Close()
      {
         this.IsExpanded = false;
      }

      #endregion

      #region Implementation of IValidationRule

      /// <summary>
      /// The input is ignored; the result is the message last passed to OptionsChangedCallback, or
      /// null if none has arrived yet.
      /// </summary>
      public string Validate(string input)
      {
         return this.Message;
      }

      #endregion

      protected virtual void RaiseOptionsChanged()
      {
         // Copied to a local so a handler removed between the null check and the call cannot cause
         // a null reference.
         var handler = this.OptionsChanged;
         if (handler != null)
            handler(this, EventArgs.Empty);
      }

      #region Helpers

      private void InvalidateValidation()
      {
         this.ValidationToggle = !this.ValidationToggle;
      }

      /// <summary>
      /// Each macro is yielded twice, once in display-name view and once in expression view, before
      /// the axis variables.
      /// </summary>
      private IEnumerable<ICompletionItem> LoadCompletionData()
      {
         foreach (var makro in this.Makros)
         {
            yield return new MacroCompletionItem(makro, false);
            yield return new MacroCompletionItem(makro, true);
         }

         // These names match the E1 to E6, OldE1 to OldE6 and E1Defined to E6Defined properties of
         // the class generated by ExpressionCompiler, so an inserted name refers to a member the
         // compiled expression can use.
         yield return new AvailableVariableCompletionItem("E1", string.Format(Resources.AxisValueDescription, "E1"));
         yield return new AvailableVariableCompletionItem("E2", string.Format(Resources.AxisValueDescription, "E2"));
         yield return new AvailableVariableCompletionItem("E3", string.Format(Resources.AxisValueDescription, "E3"));
         yield return new AvailableVariableCompletionItem("E4", string.Format(Resources.AxisValueDescription, "E4"));
         yield return new AvailableVariableCompletionItem("E5", string.Format(Resources.AxisValueDescription, "E5"));
         yield return new AvailableVariableCompletionItem("E6", string.Format(Resources.AxisValueDescription, "E6"));

         yield return new AvailableVariableCompletionItem("OldE1", string.Format(Resources.OldAxisValueDescription, "E1"));
         yield return new AvailableVariableCompletionItem("OldE2", string.Format(Resources.OldAxisValueDescription, "E2"));
         yield return new AvailableVariableCompletionItem("OldE3", string.Format(Resources.OldAxisValueDescription, "E3"));
         yield return new AvailableVariableCompletionItem("OldE4", string.Format(Resources.OldAxisValueDescription, "E4"));
         yield return new AvailableVariableCompletionItem("OldE5", string.Format(Resources.OldAxisValueDescription, "E5"));
         yield return new AvailableVariableCompletionItem("OldE6", string.Format(Resources.OldAxisValueDescription, "E6"));

         yield return new AvailableVariableCompletionItem("E1Defined", string.Format(Resources.AxisDefindeDescription, "E1"));
         yield return new AvailableVariableCompletionItem("E2Defined", string.Format(Resources.AxisDefindeDescription, "E2"));
         yield return new AvailableVariableCompletionItem("E3Defined", string.Format(Resources.AxisDefindeDescription, "E3"));
         yield return new AvailableVariableCompletionItem("E4Defined", string.Format(Resources.AxisDefindeDescription, "E4"));
         yield return new AvailableVariableCompletionItem("E5Defined", string.Format(Resources.AxisDefindeDescription, "E5"));
         yield return new AvailableVariableCompletionItem("E6Defined", string.Format(Resources.AxisDefindeDescription, "E6"));
      }

      /// <summary>
      /// Six inversions, thirty copies over every ordered pair of distinct axes, six moves and
      /// fourteen exchanges, 56 macros in all; list order also sets completion order.
      /// </summary>
      private IList<IMacro> LoadMakros()
      {
         return new List<IMacro>
         {
            new InversionMacro(this, "E1"),
            new InversionMacro(this, "E2"),
            new InversionMacro(this, "E3"),
            new InversionMacro(this, "E4"),
            new InversionMacro(this, "E5"),
            new InversionMacro(this, "E6"),

            new CopyAxisMacro(this, "E1", "E2"),
            new CopyAxisMacro(this, "E1", "E3"),
            new CopyAxisMacro(this, "E1", "E4"),
            new CopyAxisMacro(this, "E1", "E5"),
            new CopyAxisMacro(this, "E1", "E6"),

            new CopyAxisMacro(this, "E2", "E1"),
            new CopyAxisMacro(this, "E2", "E3"),
            new CopyAxisMacro(this, "E2", "E4"),
            new CopyAxisMacro(this, "E2", "E5"),
            new CopyAxisMacro(this, "E2", "E6"),

            new CopyAxisMacro(this, "E3", "E1"),
            new CopyAxisMacro(this, "E3", "E2"),
            new CopyAxisMacro(this, "E3", "E4"),
            new CopyAxisMacro(this, "E3", "E5"),
            new CopyAxisMacro(this, "E3", "E6"),

            new CopyAxisMacro(this, "E4", "E1"),
            new CopyAxisMacro(this, "E4", "E2"),
            new CopyAxisMacro(this, "E4", "E3"),
            new CopyAxisMacro(this, "E4", "E5"),
            new CopyAxisMacro(this, "E4", "E6"),

            new CopyAxisMacro(this, "E5", "E1"),
            new CopyAxisMacro(this, "E5", "E2"),
            new CopyAxisMacro(this, "E5", "E3"),
            new CopyAxisMacro(this, "E5", "E4"),
            new CopyAxisMacro(this, "E5", "E6"),

            new CopyAxisMacro(this, "E6", "E1"),
            new CopyAxisMacro(this, "E6", "E2"),
            new CopyAxisMacro(this, "E6", "E3"),
            new CopyAxisMacro(this, "E6", "E4"),
            new CopyAxisMacro(this, "E6", "E5"),

            new MoveAxisMacro(this, "E1"),
            new MoveAxisMacro(this, "E2"),
            new MoveAxisMacro(this, "E3"),
            new MoveAxisMacro(this, "E4"),
            new MoveAxisMacro(this, "E5"),
            new MoveAxisMacro(this, "E6"),

            new ExchangeAxisMacro(this, "E1", "E2"),
            new ExchangeAxisMacro(this, "E1", "E3"),
            new ExchangeAxisMacro(this, "E1", "E4"),
            new ExchangeAxisMacro(this, "E1", "E5"),
            new ExchangeAxisMacro(this, "E1", "E6"),

            new ExchangeAxisMacro(this, "E2", "E3"),
            new ExchangeAxisMacro(this, "E2", "E4"),
            new ExchangeAxisMacro(this, "E2", "E5"),
            new ExchangeAxisMacro(this, "E2", "E6"),

            new ExchangeAxisMacro(this, "E3", "E5"),
            new ExchangeAxisMacro(this, "E3", "E6"),

            new ExchangeAxisMacro(this, "E4", "E5"),
            new ExchangeAxisMacro(this, "E4", "E6"),

            new ExchangeAxisMacro(this, "E5", "E6")
         };
      }

      private void UpdateExpressionDescription(string value)
      {
         // The first macro whose Corresponds accepts the text wins, so list order decides when
         // several match.
         var match = this.Makros.FirstOrDefault(m => m.Corresponds(value));
         if (match != null)
            this.ExpressionDescription = match.DisplayName;
         else
            this.ExpressionDescription = Resources.CustomMacroDescription;
      }

      private void UpdateTransformationMethod()
      {
         // The toggle is flipped before OptionsChanged is raised, so handlers see the invalidated
         // state.
         this.InvalidateValidation();

         this.RaiseOptionsChanged();
      }

      #endregion
   }
}
