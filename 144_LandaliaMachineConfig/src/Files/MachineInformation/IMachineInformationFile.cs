/*
 * Internal lookup that maps an identifier string to additional components and a preferred Rdc.
 */
namespace Landalia.MachineConfig.Files.MachineInformation
{
    internal interface IMachineInformationFile
    {
        string[] GetAdditionalComponents(string identifier);

        string GetPreferredRdc(string identifier);
    }
}
