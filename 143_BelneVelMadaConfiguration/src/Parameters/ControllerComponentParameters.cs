/*
 * Describes a controller component's settings as typed properties: maximum and actual counts of
 * servo and power packs in normal and small variants, a drive box flag, the supply voltage and the
 * supported controller generations. Each property is created on its first read from the accessor
 * and access-rights manager held by NodeParameters, keyed by a name string. It is then cached in
 * its field, so repeated reads share one description object.
 */
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
namespace BelneVel.MadaConfiguration.Parameters
{
    public class ControllerComponentParameters : NodeParameters, IControllerComponentParameters
    {
        /// <summary>
        /// Holds no state of its own; the accessor, rights manager and context go to
        /// NodeParameters, and the property getters later read them back through PropertiesAccessor
        /// and accessRightsManager.
        /// </summary>
        public ControllerComponentParameters(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context) : base(propertiesAccessor, accessRightsManager, context)
        {
        }

        /// <summary>
        /// This backing field stays null until ServoPackMaxCount is first read, and every other
        /// field in this class follows the same lazy pattern.
        /// </summary>
        private IProperty<int> servoPackMaxCount;
        public IProperty<int> ServoPackMaxCount
        {
            get
            {
                // The key is a string literal rather than nameof, so renaming this property leaves
                // the key "ServoPackMaxCount" unchanged.
                if (this.servoPackMaxCount == null)
                    this.servoPackMaxCount = new PropertyDescription<int>(this.PropertiesAccessor, this.accessRightsManager, "ServoPackMaxCount");

                return this.servoPackMaxCount;
            }
        }

        private IProperty<int> smallServoPackMaxCount;
        public IProperty<int> SmallServoPackMaxCount
        {
            get
            {
                if (this.smallServoPackMaxCount == null)
                    this.smallServoPackMaxCount = new PropertyDescription<int>(this.PropertiesAccessor, this.accessRightsManager, "SmallServoPackMaxCount");

                return this.smallServoPackMaxCount;
            }
        }

        private IProperty<bool> driveBoxCompatible;
        public IProperty<bool> DriveBoxCompatible
        {
            get
            {
                if (this.driveBoxCompatible == null)
                    this.driveBoxCompatible = new PropertyDescription<bool>(this.PropertiesAccessor, this.accessRightsManager, "DriveBoxCompatible" ,true);
                
                return this.driveBoxCompatible;
            }
        }

        private IProperty<int> powerPackCount;
        public IProperty<int> PowerPackCount
        {
            get
            {
                if (this.powerPackCount == null)
                    this.powerPackCount = new PropertyDescription<int>(this.PropertiesAccessor, this.accessRightsManager, "PowerPackCount");

                return this.powerPackCount;
            }
        }

        private IProperty<int> smallPowerPackCount;
        public IProperty<int> SmallPowerPackCount
        {
            get
            {
                if (this.smallPowerPackCount == null)
                    this.smallPowerPackCount = new PropertyDescription<int>(this.PropertiesAccessor, this.accessRightsManager, "SmallPowerPackCount");

                return this.smallPowerPackCount;
            }
        }

        /// <summary>
        /// This count is separate from SmallPowerPackCount; each of the three power pack counts has
        /// its own key and its own cached description.
        /// </summary>
        private IProperty<int> smallPowerPack400Count;
        public IProperty<int> SmallPowerPack400Count
        {
            get
            {
                if (this.smallPowerPack400Count == null)
                    this.smallPowerPack400Count = new PropertyDescription<int>(this.PropertiesAccessor, this.accessRightsManager, "SmallPowerPack400Count");

                return this.smallPowerPack400Count;
            }
        }

        private IProperty<int> servoPackCount;
        public IProperty<int> ServoPackCount
        {
            get
            {
                if (this.servoPackCount == null)
                    this.servoPackCount = new PropertyDescription<int>(this.PropertiesAccessor, this.accessRightsManager, "ServoPackCount");

                return this.servoPackCount;
            }
        }

        private IProperty<int> smallServoPackCount;
        public IProperty<int> SmallServoPackCount
        {
            get
            {
                if (this.smallServoPackCount == null)
                    this.smallServoPackCount = new PropertyDescription<int>(this.PropertiesAccessor, this.accessRightsManager, "SmallServoPackCount");

                return this.smallServoPackCount;
            }
        }

        /// <summary>
        /// Built directly with the plain key "SupplyVoltage", whereas ControllerParametersKrc
        /// reaches its own SupplyVoltage through GetPropertyDescription with an empty path.
        /// </summary>
        private IProperty<int> supplyVoltage;
        public IProperty<int> SupplyVoltage
        {
            get
            {
                if (this.supplyVoltage == null)
                    this.supplyVoltage = new PropertyDescription<int>(this.PropertiesAccessor, this.accessRightsManager, "SupplyVoltage");

                return this.supplyVoltage;
            }
        }

        /// <summary>
        /// Typed as a string array, this is the only non-scalar property in this class.
        /// </summary>
        private IProperty<string[]> supportedControllerGenerations;
        public IProperty<string[]> SupportedControllerGenerations
        {
            get
            {
                if (this.supportedControllerGenerations == null)
                    this.supportedControllerGenerations = new PropertyDescription<string[]>(this.PropertiesAccessor, this.accessRightsManager, "SupportedControllerGenerations");

                return this.supportedControllerGenerations;
            }
        }
    }
}
