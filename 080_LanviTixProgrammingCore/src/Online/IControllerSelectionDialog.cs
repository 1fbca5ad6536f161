/*
 * Select returns a base address and host name through out parameters, alongside a bool.
 */
namespace LanviTix.ProgrammingCore.Online
{
    public interface IControllerSelectionDialog
    {
        bool Select(out string baseAddress, out string hostName);
    }
}
