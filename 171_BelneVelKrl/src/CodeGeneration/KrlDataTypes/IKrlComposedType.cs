/*
 * Composite KRL variable whose edits are bracketed by BeginEditingValues and EndEditingValues.
 */
namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
   public interface IKrlComposedType : IKrlVariable
    {
       void BeginEditingValues();
       void EndEditingValues();
    }
}
