/*
 * Declares a named and described expression macro that can tell whether a given expression string
 * corresponds to it.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis {
   public interface IMacro {
      string DisplayName { get; set; }
      string Description { get; set; }
      string Expression { get; set; }
      bool Corresponds (string expression);
   }
}
