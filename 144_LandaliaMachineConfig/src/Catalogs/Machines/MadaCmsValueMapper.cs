/*
 * Fills fields of machine-configuration protobuf messages with values from the mada parameters,
 * deciding one field at a time. MapValue tries three sources in order: the inherited default
 * mappings, then a table keyed by field descriptor, then a plain parameter lookup by the field's
 * mada CMS id and CLR type. The constructor fills the table through Initialize, and the handlers
 * read Parameters when they run. Most handlers either return a new empty container message as
 * partially handled once Parameters shows data for it, or return a value read from Parameters as
 * handled completely.
 */
#region Using Directives

using Google.Protobuf;
using Google.Protobuf.Reflection;

using Landalia.MachineConfig.Catalogs.Machines.ModelProcessing;
using Landalia.MachineConfig.Model;

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace Landalia.MachineConfig.Catalogs.Machines
{
    /// <summary>
    /// A specific value mapper for mapping values of the protobuf wrapper from MachineConfig database using the catalogs
    /// conventions.
    /// </summary>
    public class MadaCmsValueMapper : ValueMapperBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MadaCmsValueMapper" /> class.
        /// </summary>
        /// <param name="madaParameters">
        /// The mada parameters which are used to generate values for specific fields in the protobuf messages.
        /// </param>
        /// <param name="filesCatalog">
        /// The files catalog which knows about what files should be available in the catalogs.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="madaParameters" /> is <c>null</c>
        /// or
        /// <paramref name="filesCatalog" /> is <c>null</c>.
        /// </exception>
        public MadaCmsValueMapper(IMadaParameters madaParameters, IFilesCatalogBuilder filesCatalog)
        {
            // Both dependencies are checked before Initialize runs, so every registered handler
            // can rely on Parameters not being null.
            Parameters = madaParameters ?? throw new ArgumentNullException(nameof(madaParameters));
            FilesCatalog = filesCatalog ?? throw new ArgumentNullException(nameof(filesCatalog));

            // Registration has to happen here, because MapValue only finds a field-specific
            // handler once its descriptor is in Mappings.
            Initialize();
        }

        /// <summary>
        /// Gets the mada parameters which are used by the mapper to determine values.
        /// </summary>
        /// <value>
        /// The mada parameters.
        /// </value>
        public IMadaParameters Parameters { get; }

        /// <summary>
        /// Gets the files catalog which knows about what files should be available in the catalogs.
        /// </summary>
        /// <value>
        /// The files catalog.
        /// </value>
        public IFilesCatalogBuilder FilesCatalog { get; }

        /// <summary>
        /// Maps the value of the specific field according the context.
        /// </summary>
        /// <param name="context">The context providing information for the current mapping task.</param>
        /// <returns>
        /// A <see cref="MappingResult" /> indicating whether this mapper has been able to map the value or not.
        /// </returns>
        public override MappingResult MapValue(IProcessorContext context)
        {
            // Default mappings take precedence, so a handled result from them wins even for a
            // field that also has a handler in Mappings.
            MappingResult defaultResult = DefaultMappings.MapValue(context);
            if (defaultResult.IsHandled())
            {
                return defaultResult;
            }

            FieldDescriptor descriptor = context.FieldDescriptor;
            // Keys are exact field descriptors, added through Register<T>(fieldNumber, handler)
            // calls in the Register* methods below.
            if (Mappings.TryGetValue(descriptor, out Func<IProcessorContext, MappingResult> mapping))
            {
                return mapping(context);
            }

            // Fallback lookup by the field's mada CMS id. An empty id, or "UNKNOWN" in any casing,
            // skips the lookup and leads to NotHandled.
            string madaCmsId = context.GetMadaCmsId();
            if (IsValidMadaCmsId(madaCmsId) && Parameters.TryGetValue(madaCmsId, descriptor.GetClrType(), out object value))
            {
                return MappingResult.HandledCompletely(value);
            }

            return MappingResult.NotHandled();
        }

        /// <summary>
        /// A null or empty id, or "UNKNOWN" compared invariantly and ignoring case (so "unknown"
        /// also counts), is treated as unusable.
        /// </summary>
        private static bool IsValidMadaCmsId(string madaCmsId)
        {
            if (string.IsNullOrEmpty(madaCmsId))
            {
                return false;
            }

            return !madaCmsId.Equals("UNKNOWN", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Builds the coupling list for Axis field 9 from two parallel per-axis integer arrays held
        /// in the parameters: numerators and denominators.
        /// </summary>
        private MappingResult ComputeAxisCouplings(IProcessorContext context)
        {
            int axisNumber = context.GetAxisNumber();
            // The id list is read from this exact descriptor, so a context for any other field is
            // rejected rather than given a wrong list.
            FieldDescriptor parent = Axis.Descriptor.FindFieldByNumber(9);
            if (!ReferenceEquals(context.FieldDescriptor, parent))
            {
                throw new ArgumentException("The given context does not contain the correct field descriptor.", nameof(context));
            }

            // The id string for this axis must hold at least two ';'-separated parameter ids: the
            // numerator array first, then the denominator array. An empty string means the field
            // stays unmapped.
            string madaCmsIdList = parent.GetMadaCmsId(axisNumber);
            if (string.IsNullOrEmpty(madaCmsIdList))
            {
                return MappingResult.NotHandled();
            }

            string[] ids = madaCmsIdList.Split(';');

            string couplingFactorNumeratorId = ids[0];
            string couplingFactorDenominatorId = ids[1];

            // Both arrays are indexed with the same i, so the denominator array needs at least as
            // many entries as the numerator array.
            int[] numerator = Parameters.GetValue<int[]>(couplingFactorNumeratorId);
            int[] denominator = Parameters.GetValue<int[]>(couplingFactorDenominatorId);

            var couplings = new List<AxisCoupling>();
            // Index i stands for coupled axis i + 1. For example, numerators [0, 2, 0] with
            // denominators [1, 3, 1] give one coupling to axis 2 with factor 2/3.
            for (int i = 0; i < numerator.Length; i++)
            {
                int numeratorValue = numerator[i];
                int denominatorValue = denominator[i];

                // A zero numerator means no coupling to that axis, so no entry is added. When
                // every numerator is zero, an empty list is still returned as handled.
                if (numeratorValue == 0)
                {
                    continue;
                }

                var coupling = new AxisCoupling
                {
                    CouplingAxisNumber = i + 1,
                    CouplingFactor = new Fraction
                    {
                        Numerator = numeratorValue,
                        Denominator = denominatorValue
                    }
                };

                couplings.Add(coupling);
            }

            return MappingResult.HandledCompletely(couplings);
        }

        /// <summary>
        /// Reuses a non-empty Name already on the MachineVariant as its display name. Otherwise it
        /// derives the name the same way as field 1 through ComputeName.
        /// </summary>
        private MappingResult ComputeDisplayName(IProcessorContext context)
        {
            MachineVariant machine = context.GetMessage<MachineVariant>();
            if (machine is null)
            {
                throw new ValueMapperException("The message must be of type " + typeof(MachineVariant).FullName);
            }

            if (!string.IsNullOrEmpty(machine.Name))
            {
                return MappingResult.PartiallyHandled(machine.Name);
            }

            return ComputeName(context);
        }

        /// <summary>
        /// Used for both MachineTransformation fields 2 and 3; each field's own mada CMS id selects
        /// which Frame is read.
        /// </summary>
        private MappingResult ComputeFrame(IProcessorContext context)
        {
            string madaCmsId = context.GetMadaCmsId();

            if (Parameters.TryGetValue(madaCmsId, out Frame frame))
            {
                return MappingResult.HandledCompletely(frame);
            }

            return MappingResult.NotHandled();
        }

        private MappingResult ComputeKinematicFrames(IProcessorContext context)
        {
            // ToArray runs the lazy ComputeTransformation iterator right away, so all per-axis
            // frames are read from Parameters during this call.
            return MappingResult.HandledCompletely(ComputeTransformation().ToArray());
        }

        private MappingResult ComputeMachineTransformation(IProcessorContext context)
        {
            // An empty MachineTransformation is offered only when the parameters hold
            // transformation data; otherwise field 14 of MachineVariant stays unmapped.
            if (Parameters.Contains<MachineTransformation>())
            {
                return MappingResult.PartiallyHandled(new MachineTransformation());
            }

            return MappingResult.NotHandled();
        }

        /// <summary>
        /// Derives the machine name from the transformation name stored under the id of
        /// RobotProperties field 1, whichever MachineVariant field is being mapped.
        /// </summary>
        private MappingResult ComputeName(IProcessorContext context)
        {
            MachineVariant machine = context.GetMessage<MachineVariant>();
            if (machine is null)
            {
                throw new ValueMapperException("The message must be of type " + typeof(MachineVariant).FullName);
            }

            // The id comes from this fixed descriptor, not from context.FieldDescriptor, so field
            // 1 and the display-name fallback for field 10 share one lookup.
            FieldDescriptor nameDescriptor = RobotProperties.Descriptor.FindFieldByNumber(1);

            string madaCmsId = nameDescriptor.GetMadaCmsId();
            if (Parameters.TryGetValue(madaCmsId, out string trafoName))
            {
                return MappingResult.PartiallyHandled(NameHandling.GetMachineNameFromTrafoName(trafoName));
            }

            return MappingResult.NotHandled();
        }

        private MappingResult ComputePolynomialCoeficients(IProcessorContext context)
        {
            string madaCmsId = context.GetMadaCmsId();

            if (Parameters.TryGetValue(madaCmsId, out PolynomialCoefficients coefficients))
            {
                return MappingResult.HandledCompletely(coefficients);
            }

            return MappingResult.NotHandled();
        }

        /// <summary>
        /// Yields one Frame per axis, in axis order, using the id template of MachineTransformation
        /// field 10.
        /// </summary>
        private IEnumerable<Frame> ComputeTransformation()
        {
            FieldDescriptor transformationField = MachineTransformation.Descriptor.FindFieldByNumber(10);

            string rawParameterId = transformationField.GetMadaCmsId();
            for (int i = 1; i <= Parameters.AxisCount; i++)
            {
                // The template's "{x}" is replaced by the 1-based axis number; with AxisCount 3
                // the template is expanded with "1", "2" and "3" in turn. An AxisCount of 0 yields
                // no frames.
                string transformationParameterId = rawParameterId.Replace("{x}", i.ToString());
                yield return Parameters.GetValue<Frame>(transformationParameterId);
            }
        }

        /// <summary>
        /// Creates one empty Axis per configured axis. Their contents, including the axis number in
        /// field 1, come from the Axis mappings in RegisterAxisMappings.
        /// </summary>
        private MappingResult CreateAxis(IProcessorContext context)
        {
            var result = new List<Axis>();
            for (int i = 1; i <= Parameters.AxisCount; i++)
            {
                result.Add(new Axis());
            }

            return MappingResult.PartiallyHandled(result);
        }

        /// <summary>
        /// Eko drive properties are created only for axes whose parameters contain Eko data.
        /// </summary>
        private MappingResult CreateDriveEkoProperties(IProcessorContext context)
        {
            int axisNumber = context.GetAxisNumber();

            if (Parameters.ContainsEkoData(axisNumber))
            {
                return MappingResult.PartiallyHandled(new EkoDriveProperties());
            }
            else
            {
                return MappingResult.NotHandled();
            }
        }

        /// <summary>
        /// Registered for Axis field 10. A DynamicData container is created only when the
        /// parameters report dynamic data.
        /// </summary>
        private MappingResult CreateDynamicData(IProcessorContext context)
        {
            if (!Parameters.ContainsDymamicData())
            {
                return MappingResult.NotHandled();
            }
            else
            {
                return MappingResult.PartiallyHandled(new DynamicData());
            }
        }

        private MappingResult CreateEkoProperties(IProcessorContext context)
        {
            if (!Parameters.ContainsEkoData())
            {
                return MappingResult.NotHandled();
            }
            else
            {
                return MappingResult.PartiallyHandled(new EkoProperties());
            }
        }

        private MappingResult CreateEkoSpringAdaptionProperties(IProcessorContext context)
        {
            int axisNumber = context.GetAxisNumber();

            if (Parameters.ContainsData(EkoSpringAdaptionProperties.Descriptor, axisNumber))
            {
                return MappingResult.PartiallyHandled(new EkoSpringAdaptionProperties());
            }
            else
            {
                return MappingResult.NotHandled();
            }
        }

        private MappingResult CreateEkoStiffnessLowLoadProperties(IProcessorContext context)
        {
            int axisNumber = context.GetAxisNumber();

            if (Parameters.ContainsData(EkoStiffnessLowLoadProperties.Descriptor, axisNumber))
            {
                return MappingResult.PartiallyHandled(new EkoStiffnessLowLoadProperties());
            }
            else
            {
                return MappingResult.NotHandled();
            }
        }

        /// <summary>
        /// Generic presence gate for the current axis: a new empty T is offered only when
        /// Parameters contains data of type T for that axis. The DynamicData subfields use it.
        /// </summary>
        private MappingResult CreateWhenAvailable<T>(IProcessorContext context)
            where T : IMessage, new()
        {
            int axisNumber = context.GetAxisNumber();
            if (Parameters.Contains<T>(axisNumber))
            {
                return MappingResult.PartiallyHandled(new T());
            }
            else
            {
                return MappingResult.NotHandled();
            }
        }

        /// <summary>
        /// Fills Mappings with one group of field handlers per message family; each group registers
        /// distinct message/field pairs.
        /// </summary>
        private void Initialize()
        {
            RegisterMachineMappings();
            RegisterAxisMappings();
            RegisterMachineTransformationMappings();
            RegisterEkoDataMappings();
            RegisterAdditionalBrakeMappings();
            RegisterDynamicData();
        }

        private void RegisterAxisMappings()
        {
            // Axis field 1 is mapped completely from the axis number carried by the context
            // instead of from a parameter.
            Mappings.RegisterComplete<Axis, int>(1, x => x.GetAxisNumber());

            // Every axis gets an empty Drive without any presence check.
            Mappings.Register<Axis>(3, x => MappingResult.PartiallyHandled(new Drive()));
            Mappings.Register<Axis>(9, ComputeAxisCouplings);
            Mappings.Register<Axis>(10, CreateDynamicData);
        }

        private void RegisterDynamicData()
        {
            // Load data uses the same ComputeLoadData as RobotProperties field 77; each field's
            // own mada CMS id picks the parameter.
            Mappings.Register<DynamicData>(4, ComputeLoadData);
            Mappings.Register<DynamicData>(1, CreateWhenAvailable<DynamicDataGeometry>);
            Mappings.Register<DynamicData>(2, CreateWhenAvailable<DynamicDataGear>);
            Mappings.Register<DynamicData>(3, CreateWhenAvailable<DynamicDataMotor>);
            Mappings.Register<DynamicData>(7, CreateWhenAvailable<DynamicDataPassiveGeometry>);
        }

        private MappingResult ComputeLoadData(IProcessorContext context)
        {
            string madaCmsId = context.GetMadaCmsId();
            if (Parameters.TryGetValue(madaCmsId, out LoadData loadValue))
            {
                return MappingResult.HandledCompletely(loadValue);
            }

            return MappingResult.NotHandled();
        }

        /// <summary>
        /// Registers the nested Eko chain: DriveProperties, EkoDriveProperties, motor and gear,
        /// gear damper and spring, spring adaption, low-load stiffness, and finally polynomial
        /// coefficients. Each container level is created only when Parameters holds its data for
        /// the current axis.
        /// </summary>
        private void RegisterEkoDataMappings()
        {
            Mappings.Register<DriveProperties>(22, CreateDriveEkoProperties);

            Mappings.Register<EkoDriveProperties>(2, CreateEkoMotorProperties);
            Mappings.Register<EkoDriveProperties>(3, CreateEkoGearProperties);

            Mappings.Register<EkoGearProperties>(4, CreateEkoGearDamperProperties);
            Mappings.Register<EkoGearProperties>(5, CreateEkoGearSpringProperties);

            Mappings.Register<EkoSpringProperties>(5, CreateEkoSpringAdaptionProperties);
            Mappings.Register<EkoSpringAdaptionProperties>(4, CreateEkoStiffnessLowLoadProperties);
            Mappings.Register<EkoStiffnessLowLoadProperties>(3, ComputePolynomialCoeficients);
        }

        private void RegisterAdditionalBrakeMappings()
        {
            // Additional brake properties use the same per-axis Eko data check as
            // CreateDriveEkoProperties, so on a given axis either both are created or neither is.
            Mappings.Register<DriveProperties>(
                23,
                context =>
                {
                    int axisNumber = context.GetAxisNumber();
                    return Parameters.ContainsEkoData(axisNumber)
                        ? MappingResult.PartiallyHandled(new AdditionalBrakeProperties())
                        : MappingResult.NotHandled();
                });
        }

        private void RegisterMachineMappings()
        {
            Mappings.Register<MachineVariant>(1, ComputeName);
            Mappings.Register<MachineVariant>(10, ComputeDisplayName);
            // RobotProperties is always created, so its fields 74 and 77 can be considered for
            // every machine.
            Mappings.Register<MachineVariant>(18, x => MappingResult.PartiallyHandled(new RobotProperties()));
            Mappings.Register<MachineVariant>(14, ComputeMachineTransformation);
            Mappings.Register<MachineVariant>(22, CreateAxis);
            // Field 20 is always reported as partially handled, with a null value.
            Mappings.Register<MachineVariant>(20, x => MappingResult.PartiallyHandled(null));

            Mappings.Register<RobotProperties>(74, CreateEkoProperties);
            Mappings.Register<RobotProperties>(77, ComputeLoadData);
        }

        private void RegisterMachineTransformationMappings()
        {
            // Both frame fields resolve through their own mada CMS ids via ComputeFrame.
            Mappings.Register<MachineTransformation>(2, ComputeFrame);
            Mappings.Register<MachineTransformation>(3, ComputeFrame);
            Mappings.Register<MachineTransformation>(10, ComputeKinematicFrames);
        }

        private MappingResult CreateEkoMotorProperties(IProcessorContext context)
        {
            int axisNumber = context.GetAxisNumber();
            if (Parameters.ContainsData(EkoMotorProperties.Descriptor, axisNumber))
            {
                return MappingResult.PartiallyHandled(new EkoMotorProperties());
            }
            else
            {
                return MappingResult.NotHandled();
            }
        }

        private MappingResult CreateEkoGearProperties(IProcessorContext context)
        {
            int axisNumber = context.GetAxisNumber();
            if (Parameters.ContainsData(EkoGearProperties.Descriptor, axisNumber))
            {
                return MappingResult.PartiallyHandled(new EkoGearProperties());
            }
            else
            {
                return MappingResult.NotHandled();
            }
        }

        private MappingResult CreateEkoGearDamperProperties(IProcessorContext context)
        {
            int axisNumber = context.GetAxisNumber();
            if (Parameters.ContainsData(EkoGearDamperProperties.Descriptor, axisNumber))
            {
                return MappingResult.PartiallyHandled(new EkoGearDamperProperties());
            }
            else
            {
                return MappingResult.NotHandled();
            }
        }

        /// <summary>
        /// Registered for EkoGearProperties field 5. The presence check and the created message
        /// both use EkoSpringProperties, which leads on to the spring adaption mapping.
        /// </summary>
        private MappingResult CreateEkoGearSpringProperties(IProcessorContext context)
        {
            int axisNumber = context.GetAxisNumber();
            if (Parameters.ContainsData(EkoSpringProperties.Descriptor, axisNumber))
            {
                return MappingResult.PartiallyHandled(new EkoSpringProperties());
            }
            else
            {
                return MappingResult.NotHandled();
            }
        }
    }
}
