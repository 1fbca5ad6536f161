using TelveVo.Create3D;
using Landalia.ControllerFiles;

namespace LanviTix.ProgrammingCore.Programs;

/// <summary>
/// Interface that describes the behavior of a provider for default programs.
/// </summary>
public interface IDefaultProgramProvider
{
    /// <summary>
    /// Returns the controllers root directory.
    /// </summary>
    IControllerDirectory GetControllerFiles(ISimComponent robot, string path);

    /// <summary>
    /// Gets the default program for the given <paramref name="robot"/> and given program name.
    /// </summary>
    void GetDefaultProgram(ISimComponent robot, string programName, out string srcContent, out string datContent);

    /// <summary>
    /// Gets the default submit for the given <paramref name="robot"/> and given submit name.
    /// </summary>
    void GetDefaultSubmit(ISimComponent robot, string submitName, out string srcContent);
}
