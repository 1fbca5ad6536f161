/*
 * Normalizes a cell model before action generation by adjusting a clone and returning it. For each
 * controller it walks every machine axis and turns General axes with very wide bounds into Endless
 * ones, sets the controller generation from the firmware version when none is given, and derives
 * the energy supply type from the nominal voltage. Each change made this way is logged as a
 * warning.
 */
using System;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.Projector.Model;

namespace Landalia.Projector.Logic
{
    public class ModelProcessor : IModelProcessor
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ModelProcessor>();

        public Cell Process([NotNull] Cell cell)
        {
            if (cell == null)
            {
                throw new ArgumentNullException(nameof(cell));
            }

            // All adjustments go to the clone, which is what is returned.
            Cell cellCopy = cell.Clone();

            foreach (var controller in cellCopy.Controllers)
            {
                foreach (var machine in controller.Machines)
                {
                    foreach (var axis in machine.Axes)
                    {
                        AdjustAxisType(machine, axis);
                    }
                }

                // Empty or unparsable versions are skipped; e.g. "8.7" or "8.10" is at least 8.7
                // and sets the generation, "8.6.3" does not, and a generation that is already
                // specified is never overwritten.
                if (!string.IsNullOrEmpty(controller.FirmwareVersion))
                {
                    Version ver;
                    if (Version.TryParse(controller.FirmwareVersion, out ver))
                    {
                        if (ver >= new Version(8, 7) && controller.ControllerGeneration == ControllerGeneration.NotSpecified)
                        {
                            controller.ControllerGeneration = ControllerGeneration.KR_AGILUS_Series_8;
                            Logger.Warn("Changed controller generation to {0} due to firmware version.", controller.ControllerGeneration);
                        }
                    }
                }

                AdjustEnergySupplyType(controller);
            }

            return cellCopy;
        }

        private static void AdjustEnergySupplyType(Controller controller)
        {
            // Compares underlying enum values, so a nominal voltage whose numeric member value
            // exceeds that of _480V selects EnergyRecovery and every other one selects
            // ModelDefault; a type set earlier is overwritten either way.
            EnergySupplyType newVal = (int)controller.NominalVoltage > (int)NominalVoltage._480V
                                          ? EnergySupplyType.EnergyRecovery
                                          : EnergySupplyType.ModelDefault;
            if (newVal != controller.EnergySupplyType)
            {
                controller.EnergySupplyType = newVal;
                Logger.Warn("Changed energy supply type of controller {0} to {1}", controller.Name, controller.EnergySupplyType);
            }
        }

        private static void AdjustAxisType(Machine machine, Axis axis)
        {
            if (axis.AxisType == AxisType.General)
            {
                const double magicRange = 100000;
                // Absent nullable bounds compare false; e.g. a lower bound of -100000 or an upper
                // bound of 250000 makes the axis Endless, while -99999 and 99999 leave it General.
                if (axis.SoftwareBoundLower <= -magicRange
                    || axis.SoftwareBoundUpper >= magicRange)
                {
                    axis.AxisType = AxisType.Endless;
                    Logger.Warn("Changed type of machine {1} axis No. {0} to Endless.", axis.AxisNumber, machine.Id ?? machine.Name);
                }
            }
        }
    }
}
