/*
 * Query-only surface over a KRL data file model: variables and types are looked up by name or
 * listed by type, each generic call constrained to KrlVariableBaseClass.
 */
namespace BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents
{
    using System.Collections.Generic;
    using AtomsServices.Interfaces.CodeGeneration;
    using Krl.CodeGeneration.KrlDataTypes;

    public interface IReadOnlyKrlDatModel : IFileModelWrapper
    {
        bool IsPublic { get; }
        T GetKrlType<T>(string name) where T : KrlVariableBaseClass;
        T GetVariable<T>(string variableName) where T : KrlVariableBaseClass;
        IList<T> GetVariablesOfType<T>() where T : KrlVariableBaseClass;
        bool VariableExists<T>(string variableName) where T : KrlVariableBaseClass;
        bool VariableExists(string variableName);
    }
}
