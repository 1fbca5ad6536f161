using Landalia.MachineConfig.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    /// <summary>
    /// Implementation of <see cref="ValueMapperBase"/> to handle values that are not required by runtime or other logic.
    /// </summary>
    /// <remarks>
    /// This class does not care for proper values at all and just does `default`-mapping to have valid protobuf objects.
    /// This allows functionality where those properties are not required - and ignores values that are stored in the protobuf files.
    /// </remarks>
    public class InfrastructureValueMapper : ValueMapperBase
    {
        public InfrastructureValueMapper()
        {
            RegisterMappings();
        }

        /// <summary>
        /// Each registration pairs a message type and field number with a value factory. The
        /// factories ignore the context, so the values stored in the model files are never read.
        /// </summary>
        private void RegisterMappings()
        {
            Mappings.RegisterComplete<MachineVariant, string>(
                8, 
                c =>  String.Empty);

            Mappings.RegisterComplete<MachineVariant, MachineResources>(
                24, 
                c => null);

            //ModelProcessor can't handle nullability -> property has no value set
            Mappings.RegisterComplete<RobotProperties, MachineMountingOrientationNames>(
                73, 
                c => null);

            //especially property SimulationDynamicData is unhandled for unknown reason -> property has no value set
            Mappings.RegisterComplete<Axis, DynamicData>(
                10, 
                c => null);

            //no null check within KRC code -> property has no value set
            Mappings.RegisterComplete<ExternalKinematicProperties, LinearUnitConfiguration>(
                6, 
                c => null);

            Mappings.RegisterComplete<EkoDriveProperties, EkoGearProperties>(
                3, 
                c => null);

            // The nullable type lets the field stay unset instead of getting 0.
            Mappings.RegisterComplete<AxisProperties, double?>(
                41, 
                c => null);

            // An enum field cannot be left unset, so None is used as its neutral value.
            Mappings.RegisterComplete<EkoSpringAdaptionProperties, SpringAdaptionType>(
                1, 
                c => SpringAdaptionType.None);

            Mappings.RegisterComplete<MachineTransformation, Frame>(
                13, 
                c => null);

            Mappings.RegisterComplete<MachineTransformation, Frame>(
                14, 
                c => null);

            // Leaves the repeated field empty instead of unset.
            Mappings.RegisterComplete<MachineVariant, IEnumerable<MachineTransformation>>(
                15, 
                c => Enumerable.Empty<MachineTransformation>());

            Mappings.RegisterComplete<MachineVariant, DynamicTransformationDescription>(
                28, 
                c => null);
        }
    }
}
