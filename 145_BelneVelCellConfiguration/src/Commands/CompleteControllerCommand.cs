/*
 * Configures the single-controller update command to fetch the latest version of the active
 * project and apply it with a complete update handler. Both objects are created from the
 * dependency container given to the constructor, and the base command runs the update with them.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CellConfiguration.Contracts;
using BelneVel.CellConfiguration.Properties;
using BelneVel.CellConfiguration.UpdateLogic;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Contracts;
using BelneVel.Atoms;

namespace BelneVel.CellConfiguration.Commands
{
    public class CompleteControllerCommand : UpdateSingleDeviceControllerCommand
    {
        public CompleteControllerCommand(IContainer container)
            : base(container)
        {
            OriginalName = "CellConfiguration.CompleteControllerCommand";
        }

        public override IProjectInfoSelectionStrategy OnCreateProjectInfoSelectionStrategy()
        {            
            return Container.Create<LatestVersionOfActiveProject>();
        }

        /// <summary>
        /// The controller argument is not used, so every controller gets a new
        /// CompleteUpdateHandler from the container.
        /// </summary>
        public override IUpdateHandler OnCreateUpdateHandler(IDeviceController controller)
        {
            return Container.Create<CompleteUpdateHandler>();
        }
    }
}
