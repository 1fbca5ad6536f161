namespace LanviTix.MadaService
{
    using System.Collections.Generic;
    using System.Linq;

    using Landalia.Projector.Model;

    using TelveVo.Create3D;

    /// <summary>
    /// The cell models of the MadaService: what the projector is given for the robots of the scene.
    /// </summary>
    public partial class MadaServiceManager
    {
        /// <summary>
        /// Creates one cell model per robot controller of the given components: a controller with the
        /// robot's machine, its firmware version and supply voltage, and the external kinematics carrying
        /// the robot (components with a Mada name above it in the scene), each related to what it carries.
        /// Without code generation, a cell whose machine data were made from the same model and are still
        /// there is left out.
        /// </summary>
        /// <param name="simComponents">The components to build cell models for.</param>
        /// <param name="codeGeneration">Whether the models are for code generation (every cell is built).</param>
        /// <returns>The cell model of each robot controller.</returns>
        private Dictionary<IRrsRobotController, Cell> CreateCellModels(List<ISimComponent> simComponents, bool codeGeneration)
        {
            var cells = new Dictionary<IRrsRobotController, Cell>();
            this.madaUtilities.MachineRelations.Clear();

            foreach (ISimComponent component in this.rcsComponents.Where(simComponents.Contains))
            {
                var rcs = component.GetBehavior(BehaviorType.RrsRobotController) as IRrsRobotController;

                if (rcs == null)
                {
                    continue;
                }

                Machine robot = this.madaUtilities.GetRobotMachine(component);
                var controller = new Controller
                {
                    Id = component.Name,
                    Name = component.Name,
                    FirmwareVersion = GetFirmwareVersion(rcs),
                    SupplyVoltage = this.GetSupplyVoltage(component),
                };
                controller.Machines.Add(robot);

                var cell = new Cell();
                cell.Controllers.Add(controller);

                ISimComponent carried = component;
                string carriedId = robot.Id;

                for (ISimNode node = component.RootNode?.Parent; node != null; node = node.Parent)
                {
                    ISimComponent carrier = node.Component;

                    if (carrier == null || carrier == carried || carrier.GetProperty(MadaUtilities.MADA_NAME_PROPERTY) == null)
                    {
                        continue;
                    }

                    Machine externalKinematic = this.madaUtilities.GetExternalKinematicMachine(carrier);
                    controller.Machines.Add(externalKinematic);

                    var relation = new MotionRelation { ParentId = externalKinematic.Id, ChildId = carriedId, Type = MotionRelationType.Linear };
                    this.madaUtilities.MachineRelations.Add(relation);
                    cell.GeometricRelations.Add(relation);

                    carried = carrier;
                    carriedId = externalKinematic.Id;
                }

                bool unchanged = !codeGeneration && rcs.GetProperty("MadaDataInfo")?.Value as string == cell.ToString();

                if (this.EnsureNotIgnoreCellIfNoMadaIsAvailable(unchanged, rcs))
                {
                    continue;
                }

                cells.Add(rcs, cell);
            }

            return cells;
        }
    }
}
