/*
 * Common KRL variable contract: name, type name, scope, owning module path and parent variable,
 * plus type comparison and reset.
 */
namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public interface IKrlVariable
    {
        string Name { get; }
        string TypeName { get; set; }
        bool IsTypeOf(KrlVariableBaseClass otherVariable);
        KrlVariableScope Scope { get; set; }
        string ModulePath { get; set; }
        IKrlVariable Parent { get; set; }
        void Reset();
    }
} 
