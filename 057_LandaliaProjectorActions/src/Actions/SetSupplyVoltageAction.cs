/*
 * Applies supply settings to the context's device controller inside one OsTrans. The supply
 * voltage is written only when it differs from the stored one, and the nominal, minimum and
 * maximum DC voltages only when configured. The energy supply type is written every time, after
 * mapping it to the atoms services enum. EndUpdate is the last step in the using block, so it runs
 * only when every earlier write succeeded.
 */
namespace Landalia.Projector.Actions.Actions
{
    using System;

    using Landalia.Projector.ActionsCore;
    using Landalia.Projector.ActionsCore.DeviceControllerActions;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.ExtensionMethods;
    using ILogger = Landalia.Logging.ILogger;
    using LoggerFactory = Landalia.Logging.LoggerFactory;

    internal class SetSupplyVoltageAction : ISetSupplyVoltageAction
    {
        #region Constructors

        #endregion

        #region Private fields

        private static readonly ILogger Logger = LoggerFactory.GetLogger<SetSupplyVoltageAction>();
        
        #endregion

        #region IGeneratorAction Members

        public void Execute(IGenerationContext context)
        {
            IDeviceController deviceController = context.Get<IDeviceController>();
            // Every write below belongs to this transaction; an exception before EndUpdate leaves
            // the block through disposal only.
            using (var osTransaction = new OsTrans(deviceController, "SetSupplyVoltageAction"))
            {
                int? currentSupplyVoltage = deviceController.GetSupplyVoltage();
                // Comparing int? with int treats a null stored voltage as different, so it is then
                // written; with the default 380 and a stored 380, nothing is written.
                if (currentSupplyVoltage != this.SupplyVoltage)
                {
                    Logger.Info("Setting supply voltage to {0}V", this.SupplyVoltage);
                    deviceController.SetSupplyVoltage(this.SupplyVoltage);
                }

                // Unset optional voltages leave the controller's values as they are.
                if (this.NominalVoltage != null)
                {
                    Logger.Info("Setting nominal voltage to {0}V", this.NominalVoltage.Value);
                    deviceController.SetNominalSupplyVoltage(this.NominalVoltage.Value);
                }

                if (this.MinNominalVoltage != null)
                {
                    Logger.Info("Setting min. nominal voltage to {0}V", this.MinNominalVoltage.Value);
                    deviceController.SetMinimalDcSupplyVoltage(this.MinNominalVoltage.Value);
                }

                if (this.MaxNominalVoltage != null)
                {
                    Logger.Info("Setting max. nominal voltage to {0}V", this.MaxNominalVoltage.Value);
                    deviceController.SetMaximalDcSupplyVoltage(this.MaxNominalVoltage.Value);
                }

                // Runs after the voltage writes, so an unmapped value throws with those writes
                // made but EndUpdate not reached.
                var energySupplyType = ConvertEnergySupplyType(this.EnergySupplyType);
                Logger.Info("Setting energy supply type to {0}", energySupplyType);
                deviceController.SetEnergySupplyType(energySupplyType);

                osTransaction.EndUpdate();
            }
        }

        /// <summary>
        /// Maps the two values None and VKR0 one to one; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static BelneVel.AtomsServices.EnergySupplyType ConvertEnergySupplyType(
            Landalia.Projector.ActionsCore.DeviceControllerActions.EnergySupplyType supplyType)
        {
            switch (supplyType)
            {
                case Landalia.Projector.ActionsCore.DeviceControllerActions.EnergySupplyType.None:
                    return BelneVel.AtomsServices.EnergySupplyType.None;
                case Landalia.Projector.ActionsCore.DeviceControllerActions.EnergySupplyType.VKR0:
                    return BelneVel.AtomsServices.EnergySupplyType.VKR0;
                default:
                    throw new ArgumentOutOfRangeException("supplyType");
            }
        }

        #endregion

        public Landalia.Projector.ActionsCore.DeviceControllerActions.EnergySupplyType EnergySupplyType { get; set; }

        public int? MaxNominalVoltage { get; set; }

        public int? MinNominalVoltage { get; set; }

        public int? NominalVoltage { get; set; }

        /// <summary>
        /// 380 V is used when nothing is configured.
        /// </summary>
        public int SupplyVoltage { get; set; } = 380;
    }
}
