/*
 * Shows one coordinate of machine measurement data as a double row in a property grid. Reading
 * takes the frame for the first transformation identifier and picks the coordinate's slot. Writing
 * updates that slot in the frame of each identifier and stores the frames back through the
 * accessor. Text conversion goes through TypeConverterDouble.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BelneVel.Atoms.Kinematic;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;

namespace BelneVel.PropertyGridWrappers.Common
{
    internal class PropertyDescriptionMeasurementData : PropertyDescriptorTyped<double>
    {
        /// <summary>
        /// Slot of each coordinate letter in Frame.ToArray(): X, Y, Z are 0 to 2 and A, B, C are 3
        /// to 5. Any other key, lowercase letters included, throws KeyNotFoundException on read or
        /// write.
        /// </summary>
        private static readonly Dictionary<char, int> OrderDictionary = new Dictionary<char, int> { { 'X', 0 }, { 'Y', 1 }, { 'Z', 2 }, { 'A', 3 }, { 'B', 4 }, { 'C', 5 }, };
        private readonly char coordinateKey;
        private TypeConverterDouble converter;
        private readonly IMeasurementDataAccessor measurementDataAccessor;
        private readonly MachineTransformationIdentifier[] transformationIdentifiers;

        public PropertyDescriptionMeasurementData(IMeasurementDataAccessor measurementDataAccessor, MachineTransformationIdentifier transformationIdentifier, string displayName, char coordinateKey, string category, string description)
            : this(measurementDataAccessor, new[] { transformationIdentifier }, displayName, coordinateKey, category, description)
        {
        }

        public PropertyDescriptionMeasurementData(IMeasurementDataAccessor measurementDataAccessor, MachineTransformationIdentifier[] transformationIdentifiers, string displayName, char coordinateKey, string category, string description)
            : base(null, null, typeof(double), displayName, category, description, typeof(Frame))
        {
            this.measurementDataAccessor = measurementDataAccessor;
            this.transformationIdentifiers = transformationIdentifiers;
            this.coordinateKey = coordinateKey;

            // Assigned here because the base constructor call cannot refer to instance methods.
            getter = GetValueLocal;
            setter = SetValueLocal;
        }

        public override TypeConverter Converter =>
            converter ?? (converter = new TypeConverterDouble());

        private double GetValueLocal()
        {
            // Only the first identifier is read; a null array, an empty one or a null first entry
            // gives 0.
            var transformationIdentifier = transformationIdentifiers?.FirstOrDefault();
            if (transformationIdentifier == null)
            {
                return 0;
            }

            var value = 0d;
            var measurementData = measurementDataAccessor.GetMeasurementData(transformationIdentifier);

            if (measurementData != null)
            {
                // With coordinateKey 'Z' this returns index 2 of the frame's values.
                value = measurementData.Value.ToArray()[OrderDictionary[coordinateKey]];
            }

            return value;
        }

        private void SetValueLocal(double value)
        {
            if (transformationIdentifiers == null)
            {
                return;
            }

            foreach (var transformationIdentifier in transformationIdentifiers)
            {
                var measurementData = measurementDataAccessor.GetMeasurementData(transformationIdentifier);
                // An identifier without data starts from Frame.Zero, so its other coordinates are
                // stored as 0; existing frames keep their other coordinates.
                var frame = measurementData ?? Frame.Zero;
                var doubles = frame.ToArray();

                doubles[OrderDictionary[coordinateKey]] = value;
                measurementDataAccessor.SetMeasurementData(transformationIdentifier, new Frame(doubles));
            }
        }
    }
}
