/*
 * Describes a generator action that sets a supply voltage and energy supply kind, with nullable
 * nominal, minimum and maximum voltages.
 */
namespace Landalia.Projector.ActionsCore.DeviceControllerActions
{
    public interface ISetSupplyVoltageAction : IGeneratorAction
    {
        int SupplyVoltage { get; set; }

        EnergySupplyType EnergySupplyType { get; set; }

        int? MaxNominalVoltage { get; set; }

        int? MinNominalVoltage { get; set; }

        int? NominalVoltage { get; set; }
    }
}
