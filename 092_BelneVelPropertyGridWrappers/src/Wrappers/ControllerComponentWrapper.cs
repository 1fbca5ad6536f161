/*
 * Builds the property-grid entries for a controller component, and the entries depend on its
 * ComponentType. An "ExternalResolver" gets fixed resolver settings. A "PositionTracker" looks at
 * the first component connected to its "ActualPosition" sink: with none or an RDC it gets encoder
 * settings with input validators, and otherwise it gets external-sensor settings. Any other type
 * may get a read-only SafetyId, and types starting with KSP or KPP also get per-channel currents
 * and a capacity read from PropertiesRoot. A null or empty ComponentType adds nothing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.PropertyGridWrappers.Common;
using BelneVel.PropertyGridWrappers.Common.SafetyId;
using BelneVel.WorkVisualCommonUI.Properties;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;
using Syritia.ObjectStore;

namespace BelneVel.PropertyGridWrappers.Wrappers
{
    public class ControllerComponentWrapper : NamedDomainObjectTypeDescriptorWrapper<IControllerComponent>
    {
        public ControllerComponentWrapper(IControllerComponent originalObject)
            : base(originalObject)
        {
        }

        /// <summary>
        /// Only appends descriptors to pdc, choosing one of three branches by exact, case-sensitive
        /// comparison of ComponentType.
        /// </summary>
        public override void FillProperties(PropertyDescriptorCollection pdc)
        {
            // if there is no component type the component is not yet properly created into a valid configuration
            if(string.IsNullOrEmpty(OriginalObject.ComponentType))
              return;
            if (OriginalObject.ComponentType == "ExternalResolver")
            {
                pdc.Add(new PropertyDescriptionDesctiptor<string>(OriginalObject, "Mada/Krc/GearRatio", "[1/1]"));
                pdc.Add(new PropertyDescriptionEnumDesctiptor<ConfigurationTypes.ValidTypes>(OriginalObject, "Mada/Krc/Type", ConfigurationTypes.ValidTypes.Rotator, "BelneVel.MadaConfiguration.Interfaces.SensorType"));
                pdc.Add(new PropertyDescriptionDesctiptor<double>(OriginalObject, "Mada/Krc/MaxSpeedLag", 1000));
                pdc.Add(new PropertyDescriptionDesctiptor<int>(OriginalObject, "Mada/Krc/PosEncPolePairNumber", 1));
            }
            else if (OriginalObject.ComponentType == "PositionTracker")
            {
                // Only the first connected sink is considered, and FirstOrDefault yields null when
                // nothing is connected on "ActualPosition".
                IControllerComponent connectedInterfaceComponent = OriginalObject.GetConnectionSinks<IControllerComponent, IInterfaceConnection>("ActualPosition").FirstOrDefault();
                // No connection, or a connection to a component of type "RDC", selects the encoder
                // settings; any other connected type selects the external-sensor settings.
                if (connectedInterfaceComponent == null || connectedInterfaceComponent.ComponentType == "RDC")
                {
                    pdc.Add(new PositionTrackerPropertyDesctiptor<bool>(
                        OriginalObject,
                        "Mada/Krc/EncoderData/Available",
                        true,
                        null,
                        Resources.EncoderSettingsCategory));
                    // EnsureIsFraction is passed as the validator for this string, so "[4/1]" is
                    // accepted while "[4/0]" makes it throw InvalidDataException.
                    pdc.Add(new PositionTrackerPropertyDesctiptor<string>(
                        OriginalObject,
                        "Mada/Krc/EncoderData/RatioMotorEncoder",
                        "[4/1]",
                        EnsureIsFraction,
                        Resources.EncoderSettingsCategory));
                    pdc.Add(new PositionTrackerPropertyDesctiptor<double>(
                        OriginalObject,
                        "Mada/Krc/EncoderData/Offset",
                        0,
                        null,
                        Resources.EncoderSettingsCategory));
                    pdc.Add(new PositionTrackerPropertyDesctiptor<bool>(
                        OriginalObject,
                        "Mada/Krc/EncoderData/IsLinear",
                        false,
                        null,
                        Resources.EncoderSettingsCategory));
                    // Unlike the encoder entries above, this one is given no category argument,
                    // and its text is checked by EnsureIsCorrectEnumValue.
                    pdc.Add(new PositionTrackerPropertyDesctiptor<string>(
                        OriginalObject,
                        "Mada/Krc/SensorSimulation",
                        "Off",
                        EnsureIsCorrectEnumValue));
                }
                else
                {
                    // Uses the same Mada/Krc keys as the ExternalResolver branch, but through
                    // PositionTracker descriptors grouped under the external-sensor category.
                    pdc.Add(new PositionTrackerPropertyDesctiptor<string>(
                        OriginalObject,
                        "Mada/Krc/GearRatio",
                        "[1/1]",
                        null,
                        Resources.ExternalSensorSettingsCategory));
                    pdc.Add(new PositionTrackerPropertyDesctiptor<SensorType>(
                        OriginalObject,
                        "Mada/Krc/Type",
                        SensorType.Absolute,
                        null,
                        Resources.ExternalSensorSettingsCategory));
                    pdc.Add(new PositionTrackerPropertyDesctiptor<double>(
                        OriginalObject,
                        "Mada/Krc/MaxSpeedLag",
                        1000,
                        null,
                        Resources.ExternalSensorSettingsCategory));
                    pdc.Add(new PositionTrackerPropertyDesctiptor<int>(
                        OriginalObject,
                        "Mada/Krc/PosEncPolePairNumber",
                        1,
                        null,
                        Resources.ExternalSensorSettingsCategory));
                }
            }
            else
            {
                // GetSafetyId returns an empty string when no field-bus description has a node
                // customer.
                string safetyId = GetSafetyId();
                if (safetyId != null)
                {
                    // The SafetyId string is passed as the tag and the getter simply casts the tag
                    // back, so the shown value is fixed when FillProperties runs.
                    pdc.Add(new PropertyDescriptorReadOnlyTyped<string>(
                                this,
                                safetyId,
                                (o, t) => (string)t,
                                "SafetyId",
                                string.Empty,
                                "The SafetyId of the device."));
                }

                // display currents only on specific controller components
                if (OriginalObject.ComponentType.StartsWith("KSP", StringComparison.OrdinalIgnoreCase) ||
                    OriginalObject.ComponentType.StartsWith("KPP", StringComparison.OrdinalIgnoreCase))
                {
                    // Yields null when the component has no "Currents" property, and in that case
                    // no channel entries are added.
                    int[] currents = GetCurrents();
                    if (currents != null)
                    {
                        // Adds one entry per array element with a 1-based label: index 0 becomes
                        // "Channel 1" and index 2 becomes "Channel 3".
                        for (int currentIndex = 0; currentIndex < currents.Length; currentIndex++)
                        {
                            // Only the index is stored as the tag, and GetCurrent reads the array
                            // again on each access, so the value follows the stored property.
                            pdc.Add(new PropertyDescriptorReadOnlyTyped<int>(
                      this,
                      currentIndex,
                      GetCurrent,
                      "Channel " + (currentIndex + 1),
                      "Currents",
                      "Current for channel " + (currentIndex + 1)));
                        }
                    }

                    // only display the capacity, if the information is added to the module
                    double? capacity = GetCapacity();
                    if (capacity.HasValue)
                    {
                        // The capacity is captured as the tag at fill time, so a later change to
                        // the property is not reflected until the descriptors are rebuilt.
                        pdc.Add(new PropertyDescriptorReadOnlyTyped<double>(
                          this,
                          capacity.Value,
                          (o, t) => (double)t,
                          "Capacity",
                          "Details",
                          "Capacity of this component."));
                    }
                }
            }
        }

        /// <summary>
        /// The pattern is anchored at both ends and case-sensitive: "Async" passes, while "async"
        /// or "On " throws InvalidDataException with the list of allowed values.
        /// </summary>
        private void EnsureIsCorrectEnumValue(string value)
        {
            if (!Regex.IsMatch(value, "^(?:On|Off|Async|CF|Deactivated)$"))
            {
                throw new System.IO.InvalidDataException(
                    String.Format(Resources.AllowedValues, "On, Off, Async, CF, Deactivated"));
            }
        }

        private void EnsureIsFraction(string value)
        {
            // Accepts "[4/1]", "[0/3]" or "[-2/5]". A zero or leading-zero denominator such as
            // "[1/0]" does not match, and neither does a numerator like "-0".
            if (!Regex.IsMatch(value, @"\[(0|\-?[1-9]\d*)/[1-9]\d*\]"))
            {
                throw new System.IO.InvalidDataException(Resources.InvalidFraction);
            }
        }

        private double? GetCapacity()
        {
            // ContainsProperty guards the GetValue call, and null means no capacity entry is
            // shown.
            return OriginalObject.PropertiesRoot.ContainsProperty("Capacity") ? OriginalObject.PropertiesRoot.GetValue<double>("Capacity") : (double?)null;
        }

        private int GetCurrent(object owner, object tag)
        {
            int[] currents = GetCurrents();
            // The tag is the channel index set in FillProperties, applied to a freshly read array.
            return currents[(int)tag];
        }

        private int[] GetCurrents()
        {
            if (OriginalObject.PropertiesRoot.ContainsProperty("Currents"))
            {
                // For these modules the zero entries are dropped, so {5,0,7} becomes {5,7}: two
                // channels, with index 1 reading 7.
                if (OriginalObject.IsKsp300x2())
                {
                    return OriginalObject.PropertiesRoot.GetValue<int[]>("Currents").AsEnumerable().Where(current => current != 0).ToArray();
                }
                return OriginalObject.PropertiesRoot.GetValue<int[]>("Currents");
            }
            return null;
        }

        private string GetSafetyId()
        {
            // The null-conditional operators turn a missing component or description list into a
            // null description. The first description with at least one IFieldBusNode customer is
            // used.
            IFieldBusDescription description =
              OriginalObject?.FieldBusDescriptions?.FirstOrDefault(b => b.GetCustomers(typeof(IFieldBusNode)).Count > 0);

            if (description == null)
                return string.Empty;

            // A new provider is built on each call from the component's DeviceController.
            SafetyIdProvider safetyIdProvider = new SafetyIdProvider(OriginalObject?.DeviceController);

            return safetyIdProvider.GetSafetyId(description);
        }
    }
}
