using System.Collections.Generic;
using System.Threading.Tasks;
using LanviTix.Properties;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs;

/// <summary>
/// Interface that describes the behavior of a provider for auto completion items of programs.
/// </summary>
public interface IProgramAutoCompletionProvider
{
    /// <summary>
    /// Gets the variables available in the given <paramref name="routine"/>.
    /// </summary>
    Task<IEnumerable<AutoCompletionItem>> GetVariablesAsync(IRoutine routine);

    /// <summary>
    /// Gets the data types available in the given <paramref name="program"/>.
    /// </summary>
    Task<IEnumerable<AutoCompletionItem>> GetDataTypesAsync(IProgram program);

    /// <summary>
    /// Gets the values of the given <paramref name="enumDataType"/> available in the given <paramref name="program"/>.
    /// </summary>
    Task<IEnumerable<AutoCompletionItem>> GetEnumValuesAsync(IProgram program, string enumDataType);

    /// <summary>
    /// Gets the functions available in the given <paramref name="routine"/>.
    /// </summary>
    Task<IEnumerable<AutoCompletionItem>> GetFunctionsAsync(IRoutine routine);
}
