/*
 * Walks a safety-config object graph by reflection and collects the value-data entries it reaches,
 * keyed by Id, as typed IConvertible values. Read and ReadAll both start the same recursive walk
 * from the parent object. InitProperties chooses which properties to read, and
 * InitTypedValueDictionary recurses through nested parameter data objects and collections.
 * ConvertValueToTypedValue turns each entry into a typed value with help from the parameter info
 * repository. The dictionary and the visited list persist for the lifetime of the reader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Repositories;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.ParameterValue
{
    public class ValueDataReflectionReader : IDataReader<IConvertible>
    {
        private readonly object parentObjectInSafetyConfig;
        private readonly IRepository<IParameterInfo> parameterInfos;
        private readonly Dictionary<string, IConvertible> allTypedValue = new Dictionary<string, IConvertible>();
        /// <summary>
        /// Holds the visited objects. The first Read or ReadAll fills the dictionary,
        /// and later calls return at once with the same content.
        /// </summary>
        private readonly IList<object> alreadyReflected = new List<object>();
        private readonly IList<object> notReflected = new List<object>();

        /// <summary>
        /// Both arguments are required; passing null for either throws ArgumentNullException.
        /// </summary>
        public ValueDataReflectionReader(object parentObjectInSafetyConfig, IRepository<IParameterInfo> parameterInfos)
        {
            this.parentObjectInSafetyConfig = parentObjectInSafetyConfig ??
                                              throw new ArgumentNullException(@"parentObjectInSafetyConfig");
            this.parameterInfos = parameterInfos ?? throw new ArgumentNullException(@"parameterInfos");
        }

        /// <summary>
        /// Throws KeyNotFoundException when dataId was not collected. Because the walk happens once
        /// per reader, values edited on the objects after the first call are not picked up.
        /// </summary>
        public IConvertible Read(string dataId)
        {
            InitTypedValueDictionary(parentObjectInSafetyConfig);
            return allTypedValue[dataId];
        }

        /// <summary>
        /// Returns the reader's own dictionary instance, so any change a caller makes to it also
        /// affects later Read results.
        /// </summary>
        public Dictionary<string, IConvertible> ReadAll()
        {
            InitTypedValueDictionary(parentObjectInSafetyConfig);
            return allTypedValue;
        }

        /// <summary>
        /// Safety-id entries return their value without a repository lookup. For every other entry,
        /// the lookup runs before the type switch, and DataType matters only for uint: with
        /// DataType bool, 1 becomes true and any other number becomes false (2 gives false). int
        /// and double values pass through unchanged; any other value type throws
        /// NotSupportedException.
        /// </summary>
        private IConvertible ConvertValueToTypedValue(IValueData value)
        {
            if (value is ISafetyIdValueData withSafetyId)
            {
                return withSafetyId.Value;
            }

            var parameterInfo = parameterInfos.Get(value.Id);
            var parameterDataType = parameterInfo.DataType;
            switch (value)
            {
                case ITypedValueData<uint> valueData:
                    if (parameterDataType == typeof(bool))
                    {
                        return valueData.Value == 1;
                    }

                    return valueData.Value;
                case ITypedValueData<int> valueData:
                    return valueData.Value;
                case ITypedValueData<double> valueData:
                    return valueData.Value;
                default:
                    throw new NotSupportedException("Type of value data is not supported!");
            }
        }

        /// <summary>
        /// Keeps public properties that are not indexers and whose type's namespace starts with
        /// BelneVel or System.Collections, which also covers the generic and ObjectModel
        /// collections, minus the excluded names. Properties of types such as string, int or double
        /// are dropped because their namespace is System, and types with no namespace are skipped.
        /// </summary>
        private List<PropertyInfo> InitProperties(object safetyConfigData)
        {
            PropertyInfo[] allProperties = safetyConfigData.GetType().GetProperties();
            List<PropertyInfo> propertyInfos = new List<PropertyInfo>(allProperties.Length);

            IList<string> excludedProperties = new List<string>
            {
                // the following parameter data classes are not relevant for PLC data
                "ProjectName",
                "NameValue",

                // the following parameter data classes must not be exported for code generation from PSContext in order to work
                "CipSafetySnnInputMethod", "CipSafetyIpAddress",
                "CipSafetySnnDate", "CipSafetySnnTime"
            };

            foreach (var propertyInfo in allProperties)
            {
                // Indexers are skipped because GetValue without index arguments fails on them.
                if (propertyInfo.GetIndexParameters().Length == 0)
                {
                    var nameSpace = propertyInfo.PropertyType.Namespace;
                    if (nameSpace != null)
                    {
                        if (nameSpace.StartsWith("BelneVel") || nameSpace.StartsWith("System.Collections"))
                        {
                            if (!excludedProperties.Contains(propertyInfo.Name))
                            {
                                propertyInfos.Add(propertyInfo);
                            }
                        }
                    }
                }
            }

            return propertyInfos;
        }

        private void InitTypedValueDictionary(object anyObjectInSafetyConfig)
        {
            // An object instance that was already seen is not walked again, which also stops
            // cycles.
            if (alreadyReflected.Any((o) => ReferenceEquals(o, anyObjectInSafetyConfig)))
            {
                notReflected.Add(anyObjectInSafetyConfig);
                return;
            }

            alreadyReflected.Add(anyObjectInSafetyConfig);

            // A property value may be null; null matches none of the later type filters and is
            // ignored.
            var allProperties = InitProperties(anyObjectInSafetyConfig)
                .Select((p) => p.GetValue(anyObjectInSafetyConfig, null)).ToList();
            // On a duplicate Id the last write wins. Direct values are written first, then nested
            // objects are walked, then list entries are written, so a list entry at this level
            // overrides an entry with the same Id from a nested object.
            foreach (var valueProperty in allProperties.OfType<IValueData>())
            {
                allTypedValue[valueProperty.Id] = ConvertValueToTypedValue(valueProperty);
            }

            var notValueProperties = allProperties.Where((vd) => !(vd is IValueData)).ToList();

            // Collections are left out here, so a list that is also a parameter data object is
            // handled only through its elements below.
            foreach (var parameterDataObject in notValueProperties
                .Where((to) => !(to is IEnumerable))
                .OfType<IParameterDataObject>())
            {
                InitTypedValueDictionary(parameterDataObject);
            }

            var enumerables = notValueProperties.OfType<IEnumerable>().ToList();

            // Parameter data objects found in any collected collection go through the same visited
            // check, so an object shared by two lists is read only once.
            foreach (var listObject in enumerables.SelectMany((x) => x.OfType<IParameterDataObject>()).ToList())
            {
                InitTypedValueDictionary(listObject);
            }

            foreach (var listObject in enumerables.SelectMany((x) => x.OfType<IValueData>()))
            {
                allTypedValue[listObject.Id] = ConvertValueToTypedValue(listObject);
            }
        }
    }
}
