using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
   /// <summary>
   /// Provides access to the variables declared in a model.
   /// </summary>
   public interface IModelVariables
   {
      /// <summary>
      /// Gets the model these variables belong to.
      /// </summary>
      IKrlModel Model { get; }

      /// <summary>
      /// Gets the variable declarations in the module with the given path.
      /// </summary>
      IModuleVariables GetModuleVariables([NotNull] string hintPath);

      /// <summary>
      /// Gets the variable declarations in the given module.
      /// </summary>
      IModuleVariables GetModuleVariables([NotNull] IKrlModule module);

      /// <summary>
      /// Gets all module variable declarations managed by this instance.
      /// </summary>
      [NotNull]
      IEnumerable<IModuleVariables> GetModuleVariables();

      /// <summary>
      /// Determines if variable declarations can be provided for the given module path.
      /// </summary>
      bool CanProvideVariablesFor([NotNull] string hintPath);

      /// <summary>
      /// Determines if variable declarations can be provided for the given module.
      /// </summary>
      bool CanProvideVariablesFor([NotNull] IKrlModule module);

      /// <summary>
      /// Gets the source for the dat file of the given module.
      /// </summary>
      IKrlSource GetSource([NotNull] IKrlModule module);

      /// <summary>
      /// Creates a transaction.
      /// </summary>
      [NotNull]
      ITransaction CreateTransaction();
   }
}
