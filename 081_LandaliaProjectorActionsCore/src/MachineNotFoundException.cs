/*
 * Reports a machine that could not be found, and can also name the catalog that was searched.
 */
namespace Landalia.Projector.ActionsCore
{
    public class MachineNotFoundException : GeneratorActionException
    {
        public MachineNotFoundException(string machineName)
            : base($"The machine {machineName} could not be found.")
        {
            // With this constructor CatalogName stays null, so code that catches the exception can
            // check it to tell which form was used.
            MachineName = machineName;
        }

        public MachineNotFoundException(string catalogName, string machineName)
            : base($"The machine {machineName} could not be found in catalog {catalogName}")
        {
            CatalogName = catalogName;
            MachineName = machineName;
        }

        public string CatalogName { get; }

        public string MachineName { get; }
    }
}
