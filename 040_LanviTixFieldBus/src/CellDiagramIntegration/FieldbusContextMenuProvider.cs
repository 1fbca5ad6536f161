/*
 * Offers context-menu commands for cell-diagram nodes through MEF export; a fieldbus root node
 * gets one entry, a command that imports fieldbus configuration from a partial project.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.FieldBus.Properties;

namespace LanviTix.FieldBus.CellDiagramIntegration
{
  [Export(typeof(IContextMenuProvider))]
  public class FieldbusContextMenuProvider : IContextMenuProvider
  {
    public IEnumerable<IContextMenuCommand> GetContextMenuCommands(INode node)
    {
      // Pattern matching on the interface type; any other node falls out of the switch and the
      // iterator yields no commands.
      switch (node)
      {
        case IFieldbusRootNode _:
          yield return new PartialProject.ImportFieldbusConfigFromPartialProjectCommand(
              "ImportFieldbusConfigFromPartialProject",
              Resource.ImportFieldbusConfigFromPartialProjectContextMenuEntry,
              string.Empty, false, node);
          break;
      }
    }
  }
}
