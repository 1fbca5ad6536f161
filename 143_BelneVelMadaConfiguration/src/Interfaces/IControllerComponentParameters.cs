using BelneVel.Atoms;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Counts of power and servo packs installed in a controller component, with the supply voltage
    /// and supported generations. Each installed count should stay at or below its maximum. The
    /// comment on SmallPowerPack400Count lists power classes that differ from those of
    /// SmallPowerPackCount, so check both before relying on either.
    /// </summary>
    public interface IControllerComponentParameters : IParameters
    {
        #region Properties

        /// <summary>
        /// Number of installed 600 Power Packs: power class 15, 30, or 45
        /// </summary>
        IProperty<int> PowerPackCount { get; }

        /// <summary>
        /// Number of installed Servo Packs
        /// </summary>
        IProperty<int> ServoPackCount { get; }
        /// <summary>
        /// Max number of installable Servo Packs
        /// </summary>
        IProperty<int> ServoPackMaxCount { get; }

        /// <summary>
        /// Number of installed 400 Power Packs: power class 5 or 7
        /// </summary>
        IProperty<int> SmallPowerPack400Count { get; }

        /// <summary>
        /// Number of installed 400 Power Packs: power class 5 or 10
        /// </summary>
        IProperty<int> SmallPowerPackCount { get; }

        /// <summary>
        /// Number of installed 400 Servo Packs
        /// </summary>
        IProperty<int> SmallServoPackCount { get; }

        /// <summary>
        /// Max number of installable 400 Servo Packs
        /// </summary>
        IProperty<int> SmallServoPackMaxCount { get; }

        /// <summary>
        /// This value indicates the voltage of main power supply.
        /// </summary>
        IProperty<int> SupplyVoltage { get; }

        /// <summary>
        /// List of all supported controller generations for this component.
        /// </summary>
        IProperty<string[]> SupportedControllerGenerations { get; }

        /// <summary>
        /// Indicats whether the component is drive box compatible or not.
        /// </summary>
        IProperty<bool> DriveBoxCompatible { get; }
        #endregion
    }
}
