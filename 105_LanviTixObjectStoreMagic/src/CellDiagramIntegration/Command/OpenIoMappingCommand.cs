/*
 * Opens the I/O interconnection editor for one property. It finds that command in the command
 * registry and executes it with a collection holding only that property; a missing command is
 * ignored.
 */
namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration.Command
{
    using Caliburn.Micro;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;

    internal class OpenIoMappingCommand
    {
        public void OpenIoMapping(IProperty simProperty)
        {
            var commandRegistry = IoC.Get<ICommandRegistry>();

            var commandItem = commandRegistry.FindItem("Show.IOInterconnectionEditor.Id");
            if (commandItem == null)
            {
                return;
            }

            var prop = new PropertyCollection();

            prop.Add(simProperty);

            commandItem.Execute(prop);
        }
    }
}
