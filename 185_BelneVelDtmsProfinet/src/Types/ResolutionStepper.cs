/*
 * Snaps a double parameter value to the nearest value its PROFINET data type can represent, and
 * raises an info notification when snapping changes it. The constructor records the data type,
 * display name and notifier only when the parameter's Tag reference has a data type specified.
 * Otherwise the stepper leaves every value unchanged. GetNearestNeighbourDiscreteValue picks a
 * family with the NumericsExtension predicates, then a per-family switch casts the double to a
 * concrete type. Resampling round-trips that type through its public static Serialize and
 * Deserialize methods.
 */
namespace BelneVel.Dtms.Profinet.Types
{
    using System;
    using Xml.Gsdml;
    using Xml.Gsdml.Enumerations;
    using UserInterface;
    using Base.Notifiers;
    using Common.UserInterface.ModuleEditor;
    using TimeConstants;
    using LinearFixedPoints;
    using NormalizedVariables;


    internal class ResolutionStepper
    {
        private readonly bool dataTypeSpecifed;
        private readonly IDtmMessageNotification messageNotifier;
        private readonly string parameterDisplayName;
        private readonly ProfinetDataType profinetType;
        private const string DeserializeMethodName = "Deserialize";
        private const string MessageAutoResolutionUpdate = "Profinet_Info_ParameterAutoResolutionUpdate";
        private const string SerializeMethodName = "Serialize";

        /// <summary>
        /// The notifier is checked first, so a null notifier throws even when the parameter is
        /// null. A non-null Tag that is not a ParameterReference makes the cast below throw
        /// InvalidCastException.
        /// </summary>
        internal ResolutionStepper(Parameter parameter, IDtmMessageNotification dtmMessageNotifier)
        {
            if (dtmMessageNotifier == null)
            {
                throw new ArgumentNullException(nameof(dtmMessageNotifier));
            }

            if (parameter?.Tag == null)
            {
                // Early returns leave dataTypeSpecifed false, which turns
                // GetNearestNeighbourDiscreteValue into a pass-through.
                return;
            }

            ParameterReference parameterReference = (ParameterReference) parameter.Tag;

            this.dataTypeSpecifed = parameterReference.Reference.DataTypeSpecified;

            if (!this.dataTypeSpecifed)
            {
                return;
            }

            this.parameterDisplayName = parameter.DisplayName;
            this.profinetType = parameterReference.Reference.DataType;
            this.messageNotifier = dtmMessageNotifier;
        }


        internal object GetNearestNeighbourDiscreteValue(object value)
        {
            if (value == null)
            {
                return null;
            }

            // Only a boxed double is resampled. A boxed float, decimal or integer is returned as
            // is.
            if (!this.dataTypeSpecifed || !(value is double))
            {
                return value;
            }

            double doubleValue = (double) value;

            if (this.profinetType.IsNormalizedVariable())
            {
                return this.GetNearestNeighbourNormalizedVariables(this.profinetType, doubleValue);
            }

            if (this.profinetType.IsLinearFixedPointType())
            {
                return this.GetNearestNeighbourFixedPoint(this.profinetType, doubleValue);
            }

            if (this.profinetType.IsTimeConstantType())
            {
                return this.GetNearestNeighbourTimeConstant(this.profinetType, doubleValue);
            }

            // Data types outside the three families are returned unchanged.
            return value;
        }

        private double GetNearestNeighbourFixedPoint(ProfinetDataType dataType, double value)
        {
            switch (dataType)
            {
                case ProfinetDataType.E2:
                    return (double) this.Resampling((E2) value);

                case ProfinetDataType.C4:
                    return (double) this.Resampling((C4) value);

                case ProfinetDataType.Unipolar2_16:
                    return (double) this.Resampling((Unipolar216) value);
            }

            // This is unreachable from GetNearestNeighbourDiscreteValue, because
            // IsLinearFixedPointType admits exactly the three cases above. The same holds for the
            // other two dispatchers and their predicates.
            throw new NotSupportedException("dataType");
        }

        private double GetNearestNeighbourNormalizedVariables(ProfinetDataType dataType, double value)
        {
            switch (dataType)
            {
                case ProfinetDataType.X2:
                    return (double) this.Resampling((X2) value);

                case ProfinetDataType.X4:
                    return (double) this.Resampling((X4) value);

                case ProfinetDataType.N2:
                    return (double) this.Resampling((N2) value);

                case ProfinetDataType.N4:
                    return (double) this.Resampling((N4) value);
            }

            throw new NotSupportedException("dataType");
        }

        private double GetNearestNeighbourTimeConstant(ProfinetDataType dataType, double value)
        {
            switch (dataType)
            {
                // In the time-constant family only D2 is snapped; R2, T2 and T4 pass through
                // unmodified.
                case ProfinetDataType.R2:
                case ProfinetDataType.T2:
                case ProfinetDataType.T4:
                    return value;

                case ProfinetDataType.D2:
                    return (double) this.Resampling((D2) value);
            }

            throw new NotSupportedException("dataType");
        }

        /// <summary>
        /// Both methods are found by name at every call. If either is absent, GetMethod returns
        /// null and Invoke throws. The target argument passed to Invoke is ignored, since the
        /// methods are static.
        /// </summary>
        private T Resampling<T>(T value)
            where T : struct, IComparable
        {
            Type t = typeof(T);
            System.Reflection.MethodInfo serializeMethodInfo = t.GetMethod(SerializeMethodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            System.Reflection.MethodInfo deserializeMethodInfo = t.GetMethod(DeserializeMethodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);

            object serializedValue = serializeMethodInfo.Invoke(t, new object[] {value});
            T deserializedValue = (T) deserializeMethodInfo.Invoke(t, new[] {serializedValue});

            // Equals compares boxed T values, so an exact round-trip produces no notification. If
            // the round-trip turned 0.123 into 0.125, the notifier would receive the message key,
            // the display name, 0.123 and 0.125, and 0.125 would be returned.
            if (value.Equals(deserializedValue))
            {
                return deserializedValue;
            }

            this.messageNotifier.NotifyInfo(MessageAutoResolutionUpdate, this.parameterDisplayName, value, deserializedValue);

            return deserializedValue;
        }
    }
}
