/*
 * Swaps a controller in its cell for a catalog controller within one transaction. The old
 * controller's index, overall data and tool and base data are all read before it is removed, and
 * the new controller is then inserted at that index and the saved data is restored onto it in a
 * fixed order before commit.
 */
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;

namespace BelneVel.CellConfiguration.UpdateLogic
{
    public partial class ExchangeUpdateHandler
    {
        /// <summary>
        /// Replaces the controller in its cell by the catalog copy of the downloaded one, at the same
        /// position, and restores the team, network, connections and tool/base data of the original.
        /// </summary>
        private void DoUpdate(IDeviceController controllerToUpdate, IDeviceController localController, IDeviceController catalogController)
        {
            // The cast throws InvalidCastException when the controller's parent is not an ICell.
            var cell = (ICell)controllerToUpdate.Parent;
            var index = GetOriginalIndex(controllerToUpdate);
            var dataHandler = new ControllerOverallDataHandler(LocalStore, commandProvider);
            var overallData = dataHandler.Build(controllerToUpdate);
            var toolAndBaseData = dataHandler.BuildToolAndBaseData(controllerToUpdate);
            // Built with both controllers up front; it moves the active devices and is passed
            // again when tool and base data are restored.
            var exchanger = new PhysicalObjectExchanger(LocalStore,
                commandProvider.GetCommand<IAddPhysicalObjectToCellCommand>(),
                commandProvider.GetCommand<IAddActiveDeviceToControllerCommand>(),
                controllerToUpdate, catalogController);

            using (var transaction = transactionService.GetTransaction("ExchangeController"))
            {
                AdjustControllerProperties(controllerToUpdate, catalogController);
                controllerToUpdate.Remove();
                // A negative index means no original position was found, so the new controller is
                // appended at the end.
                var newController = cell.DeviceControllers.Insert(index < 0 ? cell.DeviceControllers.Count : index, catalogController);
                EnsurePropertiesRootNode(LocalStore, newController);
                exchanger.ExchangeActiveDevices(newController);
                exchanger.SetCurrentDevices(cell);
                dataHandler.Restore(overallData, newController);
                dataHandler.RestoreExternalOffsetData(overallData, cell);
                dataHandler.RestoreToolAndBaseData(toolAndBaseData, newController, exchanger);
                dataHandler.RemoveOrphanedConnections(newController);
                // Commit is reached only after every step; if one throws, the using block disposes
                // the transaction without committing it.
                transaction.Commit();
            }
        }
    }
}
