using System;
using System.Linq;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis
{
   /// <summary>
   /// A preset formula over the external axes E1..E6 (new values) and OldE1..OldE6 (values before the change).
   /// </summary>
   public abstract class AxisMacroBase : IMacro
   {
      protected AxisMacroBase(IAdjustExternalAxisOptions options, string displayName, string description, string expression)
      {
         this.Options = options;
         this.DisplayName = displayName;
         this.Description = description;
         this.Expression = expression;
      }

      public string DisplayName { get; set; }

      public string Description { get; set; }

      public string Expression { get; set; }

      /// <summary>
      /// The options the preset is offered in.
      /// </summary>
      protected IAdjustExternalAxisOptions Options { get; private set; }

      /// <summary>
      /// The same formula when blanks and a closing semicolon are left aside.
      /// </summary>
      public bool Corresponds(string expression)
      {
         return expression != null && string.Equals(Normalize(expression), Normalize(this.Expression), StringComparison.Ordinal);
      }

      private static string Normalize(string expression)
      {
         return new string(expression.Where(c => !char.IsWhiteSpace(c)).ToArray()).TrimEnd(';');
      }
   }
}
