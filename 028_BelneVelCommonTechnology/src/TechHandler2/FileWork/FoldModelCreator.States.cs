/*
 * Names the nesting states of fold-model building and the results of checking fold statement
 * balance.
 */
namespace BelneVel.Common.Technology.TechHandler2.FileWork
{
   internal enum FoldModelCreatorState
   {
      InNoFoldModelFold,
      InFoldModelFold,
      InNestedFoldModelFold,
   };

   public enum FoldModelValidationState
   {
      Valid,
      ToManyFoldOpenStatements,
      ToManyFoldCloseStatements,
   };

}
