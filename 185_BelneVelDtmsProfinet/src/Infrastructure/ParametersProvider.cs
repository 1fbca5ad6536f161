/*
 * Builds the parameter categories that the module editor shows for a GSDML submodule, and reads
 * the current values for those categories out of a DTM submodule's stored parameter records. Both
 * public methods sort a submodule into the same three kinds (interface submodule, port submodule,
 * ordinary submodule) and hand it to matching private builders, so each values array lines up row
 * by row and cell by cell with the categories built for that submodule. Interface and port
 * categories are fixed sets built from localized resources. Ordinary categories come from the
 * GSDML parameter records and their Refs, with enumeration lists translated through the GSDML
 * proxy. Enumeration lists and the MAU type list are cached on the instance and reused across
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using BelneVel.CoreUtil.ExtensionMethods;
using global::BelneVel.Dtms.Base.Notifiers;
using global::BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;
using global::BelneVel.Dtms.Profinet.Types;
using global::BelneVel.Dtms.Profinet.UserInterface;
using global::BelneVel.Dtms.Profinet.Xml.Gsdml;
using global::BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using global::BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using global::BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using global::BelneVel.Dtms.Profinet.Xml.Gsdml.Utils;
using global::BelneVel.Dtms.Common.UserInterface;
using global::BelneVel.Dtms.Common.UserInterface.ModuleEditor;
using global::BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using Gsdml = global::BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Infrastructure
{
    /// <summary>
    ///     This class is used to create parameters and parameter catregories for the ModuleEditor.
    ///     The main class is <see cref="ParametersProvider" />.
    /// </summary>
    public class ParametersProvider : Interfaces.IParametersProvider
    {
        /// <summary>
        /// Choices for the hello interval parameter of the start-up category. Entry 2 (100 ms) is
        /// the default both when the parameter is built and when the submodule has no record data,
        /// so reordering this array changes that default in two places.
        /// </summary>
        private static readonly EnumerationValue[] HelloIntervalValues = {
            new EnumerationValue { DisplayText = "30 ms", Value = 30 },
            new EnumerationValue { DisplayText = "50 ms", Value = 50 },
            new EnumerationValue { DisplayText = "100 ms", Value = 100 },
            new EnumerationValue { DisplayText = "300 ms", Value = 300 },
            new EnumerationValue { DisplayText = "500 ms", Value = 500 },
            new EnumerationValue { DisplayText = "1000 ms", Value = 1000 }
        };
        private readonly IGsdmlProxy gsdmlProxy;
        private readonly IDtmMessageNotification messageNotification;
        /// <summary>
        /// Enumeration lists keyed by GSDML Ref. A Ref whose assignments yield no entries is stored
        /// with a null list, so later lookups also return null and the parameter keeps its plain
        /// data type.
        /// </summary>
        private readonly Dictionary<IRef, List<EnumerationValue>> enumerationsValuesCached
            = new Dictionary<IRef, List<EnumerationValue>>();
        /// <summary>
        /// Filled on the first read of MauTypes and reused afterwards.
        /// </summary>
        private EnumerationValue[] mauTypes;

        /// <summary>
        ///     Creates an instance of ParameterProvider.
        ///     Instances are not threadsafe.
        /// </summary>
        /// <param name="gsdmlProxy">
        ///     An instance of <see cref="IGsdmlProxy" />.
        ///     Dependency <c>gsdmlProxy</c>. Not <c>null</c>.
        /// </param>
        /// <param name="dtmMessageNotification">
        ///     An instance of <see cref="IDtmMessageNotification" />.
        ///     Dependency <c>dtmMessageNotification</c>. Not <c>null</c>.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     At least one given parameter is <c>null</c>.
        /// </exception>
        public ParametersProvider(IGsdmlProxy gsdmlProxy, IDtmMessageNotification dtmMessageNotification)
        {
            if(gsdmlProxy == null)
            {
                throw new ArgumentNullException(nameof(gsdmlProxy));
            }
            if(dtmMessageNotification == null)
            {
                throw new ArgumentNullException(nameof(dtmMessageNotification));
            }
            this.gsdmlProxy = gsdmlProxy;
            this.messageNotification = dtmMessageNotification;
        }

        /// <summary>
        ///     Gets a list of parameter categories which apply for the given module.
        /// </summary>
        /// <param name="anySubmoduleItem">
        ///     The module for which the parameter categories should be determined.
        ///     Not <c>null</c>.
        /// </param>
        /// <returns>
        ///     A list of parameter categories which apply for the given module.
        /// </returns>
        public List<ParameterCategory> GetSubmoduleParameterCategories(Gsdml.IAnySubmoduleItemBase anySubmoduleItem)
        {
            List<ParameterCategory> parameterCategories = new List<ParameterCategory>();
            // When parameterization is not allowed, the list comes back empty and no shared-device
            // or other category is offered.
            if(!anySubmoduleItem.IsParameterizationAllowed())
            {
                return parameterCategories;
            }
            // When the access point supports shared device, the shared-device category is always
            // first. The value builders check the same flag to put the full-access row first, so
            // the two arrays stay aligned.
            if(gsdmlProxy.DeviceAccessPointItem.SharedDeviceSupported)
            {
                parameterCategories.Add(CreateSharedDeviceCategory());
            }
            // The interface test runs before the port test, so an item that implements both is
            // handled as an interface submodule.
            Gsdml.IInterfaceSubmoduleItem gsdmlInterfaceSubmoduleItem = anySubmoduleItem as Gsdml.IInterfaceSubmoduleItem;
            Gsdml.IPortSubmoduleItemBase gsdmlPortSubmoduleItem = anySubmoduleItem as Gsdml.IPortSubmoduleItemBase;
            if(gsdmlInterfaceSubmoduleItem != null)
            {
                // Handle interface module
                parameterCategories.AddRange(GetInterfaceSubmoduleParameterCategories(gsdmlInterfaceSubmoduleItem));
            }
            else if(gsdmlPortSubmoduleItem != null)
            {
                // Handle all kinds of port submodules
                parameterCategories.AddRange(GetPortSubmoduleParametersCategories(gsdmlPortSubmoduleItem));
            }
            else
            {
                // Handle "normal" submodules
                parameterCategories.AddRange(GetParameterCategories(anySubmoduleItem));
            }
            return parameterCategories;
        }

        /// <summary>
        ///     Gets parameter values based on the given submodule.
        /// </summary>
        /// <param name="dtmSubmodule">
        ///     The submodule for which the parameter values should be returned.
        /// </param>
        /// <param name="gsdmlSubmodule">
        ///     The corresponding gsdml submodule..
        /// </param>
        /// <param name="parameterCategories">
        ///     Parameter categories which should be used to handle parameter values.
        /// </param>
        /// <returns>
        ///     Arrays of parameter values which applies to the given submodule.
        /// </returns>
        public object[][] GetSubmoduleParameterValues(SubModule dtmSubmodule,
                                                      Gsdml.IAnySubmoduleItemBase gsdmlSubmodule,
                                                      ICollection<ParameterCategory> parameterCategories)
        {
            // Stays null for an interface submodule whose DTM subslot number is not in the set
            // that IsMatchingInterfaceSubslotNumber accepts.
            object[][] values = null;
            // The interface and port branches use this access-point flag, not the category list,
            // to decide whether a leading full-access row is emitted.
            bool sharedDeviceSupported = gsdmlProxy.DeviceAccessPointItem.SharedDeviceSupported;
            ushort submoduleSlotNumber = dtmSubmodule.subSlotNumber;
            Gsdml.IInterfaceSubmoduleItem gsdmlInterfaceSubmodule = gsdmlSubmodule as Gsdml.IInterfaceSubmoduleItem;
            Gsdml.IPortSubmoduleItemBase gsdmlPortSubmodule = gsdmlSubmodule as Gsdml.IPortSubmoduleItemBase;
            if(gsdmlInterfaceSubmodule != null)
            {
                // This test uses the DTM submodule's subslot number. The category builder tests
                // the GSDML item's subslot number instead.
                if(IsMatchingInterfaceSubslotNumber(submoduleSlotNumber))
                {
                    // Handle interface module
                    values = GetInterfaceSubmoduleParameterValues(dtmSubmodule, sharedDeviceSupported);
                }
            }
            else if(gsdmlPortSubmodule != null)
            {
                // Handle all kinds of port submodules
                values = GetPortSubmoduleParameterValues(dtmSubmodule, gsdmlPortSubmodule, sharedDeviceSupported);
            }
            else
            {
                // Handle "normal" submodules
                values = GetParameterValues(dtmSubmodule, parameterCategories, sharedDeviceSupported);
            }
            return values;
        }

        /// <summary>
        /// The first read runs GetMauTypes. Later reads return the same array instance.
        /// </summary>
        private EnumerationValue[] MauTypes => mauTypes ?? (mauTypes = GetMauTypes());

        /// <summary>
        /// Builds one start-up category with four parameters, in this order: prioritized flag,
        /// delay, interval, retry. GetInterfaceSubmoduleParameterValues produces its four values in
        /// the same order. Every parameter is tagged with the given number as record index and an
        /// empty Ref.
        /// </summary>
        private static IEnumerable<ParameterCategory> CreateFsuParameterCategories(ushort recordIndex)
        {
            List<ParameterCategory> result = new List<ParameterCategory>();
            result.Add(new ParameterCategory
            {
                DisplayName = GetLocalizedString("ProfinetDeviceSettings_StartUp"),
                Parameters = new[]
                {
                    new Parameter
                    {
                        Description = GetLocalizedString("ProfinetDeviceSettings_PrioritizedStartUp_Help"),
                        DisplayName = GetLocalizedString("ProfinetDeviceSettings_PrioritizedStartUp"),
                        Type = typeof(bool),
                        DefaultValue = false,
                        ReadOnly = false,
                        Validator = ParameterValidator.Validate,
                        Tag = new ParameterReference(recordIndex, new Ref(), null)
                    },
                    new Parameter
                    {
                        Description = GetLocalizedString("ProfinetDeviceSettings_Delay_Help"),
                        DisplayName = GetLocalizedString("ProfinetDeviceSettings_Delay"),
                        Type = typeof(uint),
                        DefaultValue = (uint)0,
                        ReadOnly = false,
                        Validator = ParameterValidator.Validate,
                        Tag = new ParameterReference(recordIndex, new Ref(), null)
                    },
                    new Parameter
                    {
                        Description = GetLocalizedString("ProfinetDeviceSettings_Interval_Help"),
                        DisplayName = GetLocalizedString("ProfinetDeviceSettings_Interval"),
                        Type = typeof(EnumerationValue),
                        DefaultValue = HelloIntervalValues[2],
                        ReadOnly = false,
                        Validator = ParameterValidator.Validate,
                        Values = HelloIntervalValues,
                        Tag = new ParameterReference(recordIndex, new Ref(), null)
                    },
                    new Parameter
                    {
                        Description = GetLocalizedString("ProfinetDeviceSettings_Retry_Help"),
                        DisplayName = GetLocalizedString("ProfinetDeviceSettings_Retry"),
                        DefaultValue = (byte)15,
                        ReadOnly = false,
                        Type = typeof(byte),
                        Validator = ParameterValidator.Validate,
                        Tag = new ParameterReference(recordIndex, new Ref(), null)
                    }
                }
            });
            return result;
        }

        /// <summary>
        /// The Id "#SharedDevice" is the marker that GetParameterValues uses to emit the
        /// full-access value instead of reading record data. Full access defaults to true.
        /// </summary>
        private static ParameterCategory CreateSharedDeviceCategory()
        {
            return new ParameterCategory
            {
                DisplayName = GetLocalizedString("ProfinetDeviceSettings_SharedDevice"),
                Id = "#SharedDevice",
                Parameters = new[]
                {
                    new Parameter
                    {
                        Description = GetLocalizedString("ProfinetDeviceSettings_SharedDeviceFullAccess_Help"),
                        DisplayName = GetLocalizedString("ProfinetDeviceSettings_SharedDeviceFullAccess"),
                        Type = typeof(bool),
                        DefaultValue = true,
                        Validator = ParameterValidator.Validate,
                        Tag = new ParameterReference(
                                0,
                                new Ref(),
                                null),
                        ReadOnly = false
                    }
                }
            };
        }

        /// <summary>
        /// Uses object.Equals, so the boxed types must match exactly: a byte 3 does not match an
        /// int 3. Returns null when no entry's Content matches.
        /// </summary>
        private static EnumerationValue GetDefaultValue(IEnumerable<EnumerationValue> values, object defaultValue)
        {
            return values.FirstOrDefault(candidate => object.Equals(candidate.Content, defaultValue));
        }

        /// <summary>
        /// Returns one row per category: an optional full-access row, then the four start-up
        /// values. Full access counts as true when it is set, or when it was never specified.
        /// Without the record at index 0x8090, the defaults from CreateFsuParameterCategories are
        /// repeated.
        /// </summary>
        private static object[][] GetInterfaceSubmoduleParameterValues(SubModule dtmSubmodule, bool sharedDeviceSupported)
        {
            object[][] values;
            RecordParamData recordParamData = dtmSubmodule.GetRecordParamData((PnioObjectIndex)0x8090);
            if(sharedDeviceSupported)
            {
                if(recordParamData == null)
                {
                    values = new[]
                        {
                            new object[] { dtmSubmodule.fullAccess || !dtmSubmodule.fullAccessSpecified },
                            new object[] { false, (uint)0, HelloIntervalValues[2], (byte)15 }
                        };
                }
                else
                {
                    // Decodes fixed offsets in the record: a non-zero byte 19 gives the flag,
                    // ReadProfinetInt at 28 gives the delay, ReadProfinetInt at 20 selects the
                    // interval entry, and byte 27 is the retry count. A shorter record throws
                    // IndexOutOfRangeException on these reads.
                    byte[] recordData = recordParamData.recordData;
                    values = new[]
                        {
                            new object[] { dtmSubmodule.fullAccess || !dtmSubmodule.fullAccessSpecified },
                            new object[]
                                {
                                    recordData[19] != 0,
                                    (uint)recordData.ReadProfinetInt(28),
                                    HelloIntervalValues.Get(recordData.ReadProfinetInt(20)),
                                    recordData[27]
                                }
                        };
                }
            }
            else
            {
                // Same layout as the shared-device branch, but without the leading full-access
                // row, matching a category list that has no shared-device category.
                if(recordParamData == null)
                {
                    values = new[]
                        {
                            new object[] { false, (uint)0, HelloIntervalValues[2], (byte)15 }
                        };
                }
                else
                {
                    byte[] recordData = recordParamData.recordData;
                    values = new[]
                        {
                            new object[]
                                {
                                    recordData[19] != 0,
                                    (uint)recordData.ReadProfinetInt(28),
                                    HelloIntervalValues.Get(recordData.ReadProfinetInt(20)),
                                    recordData[27]
                                }
                        };
                }
            }
            return values;
        }

        /// <summary>
        /// The lookup uses the current UI culture. ResourceManager.GetString returns null for a key
        /// it does not find.
        /// </summary>
        private static string GetLocalizedString(string key)
        {
            return Resources.ProfinetWrapperDtmResources.ResourceManager.GetString(key);
        }

        /// <summary>
        /// Builds the full MAU list. An "auto negotiate" entry with Value 0 comes first, and
        /// GetMauTypeValues always keeps it. Each catalog entry follows in catalog order, with the
        /// catalog key as its Value and text shaped as "Speed, Medium (Abbreviation), Fullduplex".
        /// The bracket part is added only when an abbreviation exists, and the last part only for
        /// full duplex.
        /// </summary>
        private static EnumerationValue[] GetMauTypes()
        {
            var result = new List<EnumerationValue>{ new EnumerationValue(){DisplayText="auto negotiate",Value = 0} };
            foreach(KeyValuePair<ushort, MauTypeDescription> mauType in MauTypesCatalog.MauTypes)
            {
                MauTypeDescription mauTypeDescription = mauType.Value;
                StringBuilder displayText = new StringBuilder(mauTypeDescription.Speed);
                displayText.Append(", ");
                displayText.Append(mauTypeDescription.Medium);
                if(mauTypeDescription.Abbreviation != null)
                {
                    displayText.Append(" (");
                    displayText.Append(mauTypeDescription.Abbreviation);
                    displayText.Append(")");
                }
                if(mauTypeDescription.FullDuplex)
                {
                    displayText.Append(", Fullduplex");
                }
                result.Add(new EnumerationValue { Value = mauType.Key, DisplayText = displayText.ToString() });
            }
            return result.ToArray();
        }

        /// <summary>
        /// Produces one row per category, in the given order, with one cell per parameter. A cell
        /// stays null when its parameter has no ParameterReference tag or the submodule holds no
        /// record at that index. Enumeration parameters are decoded with ParseEnumerationValue
        /// against the parameter's Values list, and all others with ParseObject, using the Ref to
        /// locate the data.
        /// </summary>
        private static object[][] GetParameterValues(SubModule dtmSubmodule,
                                                     ICollection<ParameterCategory> parameterCategories,
                                                     bool sharedDeviceSupported)
        {
            int index = 0;
            // Sized for every category. When the shared-device category is present but the access
            // point does not support it, that category produces no row and the trailing slot stays
            // null.
            object[][] values = new object[parameterCategories.Count][];
            foreach(ParameterCategory parameterCategory in parameterCategories)
            {
                if(parameterCategory.Id == "#SharedDevice")
                {
                    if(sharedDeviceSupported)
                    {
                        // The row index only advances when a row is written here. The continue
                        // below skips the record-based decoding for this category.
                        values[index++] = new object[] { dtmSubmodule.fullAccess || !dtmSubmodule.fullAccessSpecified };
                    }
                    continue;
                }
                int innerIndex = 0;
                object[] innerValues = new object[parameterCategory.Parameters.Length];
                foreach(Parameter parameter in parameterCategory.Parameters)
                {
                    ParameterReference parameterReference = parameter.Tag as ParameterReference;
                    object value = null;
                    if(parameterReference != null)
                    {
                        RecordParamData recordParamData = dtmSubmodule.GetRecordParamData(parameterReference.RecordIndex);
                        if(recordParamData != null)
                        {
                            byte[] recordData = recordParamData.recordData;
                            value = parameter.Type == typeof(EnumerationValue)
                                        ? recordData.ParseEnumerationValue(parameter.Values, parameterReference.Reference)
                                        : recordData.ParseObject(parameter.Type, parameterReference.Reference);
                        }
                    }
                    innerValues[innerIndex++] = value;
                }
                values[index++] = innerValues;
            }
            return values;
        }

        /// <summary>
        /// Returns true only for the listed subslot numbers. Any other value, such as 0x8001,
        /// returns false.
        /// </summary>
        private static bool IsMatchingInterfaceSubslotNumber(ushort subslotNumber)
        {
            switch(subslotNumber)
            {
                case 0x8000: // PDEV PRM interface submodule
                case 0x8100: // Basemode
                case 0x8200: // redundant_basemode
                case 0x8300: // mix_basemode
                case 0x8400: // default_ir_submodule_rt_class_2
                case 0x8500: // default_ir_submodule_rt_class_1
                case 0x8600: // default_ir_submodule_rt_class_12
                case 0x8700: // default_irt_submodule_5ms
                case 0x8800: // default_irt_submodule_2ms
                case 0x8900: // default_irt_submodule_1ms
                case 0x8A00: // irt_submodule_500us
                case 0x8B00: // irt_submodule_250us
                case 0x8C00: // irt_submodule_125us
                case 0x8D00: // default_ir_phy_less_device
                case 0x8F00:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// An iterator, so nothing runs until the caller enumerates it. It yields nothing when the
        /// value item or its assignments are missing or empty. Each assignment's Content is
        /// converted to the data type's CLR type; Bit content is first parsed as an int. Content
        /// that cannot be parsed throws.
        /// </summary>
        private IEnumerable<EnumerationValue> CreateEnumerationValues(IValueItem valueDescription,
                                                                      ProfinetDataType profinetDataType,
                                                                      Range<double> valueAllowedValues)
        {
            if(valueDescription?.Assignments == null)
            {
                yield break;
            }
            if(valueDescription.Assignments.Length == 0)
            {
                yield break;
            }
            int index = 0;
            foreach(IAssign assign in valueDescription.Assignments)
            {
                object value = Convert.ChangeType(
                    profinetDataType == ProfinetDataType.Bit ? int.Parse(assign.Content) : assign.Content,
                    profinetDataType.ToType());
                // Assignments that fail the range check are skipped. Value counts only the kept
                // entries: if the first of three assignments is rejected, the other two get Value
                // 0 and 1.
                if(valueAllowedValues != null)
                {
                    if(!valueAllowedValues.IsDoubleValueInDoubleRange(value))
                    {
                        continue;
                    }
                }
                yield return new EnumerationValue
                    {
                        DisplayText = gsdmlProxy.TranslateGsdmlText(assign.TextId),
                        Value = index++,
                        Content = value
                    };
            }
        }

        /// <summary>
        /// Only visible Refs become parameters, so the parameter array can be shorter than
        /// dataItem.Refs. The Tag keeps the record index, the Ref and the value item, and
        /// GetParameterValues later uses them to find the parameter's bytes.
        /// </summary>
        private Parameter[] CreateParameters(IParameterRecordDataItem dataItem)
        {
            List<Parameter> parameters = new List<Parameter>();
            foreach(IRef @ref in dataItem.Refs)
            {
                if(@ref.Visible)
                {
                    Type parameterType = @ref.DataType.ToType();
                    object defaultValue = @ref.DefaultValue;
                    IValueItem valueDescription = gsdmlProxy.GetValueItem(@ref.ValueItemTarget);
                    List<EnumerationValue> values = GetEnumerationValues(
                        this.enumerationsValuesCached, valueDescription, @ref);
                    // When the Ref has an enumeration list, the parameter becomes an
                    // EnumerationValue. Its default is replaced by the matching entry, which is
                    // null when no entry's Content equals the GSDML default.
                    if(values != null)
                    {
                        parameterType = typeof(EnumerationValue);
                        if(@ref.DefaultValue != null)
                        {
                            defaultValue = GetDefaultValue(values, @ref.DefaultValue);
                        }
                    }
                    var parameter = new Parameter
                        {
                            Description = GetParameterDescriptionText(valueDescription),
                            DisplayName = gsdmlProxy.TranslateGsdmlText(@ref.TextId),
                            Type = parameterType,
                            ReadOnly = !@ref.Changeable,
                            DefaultValue = defaultValue,
                            Values = values,
                            Validator = ParameterValidator.Validate,
                            Tag = new ParameterReference(dataItem.Index, @ref, valueDescription)
                        };
                    // The stepper is built from the finished parameter, so all other properties
                    // must be set before this point. Its nearest-neighbour method becomes the
                    // parameter's resolution callback.
                    var resolutionStepper = new ResolutionStepper(parameter, this.messageNotification);
                    parameter.ResolutionStepper = resolutionStepper.GetNearestNeighbourDiscreteValue;
                    parameters.Add(parameter);
                }
            }
            return parameters.ToArray();
        }

        /// <summary>
        /// Returns null, without caching, when there is no value item. Otherwise the list is built
        /// once per Ref and then served from the dictionary, including the null stored for an empty
        /// result.
        /// </summary>
        private List<EnumerationValue> GetEnumerationValues(
            IDictionary<IRef, List<EnumerationValue>> enumerationsValues, IValueItem valueDescription, IRef value)
        {
            if(valueDescription == null)
            {
                return null;
            }
            if(!enumerationsValues.ContainsKey(value))
            {
                var enumerationValues = CreateEnumerationValues(valueDescription, value.DataType, value.AllowedValues)
                    .ToList();
                enumerationsValues.Add(value, enumerationValues.Any() ? enumerationValues : null);
            }
            return enumerationsValues[value];
        }

        private IEnumerable<ParameterCategory> GetInterfaceSubmoduleParameterCategories(
            Gsdml.IInterfaceSubmoduleItem interfaceSubmoduleItem)
        {
            List<ParameterCategory> result = new List<ParameterCategory>();
            // Unaccepted subslot numbers give an empty list, so such an interface submodule offers
            // at most the shared-device category.
            if(IsMatchingInterfaceSubslotNumber(interfaceSubmoduleItem.SubslotNumber))
            {
                result.AddRange(CreateFsuParameterCategories(interfaceSubmoduleItem.SubslotNumber));
            }
            return result;
        }

        /// <summary>
        /// Filters MauTypes while keeping catalog order, and always keeps the auto-negotiate entry.
        /// When the GSDML item lists MAU types, catalog entries whose key appears in that list are
        /// kept. Otherwise exactly one catalog entry is added, chosen from MauType: key 18 for
        /// FiberOptics, key 16 for every other value.
        /// </summary>
        private List<EnumerationValue> GetMauTypeValues(Gsdml.IPortSubmoduleItemBase portSubmoduleItem)
        {
            List<EnumerationValue> mauTypeValues = new List<EnumerationValue>();
            MauTypes.ForEach(
                    candidate =>
                            {
                                bool add = candidate.Value == 0;
                                if(!add)
                                {
                                    if(portSubmoduleItem.MauTypes == null)
                                    {
                                        switch(portSubmoduleItem.MauType)
                                        {
                                            case MauType.FiberOptics:
                                            {
                                                add = candidate.Value == 18;
                                                break;
                                            }
                                            case MauType.Cable1000BASEXFD:
                                            case MauType.Cable1000BASELXFD:
                                            case MauType.Cable1000BASESXFD:
                                            case MauType.Cable1000BASECXFD:
                                            case MauType.Cable1000BASETXFD:
                                            case MauType.Cable10GBASELR:
                                            case MauType.Cable10GBASEER:
                                            {
                                                add = candidate.Value == 16;
                                                break;
                                            }
                                            default:
                                            {
                                                add = candidate.Value == 16;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        EnumerationValue localCandidate = candidate;
                                        add = portSubmoduleItem.MauTypes.Values.Any(current => current == localCandidate.Value);
                                    }
                                }
                                if(add)
                                {
                                    mauTypeValues.Add(candidate);
                                }
                            });
            return mauTypeValues;
        }

        /// <summary>
        /// A single-parameter category with Id "#MediaAccessUnit". Its default is MauTypes[0], the
        /// auto-negotiate entry, and only the filtered list is offered as choices.
        /// </summary>
        private ParameterCategory GetMediaAccessUnitParameterCategory(List<EnumerationValue> mauTypeValues)
        {
            ParameterCategory result = new ParameterCategory
                {
                    DisplayName = GetLocalizedString("ProfinetDeviceSettings_MediaAccessUnit"),
                    Id = "#MediaAccessUnit",
                    Parameters =
                        new[]
                            {
                                new Parameter
                                    {
                                        Description = GetLocalizedString("ProfinetDeviceSettings_MauType_Help"),
                                        DisplayName = GetLocalizedString("ProfinetDeviceSettings_MauType"),
                                        DefaultValue = MauTypes[0],
                                        Type = typeof(EnumerationValue),
                                        ReadOnly = false,
                                        Validator = ParameterValidator.Validate,
                                        Values = mauTypeValues.ToArray()
                                    }
                            }
                };
            return result;
        }

        /// <summary>
        /// Creates one category per parameter record that has Refs. The Id is the record index as
        /// an invariant string, or "0" when no index is specified. The Tag holds the record item. A
        /// null RecordDataList yields no categories.
        /// </summary>
        private IEnumerable<ParameterCategory> GetParameterCategories(Gsdml.IAnySubmoduleItemBase anySubmoduleItem)
        {
            var result = new List<ParameterCategory>();
            if(anySubmoduleItem.RecordDataList != null)
            {
                foreach(var parameterRecordDataItem in
                    anySubmoduleItem.RecordDataList.ParameterRecordItems.Where(r => r.Refs != null))
                {
                    ParameterCategory parameterCategory = new ParameterCategory
                        {
                            DisplayName = gsdmlProxy.TranslateGsdmlText(parameterRecordDataItem.Name.TextId)
                        };
                    parameterCategory.Id = (parameterRecordDataItem.IndexSpecified
                        ? parameterRecordDataItem.Index
                        : 0).ToString(CultureInfo.InvariantCulture);
                    parameterCategory.Tag = parameterRecordDataItem;
                    parameterCategory.Parameters = CreateParameters(parameterRecordDataItem);
                    result.Add(parameterCategory);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null when there is no value item or it has no help text. Otherwise returns the
        /// translated help text.
        /// </summary>
        private string GetParameterDescriptionText(IValueItem value)
        {
            if(value == null)
            {
                return null;
            }
            if(value.Help == null)
            {
                return null;
            }
            return gsdmlProxy.TranslateGsdmlText(value.Help.TextId);
        }

        /// <summary>
        /// Reads the record at index 0x802F. ReadProfinetShort at offset 20 gives the MAU type, and
        /// 0 is used when the record is absent. That number is passed to Get on the filtered list.
        /// The rows are an optional full-access row followed by the MAU row, matching the
        /// categories built for the port.
        /// </summary>
        private object[][] GetPortSubmoduleParameterValues(
            SubModule dtmSubmodule, Gsdml.IPortSubmoduleItemBase gsdmlPortSubmodule, bool sharedDeviceSupported)
        {
            List<EnumerationValue> mauTypeValues = GetMauTypeValues(gsdmlPortSubmodule);
            object[][] values;
            RecordParamData recordParamData = dtmSubmodule.GetRecordParamData(0x802F);
            int mauType = recordParamData != null ? recordParamData.recordData.ReadProfinetShort(20) : 0;
            EnumerationValue mauTypeValue = mauTypeValues.Get(mauType);
            if(sharedDeviceSupported)
            {
                values = new[]
                    {
                        new object[] { dtmSubmodule.fullAccess || !dtmSubmodule.fullAccessSpecified },
                        new object[] { mauTypeValue }
                    };
            }
            else
            {
                values = new[]
                    {
                        new object[] { mauTypeValue }
                    };
            }
            return values;
        }

        /// <summary>
        /// Only the MAU category is returned here. GetSubmoduleParameterCategories adds the
        /// shared-device category before it.
        /// </summary>
        private IEnumerable<ParameterCategory> GetPortSubmoduleParametersCategories(Gsdml.IPortSubmoduleItemBase portSubmoduleItem)
        {
            return new List<ParameterCategory>
                {
                    GetMediaAccessUnitParameterCategory(GetMauTypeValues(portSubmoduleItem))
                };
        }
    }
}
