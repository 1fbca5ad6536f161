using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.Technology.InlineFormGeneration.Attributes;
using BelneVel.Common.Technology.Krl.Attributes;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.Krl;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Serialization;
using BoolAttribute = BelneVel.Common.Technology.InlineFormGeneration.Attributes.BoolAttribute;
using DefaultValueAttribute = BelneVel.Common.Technology.InlineFormGeneration.Attributes.DefaultValueAttribute;
using MinAttribute = BelneVel.Common.Technology.InlineFormGeneration.Attributes.MinAttribute;
using StepAttribute = BelneVel.Common.Technology.InlineFormGeneration.Attributes.StepAttribute;
using StringAttribute = BelneVel.Common.Technology.InlineFormGeneration.Attributes.StringAttribute;
using ValueAttribute = BelneVel.Common.Technology.InlineFormGeneration.Attributes.ValueAttribute;

namespace BelneVel.Common.Technology.Krl
{
    /// <summary>
    /// A base class for structures specified by KRL.
    /// </summary>
    public abstract partial class GenericStructure
    {
        /// <summary>
        /// Names recorded by AddChangedProperty; duplicates are kept and nothing here ever removes
        /// an entry.
        /// </summary>
        private readonly List<string> changedProperties;
        private readonly ConfigurationAccess configurationAccess;

        /// <summary>
        /// Name of the structure in the DAT file.
        /// </summary>
        public abstract string VariableName { get; }

        /// <summary>
        /// If this structure was initialised from parameters, it will be <code>True</code>. Default value is
        /// <code>False</code>.
        /// </summary>
        public bool IsInitialised { get; private set; }

        /// <summary>
        /// Every public property with a DefaultValue attribute is assigned its default during
        /// construction, so derived types see defaults before any Init call runs.
        /// </summary>
        protected GenericStructure(ConfigurationAccess configurationAccess)
        {
            this.configurationAccess = configurationAccess;
            this.changedProperties = new List<string>();

            // GetProperties returns members of derived types too, so defaults declared on
            // subclasses are applied here as well.
            var properties = GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.IsDecoratedWithAttribute<DefaultValueAttribute>());

            foreach (var propertyInfo in properties)
            {
                SetDefaultValue(propertyInfo);
            }
        }

        /// <summary>
        /// Initialise the member properties of this sturct from a <see cref="KrlModel"/>.
        /// </summary>
        /// <param name="model">The model containing KRL data.</param>
        public void InitFromKrlModel(KrlModel model)
        {
            using (new MiniProfiler())
            {
                var values = GetKrlValuesFromKrlParser(model);
                Initialize(values);
            }
        }

        /// <summary>
        /// Initialise the member properties of this struct from parameters of a module and from
        /// <see cref="GlobalCache"/>. The first found value will be taken.
        /// </summary>
        /// <param name="moduleParameters"></param>
        /// <param name="globalCache"></param>
        public void InitFromModuleParasAndGlobalCache(ModuleParameters moduleParameters, GlobalCache globalCache)
        {
            InitFromModuleParasAndGlobalCache(string.Empty, moduleParameters, globalCache);
        }

        /// <summary>
        /// Save the member properties of this structure to module parameters and the global cache.
        /// </summary>
        /// <param name="moduleParameters">The parameters of a module.</param>
        /// <param name="globalCache">The global cache.</param>
        public void SaveToGlobalAndLocalModuleParameters(ModuleParameters moduleParameters, GlobalCache globalCache)
        {
            SaveToGlobalAndLocalModuleParameters(string.Empty, moduleParameters, globalCache);
        }

        /// <summary>
        /// Initialise the member properties of this struct from parameters of a module and from
        /// <see cref="GlobalCache"/>. The first found value will be taken.
        /// </summary>
        /// <param name="uniqueIdentifier">An identifier which will be added to the ValueNamePrefix. Used to create
        /// unique identifiers for identical operations.</param>
        /// <param name="moduleParameters"></param>
        /// <param name="globalCache"></param>
        public void InitFromModuleParasAndGlobalCache(string uniqueIdentifier, ModuleParameters moduleParameters,
            GlobalCache globalCache)
        {
            using (new MiniProfiler())
            {
                var values = GetKrlValuesFromModuleParasOrGlobalCache(uniqueIdentifier, moduleParameters, globalCache);
                Initialize(values);
            }
        }

        /// <summary>
        /// Save the member properties of this structure to module parameters and the global cache.
        /// </summary>
        /// <param name="uniqueIdentifier">An identifier which will be added to the ValueNamePrefix. Used to create
        /// unique identifiers for identical operations.</param>
        /// <param name="moduleParameters">The parameters of a module.</param>
        /// <param name="globalCache">The global cache.</param>
        public void SaveToGlobalAndLocalModuleParameters(string uniqueIdentifier, ModuleParameters moduleParameters,
            GlobalCache globalCache)
        {
            // A type-level prefix is required even when every property brings its own, because it
            // is the fallback for properties whose declaring type has none.
            var valueNamePrefix = GetValueNamePrefix();

            if (valueNamePrefix == null)
            {
                throw new InvalidOperationException(
                    $"The structure must supply a {nameof(ValueNamePrefixAttribute)} when using SaveTo- or " +
                    $"InitFromModuleParasOrGlobalCache.");
            }

            var properties = GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public);

            foreach (var propertyInfo in properties)
            {
                // A property declared on a type with its own prefix keeps that prefix, so
                // inherited members are stored under the base type's prefix rather than the
                // derived one.
                var curValueNamePrefix = GetValueNamePrefix(propertyInfo) ?? valueNamePrefix;

                var krlNameOfProperty = GetKrlName(propertyInfo);

                // The identifier is appended straight onto the prefix with no separator, e.g.
                // prefix "Weld" and id "2" give "Weld2.speed".
                curValueNamePrefix += uniqueIdentifier;

                var isKrlEntryAttribute = propertyInfo.GetAttribute<IsKrlEntryAttribute>();

                if (isKrlEntryAttribute == null)
                {
                    continue;
                }

                var dontSaveInModuleParametersAttribute =
                    propertyInfo.GetAttribute<DontSaveInModuleParametersAttribute>();
                // The attribute alone is not enough to skip; its Value must also be true.
                bool dontSaveInModuleParameters = dontSaveInModuleParametersAttribute != null &&
                                                  dontSaveInModuleParametersAttribute.Value;

                if (dontSaveInModuleParameters)
                {
                    continue;
                }

                // When KrlValueProperty is set, the stored text comes from that other property,
                // while the key still uses this property's KRL name.
                var containerProperty = propertyInfo;

                if (isKrlEntryAttribute.KrlValueProperty != null)
                {
                    containerProperty = GetType().GetProperty(isKrlEntryAttribute.KrlValueProperty);

                    if (containerProperty == null)
                    {
                        throw new InvalidOperationException(
                            $"The KRL value property '{isKrlEntryAttribute.KrlValueProperty}' could not be found on " +
                            $"type '{GetType()}'.");
                    }
                }

                object oObj = containerProperty.GetValue(this, null);
                // Null values are skipped, so an earlier stored entry for this key keeps its old
                // content instead of being cleared.
                if (oObj == null)
                {
                    continue;
                }
                // Invariant culture keeps decimal points as '.', matching what ConvertTo reads
                // back in Initialize.
                var propertyValue = Convert.ToString(oObj, CultureInfo.InvariantCulture);

                krlNameOfProperty = UnifiyIdentifier(krlNameOfProperty, curValueNamePrefix);

                // Both stores get the same key and value; GetKrlValuesFromModuleParasOrGlobalCache
                // reads the module parameters first and the cache only as a fallback.
                moduleParameters.AddOrChangeWithEncode(krlNameOfProperty, propertyValue);
                globalCache.AddOrChange(krlNameOfProperty, propertyValue);
            }
        }

        /// <summary>
        /// Save the member properties of this structure to a <see cref="InlineFormParameters"/> collection.
        /// </summary>
        /// <param name="parameters">The parameters instance.</param>
        public void SaveToParameters(InlineFormParameters parameters)
        {
            // Unlike the module-parameter save, no per-property prefix, unique identifier or
            // DontSaveInModuleParameters check is applied here, so every KRL entry is written
            // under the type-level prefix.
            var valueNamePrefix = GetValueNamePrefix();

            if (valueNamePrefix == null)
            {
                throw new InvalidOperationException(
                    $"The structure must supply a {nameof(ValueNamePrefixAttribute)} when using SaveTo- or " +
                    $"InitFromModuleParasOrGlobalCache.");
            }

            var properties = GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public);

            foreach (var propertyInfo in properties)
            {
                var krlNameOfProperty = GetKrlName(propertyInfo);

                var isKrlEntryAttribute = propertyInfo.GetAttribute<IsKrlEntryAttribute>();

                if (isKrlEntryAttribute == null)
                {
                    continue;
                }
                var containerProperty = propertyInfo;

                if (isKrlEntryAttribute.KrlValueProperty != null)
                {
                    containerProperty = GetType().GetProperty(isKrlEntryAttribute.KrlValueProperty);

                    if (containerProperty == null)
                    {
                        throw new InvalidOperationException(
                            $"The KRL value property '{isKrlEntryAttribute.KrlValueProperty}' could not be found on " +
                            $"type '{GetType()}'.");
                    }
                }

                object oObj = containerProperty.GetValue(this, null);
                if (oObj == null)
                {
                    continue;
                }
                var propertyValue = Convert.ToString(oObj, CultureInfo.InvariantCulture);

                krlNameOfProperty = UnifiyIdentifier(krlNameOfProperty, valueNamePrefix);

                // Keys take the form "prefix.krlname" with the KRL name lower-cased by GetKrlName.
                parameters.AddOrChangeWithEncode(krlNameOfProperty, propertyValue);
            }
        }

        /// <summary>
        /// Initialise the member properties of this struct from a <see cref="InlineFormParameters"/> instance.
        /// </summary>
        /// <param name="parameters">An <see cref="InlineFormParameters"/> instance containing values for member
        /// properties.</param>
        public void InitFromParameters(InlineFormParameters parameters)
        {
            using (new MiniProfiler())
            {
                var values = GetKrlValuesFromParameters(parameters);
                Initialize(values);
            }
        }

        /// <summary>
        /// Initialise the member properties of this struct from a <see cref="VariableProvider"/>.
        /// </summary>
        /// <param name="variableProvider">The <see cref="VariableProvider"/> instance.</param>
        public void InitFromVariablesProvider(VariableProvider variableProvider)
        {
            var values = GetKrlValuesFromVariablesProvider(variableProvider);
            Initialize(values);
        }

        /// <summary>
        /// Initialise the member properties of this struct from a string.
        /// </summary>
        /// <param name="variableValue">The string.</param>
        public void InitFromString(string variableValue)
        {
            var values = GetKrlValuesFromString(variableValue);
            Initialize(values);
        }

        /// <summary>
        /// Update the member properties from a <see cref="InlineFormParameters"/> instance.
        /// </summary>
        /// <param name="parameters">The instance of <see cref="InlineFormParameters"/>.</param>
        public void UpdateFromParameters(InlineFormParameters parameters)
        {
            // Matching here is by field name (ParameterId or property name), not by the prefixed
            // KRL name used in SaveToParameters.
            var properties =
                GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

            foreach (var propertyInfo in properties)
            {
                var fieldName = GetFieldName(propertyInfo);

                if (!parameters.ContainsKey(fieldName))
                {
                    continue;
                }

                // Convert.ChangeType uses the current culture and throws when the parameter text
                // cannot be converted to the property type; it is not wrapped in a change record.
                propertyInfo.SetValue(this, Convert.ChangeType(parameters[fieldName], propertyInfo.PropertyType), null);
            }
        }

        /// <summary>
        /// Checks whether the <see cref="InlineFormParameters"/> contains properties which this structure is
        /// mapping.
        /// </summary>
        /// <param name="parameters">The instance of <see cref="InlineFormParameters"/>.</param>
        public bool ParametersAreRelevant(InlineFormParameters parameters)
        {
            var properties =
                GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

            foreach (var propertyInfo in properties)
            {
                var fieldName = GetFieldName(propertyInfo);

                if (!parameters.ContainsKey(fieldName))
                {
                    continue;
                }

                // True on the first match; an empty parameter set or no overlapping field names
                // gives false.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determine the field name of a property, i.e. the name of its counterpart in inline forms.
        /// </summary>
        /// <param name="propertyInfo">The property to get a field name for.</param>
        internal static string GetFieldName(PropertyInfo propertyInfo)
        {
            var propertyFieldName = propertyInfo.Name;

            // A ParameterId attribute replaces the property name entirely, with no case change.
            var parameterIdAttribute = propertyInfo.GetAttribute<ParameterIdAttribute>();
            if (parameterIdAttribute != null)
            {
                propertyFieldName = parameterIdAttribute.Value;
            }

            return propertyFieldName;
        }

        /// <summary>
        /// Get a value from an attribute which is derived from <see cref="StringAttribute"/>.
        /// </summary>
        /// <typeparam name="T">The type of the attribute.</typeparam>
        /// <param name="propertyInfo">The property on which the attribute was applied.</param>
        /// <param name="defaultValue">A default value which will be returned, when the attribute is missing.</param>
        internal static string GetValueFromAttribute<T>(PropertyInfo propertyInfo, string defaultValue) where T : StringAttribute
        {
            var value = defaultValue;

            // The inherit flag is false, so attributes applied only to an overridden base property
            // are not seen.
            var attributes = propertyInfo.GetCustomAttributes(typeof(T), false);
            var attribute = (attributes.FirstOrDefault() as T);
            if (attribute != null)
            {
                value = attribute.Value;
            }

            return value;
        }

        /// <summary>
        /// Get a value from an attribute which is derived from <see cref="BoolAttribute"/>.
        /// </summary>
        /// <typeparam name="T">The type of the attribute.</typeparam>
        /// <param name="propertyInfo">The property on which the attribute was applied.</param>
        /// <param name="defaultValue">A default value which will be returned, when the attribute is missing.</param>
        internal static bool GetValueFromAttribute<T>(PropertyInfo propertyInfo, bool defaultValue) where T : BoolAttribute
        {
            var value = defaultValue;

            var attributes = propertyInfo.GetCustomAttributes(typeof(T), false);
            var attribute = (attributes.FirstOrDefault() as T);
            if (attribute != null)
            {
                value = attribute.Value;
            }

            return value;
        }

        /// <summary>
        /// Get a value from an attribute which is derived from <see cref="ValueAttribute"/>.
        /// </summary>
        /// <typeparam name="T">The type of the attribute.</typeparam>
        /// <param name="propertyInfo">The property on which the attribute was applied.</param>
        /// <param name="defaultValue">A default value which will be returned, when the attribute is missing.</param>
        internal static double GetValueFromAttribute<T>(PropertyInfo propertyInfo, double defaultValue) where T : ValueAttribute
        {
            var value = defaultValue;

            var attributes = propertyInfo.GetCustomAttributes(typeof(T), false);
            var attribute = (attributes.FirstOrDefault() as T);
            if (attribute != null)
            {
                // The explicit cast to double turns whatever numeric Value the attribute holds
                // into the double these display limits use.
                value = (double)attribute.Value;
            }

            return value;
        }

        /// <summary>
        /// Mark a property as changed by adding it's name to a list of all changed properties.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        internal void AddChangedProperty(string propertyName)
        {
            changedProperties.Add(propertyName);
        }

        /// <summary>
        /// Checks whether a property is marked as changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns><code>True</code> when the property is marked as changes, <code>False</code> otherwise.</returns>
        public bool IsPropertyChanged(string propertyName)
        {
            return changedProperties.Contains(propertyName);
        }

        /// <summary>
        /// Get all properties which are marked to be shown in a list of parameters, ordered by the custom order
        /// in which the properties were declared.
        /// </summary>
        internal IEnumerable<KeyValuePair<IsVisibleInParaListAttribute, PropertyInfo>>
            GetPropertiesVisibleInParameterList()
        {
            var properties =
                GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (var propertyInfo in properties)
            {
                var attribute = propertyInfo.GetAttribute<IsVisibleInParaListAttribute>();

                if (attribute != null)
                {
                    // The position is asked from the overridable GetPositionInParameterList and
                    // written back onto the attribute, so a subclass override changes the position
                    // that callers sort by.
                    int position = GetPositionInParameterList(propertyInfo.Name);
                    attribute.Position = position;

                    // A negative position hides the property, which lets a subclass remove an
                    // entry per instance.
                    if (position >= 0)
                    {
                        // Entries come back in reflection order; ordering by Position is left to
                        // the caller.
                        yield return
                            new KeyValuePair<IsVisibleInParaListAttribute, PropertyInfo>(attribute, propertyInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Convert all specified attributes into a KRL aggregate (i.e. a struct).
        /// </summary>
        /// <returns>KRL code.</returns>
        internal string ToKrl()
        {
            var properties =
                GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

            var aggregate = new Aggregate();
            foreach (var propertyInfo in properties)
            {
                var isKrlEntryAttribute = propertyInfo.GetAttribute<IsKrlEntryAttribute>();

                if (isKrlEntryAttribute == null)
                {
                    continue;
                }

                // ToKrl uses the attribute's name as written, while the load and save paths
                // lower-case it through GetKrlName.
                var krlComponentName = isKrlEntryAttribute.Value;
                if (krlComponentName == null)
                {
                    krlComponentName = propertyInfo.Name;
                }

                var aggregateComponent = new AggregateComponent();
                {
                    aggregateComponent.IdReference = new IdReference();
                    aggregateComponent.IdReference.Name = krlComponentName;
                }

                // The branches are checked in order: value property, list, ConvertToString, then
                // bool, string, int and double. A property of any other type is added with no
                // constant.
                if (isKrlEntryAttribute.KrlValueProperty != null)
                {
                    // The value for the property is stored in other property which must be evaluated first.
                    var propertyInfoValue = GetType().GetProperty(isKrlEntryAttribute.KrlValueProperty);

                    if (propertyInfoValue == null)
                    {
                        throw new InvalidOperationException(
                            $"The KRL value property '{isKrlEntryAttribute.KrlValueProperty}' could not be found on " +
                            $"type '{GetType()}'.");
                    }

                    // value could be string array
                    if (isKrlEntryAttribute.ConvertToString)
                    {
                        aggregateComponent.Constant =
                            new ConstantString((string)propertyInfoValue.GetValue(this, null));
                        // The empty index marks a string component as a char array so the
                        // aggregate writes it as KRL text.
                        aggregateComponent.IdReference.Indices.Add(null);
                    }
                    else
                    {
                        // ConstantCustom prints the stored text as it is, so the value property
                        // must already hold valid KRL.
                        aggregateComponent.Constant = new ConstantCustom((string)propertyInfoValue.GetValue(this));
                    }
                }
                else if (propertyInfo.IsDecoratedWithAttribute<IsListAttribute>())
                {
                    var objectValue = propertyInfo.GetValue(this);

                    // A null list becomes an empty component value rather than a missing
                    // component.
                    var value = objectValue == null ? string.Empty : Convert.ToString(objectValue, CultureInfo.InvariantCulture);
                    var constant = new ConstantCustom(value);

                    aggregateComponent.Constant = constant;
                }
                else if (isKrlEntryAttribute.ConvertToString)
                {
                    // The KRL type is actually a string, but requires an array of strings (e.g. "ToolData[]"). The
                    // value will be converted to string now.
                    var constant = new ConstantString(Convert.ToString(propertyInfo.GetValue(this, null), CultureInfo.InvariantCulture));
                    aggregateComponent.Constant = constant;
                    aggregateComponent.IdReference.Indices.Add(null);
                }

                else if (propertyInfo.PropertyType == typeof (bool))
                {
                    // The unboxing casts throw if a property declared bool, int or double ever
                    // returns another boxed type through a subclass override.
                    var constant = new ConstantBool((bool)propertyInfo.GetValue(this, null));
                    aggregateComponent.Constant = constant;
                }
                else if (propertyInfo.PropertyType == typeof (string))
                {
                    var constant = new ConstantString((string)propertyInfo.GetValue(this, null));
                    aggregateComponent.Constant = constant;
                    aggregateComponent.IdReference.Indices.Add(null);
                }
                else if (propertyInfo.PropertyType == typeof (int))
                {
                    var constant = new ConstantInteger((int)propertyInfo.GetValue(this, null));
                    aggregateComponent.Constant = constant;
                }
                else if (propertyInfo.PropertyType == typeof (double))
                {
                    var constant = new ConstantReal((double)propertyInfo.GetValue(this, null));
                    aggregateComponent.Constant = constant;
                }

                aggregate.AddAggregateComponent(aggregateComponent);
            }

            // A fresh Version and indentation counter are passed on every call, so the output does
            // not depend on any earlier rendering.
            return aggregate.ToKrl(new Version(), new IndentationCounter());
        }

        /// <summary>
        /// Add a declaration to a <see cref="ICodeWrite"/> which declares this variable.
        /// </summary>
        /// <param name="dat">The instance of <see cref="ICodeWrite"/>.</param>
        /// <param name="isGlobal">Whether the declaration is global.</param>
        internal void WriteToKrl(ICodeWrite dat, bool isGlobal = false)
        {
            var krlTypeAttribute = GetType().GetAttribute<KrlTypeAttribute>();
            // Throws NullReferenceException when the concrete type has no KrlType attribute. With
            // isGlobal the type becomes for example "GLOBAL E6POS".
            var structureName = isGlobal ? "GLOBAL " + krlTypeAttribute.Value : krlTypeAttribute.Value;
            // Redeclare is handed the full aggregate text, so each write replaces the declaration
            // of VariableName with the current values.
            dat.Redeclare(VariableName, structureName, ToKrl());
        }



        #region unit data

        /// <summary>
        /// Informs the application where to show the unit for a property correctly.
        /// </summary>
        /// <param name="propertyName">The name of the property for which the unit is requested.</param>
        /// <returns>String of the unit.</returns>
        protected internal virtual string GetUnit(string propertyName)
        {
            return
                GetValueFromAttribute<UnitAttribute>(GetType().GetProperty(propertyName), string.Empty);
        }

        /// <summary>
        /// Retrieves the Min attribute for a property.
        /// </summary>
        /// <param name="propertyName">The name of the property containing the attribute.</param>
        protected internal virtual double GetMin(string propertyName)
        {
            var propertyInfo = GetType().GetProperty(propertyName);
            // An unknown property name falls back to the Real bound; GetValueFromAttribute is
            // still called with a null PropertyInfo, which would throw.
            double fallback = Real.MinValue;

            // Check for Int
            if (propertyInfo != null && propertyInfo.PropertyType.Name.StartsWith("Int"))
            {
                fallback = Int.MinValue;
            }

            return GetValueFromAttribute<MinAttribute>(
                propertyInfo,
                fallback);
        }

        /// <summary>
        /// Retrieves the Max attribute for a property.
        /// </summary>
        /// <param name="propertyName">The name of the property containing the attribute.</param>
        protected internal virtual double GetMax(string propertyName)
        {
            var propertyInfo = GetType().GetProperty(propertyName);
            double fallback = Real.MaxValue;

            // Check for Int
            if (propertyInfo != null && propertyInfo.PropertyType.Name.StartsWith("Int"))
            {
                fallback = Int.MaxValue;
            }

            return GetValueFromAttribute<MaxAttribute>(
                propertyInfo,
                fallback);
        }

        /// <summary>
        /// Retrieves the Step attribute for a property.
        /// </summary>
        /// <param name="propertyName">The name of the property containing the attribute.</param>
        protected internal virtual double GetStep(string propertyName)
        {
            var propertyInfo = GetType().GetProperty(propertyName);
            // Real values step by 0.1 and integer values by 1 unless a Step attribute says
            // otherwise.
            double fallback = 0.1;

            // in case of int
            if (propertyInfo != null && propertyInfo.PropertyType.Name.StartsWith("Int"))
            {
                fallback = 1; 
            }

            return GetValueFromAttribute<StepAttribute>(
                propertyInfo,
                fallback);
        }

        /// <summary>
        /// Retrieves the default value attributeof a property.
        /// </summary>
        /// <param name="propertyName">The name of the property containing the attribute.</param>
        protected internal virtual double GetDefault(string propertyName)
        {
            // Returns 0.0 when the attribute is missing, which cannot be told apart from a
            // declared default of zero.
            return GetValueFromAttribute<DefaultValueAttribute>(
                    GetType().GetProperty(propertyName),
                    0.0);
        }

        /// <summary>
        /// Determines the position of a property in a list. Can be overwritten to set specific positions for
        /// different instances of a structure.
        /// </summary>
        /// <param name="propertyName">Name of the property for which the position should be returned.</param>
        /// <returns>The position of the property.</returns>
        protected internal virtual int GetPositionInParameterList(string propertyName)
        {
            var propertyInfo = GetType().GetProperty(propertyName);

            // Throws NullReferenceException for an unknown property name; -1 is returned only for
            // known properties without the attribute.
            var setting = propertyInfo.GetAttribute<IsVisibleInParaListAttribute>();

            if (setting == null)
            {
                return -1;
            }

            return setting.Position;
        }

        /// <summary>
        /// Determines the text that should be displayed when a property is disabled in the instance. Can be overwritten
        /// to set value for a setting which is not even relevant anymore for a chosen operation.
        /// </summary>
        /// <param name="propertyName">Name of the property for which the text to display should be returned.</param>
        /// <returns>The text to display for the property</returns>
        protected internal virtual string GetDisabledDisplayTextInParameterList(string propertyName)
        {
            return string.Empty;
        }

        #endregion

        protected string UnifiyIdentifier(string identifier, string valueNamePrefix)
        {
            // A null or empty prefix leaves the identifier unchanged, e.g. ("speed", "") gives
            // "speed" and ("speed", "Weld") gives "Weld.speed".
            if (!string.IsNullOrEmpty(valueNamePrefix))
            {
                identifier = string.Format("{0}.{1}", valueNamePrefix, identifier);
            }

            return identifier;
        }

        #region class helpers

        private enum ParseStates
        {
            AnalysingKey,
            AnalysingSeperator,
            AnalysingValue
        }

        /// <summary>
        /// Splits a string. Supports arrays by using '{' und '}' signs. Used in loading KRL data from inline forms.
        /// </summary>
        private static string[] SplitVariable(string variableValue)
        {
            var result = new List<string>();

            var curItemBuilder = new StringBuilder();
            int arrayCount = 0;

            // With no braces a plain split is used, which keeps empty items; the brace path below
            // drops a trailing empty item.
            if (variableValue.IndexOf('{') < 0)
            {
                return variableValue.Split(',');
            }

            foreach (char c in variableValue)
            {
                switch (c)
                {
                    case '{':
                        arrayCount++;
                        curItemBuilder.Append(c);
                        break;

                    case '}':
                        arrayCount--;
                        curItemBuilder.Append(c);
                        break;

                    case ',':
                        // Commas inside braces belong to a nested array, e.g. "a 1,b {x 1,y 2}"
                        // splits into "a 1" and "b {x 1,y 2}".
                        if (arrayCount == 0)
                        {
                            result.Add(curItemBuilder.ToString());
                            curItemBuilder = new StringBuilder();
                        }
                        else
                        {
                            curItemBuilder.Append(c);
                        }
                        break;

                    default:
                        curItemBuilder.Append(c);
                        break;
                }
            }

            // A trailing comma adds no empty last item here, whereas the plain Split above would
            // add one.
            if (curItemBuilder.Length > 0)
            {
                result.Add(curItemBuilder.ToString());
            }

            return result.ToArray();
        }

        /// <summary>
        /// Gets a KEY/VALUE pair from a string. Used in loading KRL data from inline forms.
        /// </summary>
        private static KeyValuePair<string, string> GetKeyValuePair(string stringToAnalyse)
        {
            stringToAnalyse = stringToAnalyse.Trim();

            string key = null;
            var state = ParseStates.AnalysingKey;
            var sbVar = new StringBuilder();

            // The key ends at the first space; following spaces are skipped and every other
            // character, including later spaces, goes into the value.
            foreach (char c in stringToAnalyse)
            {
                if (state == ParseStates.AnalysingSeperator && c == ' ')
                {
                    continue;
                }

                // The first character after the spaces is not lost: the state switches before the
                // switch statement, so that character is handled as value.
                if (state == ParseStates.AnalysingSeperator)
                {
                    state = ParseStates.AnalysingValue;
                }

                switch (state)
                {
                    case ParseStates.AnalysingKey:
                        if (c == ' ')
                        {
                            key = sbVar.ToString();
                            sbVar = new StringBuilder();
                            state = ParseStates.AnalysingSeperator;
                        }
                        else
                        {
                            sbVar.Append(c);
                        }
                        break;

                    case ParseStates.AnalysingValue:
                        // Every double quote is dropped, including any inside the text, so KRL
                        // strings lose their quoting.
                        if (c != '"')
                        {
                            sbVar.Append(c);
                        }
                        break;
                }
            }

            // An item with no space has no key and throws, so "a,b" or an empty item after the
            // plain split fails the whole parse.
            if (key == null)
            {
                throw new InvalidOperationException("Found no key in string to analyse.");
            }

            // "NAME[] \"x\"" gives key "name" so char-array components match the property's KRL
            // name.
            if (key.EndsWith("[]"))
            {
                key = key.Substring(0, key.Length - 2);
            }

            // because inline forms uses lower case always by building the dictionary parameters
            key = key.ToLower();

            return new KeyValuePair<string, string>(key, sbVar.ToString());
        }

        private static string GetKrlName(PropertyInfo propertyInfo)
        {
            var attribute = propertyInfo.GetAttribute<IsKrlEntryAttribute>();

            if (attribute == null || attribute.Value == null)
            {
                // Lower-casing keeps keys in line with inline-form parameters, whose dictionary
                // keys are lower case.
                return propertyInfo.Name.ToLower();
            }

            return attribute.Value.ToLower();
        }

        #endregion

        #region load from different sources

        /// <summary>
        /// Gets the KRL values for the initialize method from the global cache or local module parameters.
        /// </summary>
        private Dictionary<string, string> GetKrlValuesFromModuleParasOrGlobalCache(string uniqueIdentifier, ModuleParameters moduleParameters,
            GlobalCache globalCache)
        {
            var valueNamePrefix = GetValueNamePrefix();

            if (valueNamePrefix == null)
            {
                throw new InvalidOperationException(
                    $"The structure must supply a {nameof(ValueNamePrefixAttribute)} when using SaveTo- or " +
                    $"InitFromModuleParasOrGlobalCache.");
            }

            var values = new Dictionary<string, string>();

            var properties =
                GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

            foreach (var propertyInfo in properties)
            {
                var curValueNamePrefix = GetValueNamePrefix(propertyInfo) ?? valueNamePrefix;

                string krlNameOfProperty = GetKrlName(propertyInfo);

                // The identifier goes after the per-property prefix, matching the key built by
                // SaveToGlobalAndLocalModuleParameters.
                curValueNamePrefix += uniqueIdentifier;

                var isKrlEntryAttribute = propertyInfo.GetAttribute<IsKrlEntryAttribute>();

                if (isKrlEntryAttribute == null)
                {
                    continue;
                }

                var dontSaveInModuleParametersAttribute =
                    propertyInfo.GetAttribute<DontSaveInModuleParametersAttribute>();
                bool dontSaveInModuleParameters = dontSaveInModuleParametersAttribute != null &&
                                                  dontSaveInModuleParametersAttribute.Value;

                if (dontSaveInModuleParameters)
                {
                    continue;
                }

                // The dictionary is keyed by the bare KRL name, because Initialize looks values up
                // without any prefix.
                var krlNameOfPropertyForModuleParameterLookup =
                    UnifiyIdentifier(krlNameOfProperty, curValueNamePrefix);

                // Module parameters win over the global cache; when neither has the key the
                // property is left to Initialize's configuration and default fallbacks.
                if (moduleParameters.ContainsKey(krlNameOfPropertyForModuleParameterLookup))
                {
                    values.Add(krlNameOfProperty, moduleParameters[krlNameOfPropertyForModuleParameterLookup]);
                }
                else if (globalCache.ContainsKey(krlNameOfPropertyForModuleParameterLookup))
                {
                    var valueFromCache = globalCache[krlNameOfPropertyForModuleParameterLookup];
                    values.Add(krlNameOfProperty, Convert.ToString(valueFromCache, CultureInfo.InvariantCulture));
                }
            }

            return values;
        }

        /// <summary>
        /// Gets the KRL values for the initialize method by using the inline forms parameters.
        /// </summary>
        private Dictionary<string, string> GetKrlValuesFromParameters(InlineFormParameters parameters)
        {
            var valueNamePrefix = GetValueNamePrefix();

            if (valueNamePrefix == null)
            {
                throw new InvalidOperationException(
                    $"The structure must supply a {nameof(ValueNamePrefixAttribute)} when using SaveTo- or " +
                    $"InitFromModuleParasOrGlobalCache.");
            }

            var values = new Dictionary<string, string>();

            var properties =
                GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

            foreach (var propertyInfo in properties)
            {
                string krlNameOfProperty = GetKrlName(propertyInfo);

                var isKrlEntryAttribute = propertyInfo.GetAttribute<IsKrlEntryAttribute>();

                if (isKrlEntryAttribute == null)
                {
                    continue;
                }

                // Lookups use the type-level prefix only, mirroring SaveToParameters.
                var krlNameOfPropertyForParametersLookup = UnifiyIdentifier(krlNameOfProperty, valueNamePrefix);

                // Not all properties are in the parameters obviously.
                if (parameters.ContainsKey(krlNameOfPropertyForParametersLookup))
                {
                    values.Add(krlNameOfProperty, parameters[krlNameOfPropertyForParametersLookup]);
                }
            }

            return values;
        }

        /// <summary>
        /// Gets the KRL values for the initialize method from the preset of this struct's declaration in the model.
        /// </summary>
        private Dictionary<string, string> GetKrlValuesFromKrlParser(KrlModel model)
        {
            var declaration = model.module.GetDeclaration(VariableName) as BelneVel.Krl.DeclarationWithPreset;
            if (declaration?.Constant == null)
            {
                return new Dictionary<string, string>();
            }

            return GetKrlValuesFromString(declaration.Constant.ToKrl(new Version(), new BelneVel.Krl.Serialization.IndentationCounter()));
        }

        /// <summary>
        /// Gets the KRL values for the initialize method from the variables provider.
        /// </summary>
        private Dictionary<string, string> GetKrlValuesFromVariablesProvider(VariableProvider variableProvider)
        {
            var values = new Dictionary<string, string>();

            var variableName = VariableName;

            string variableValue;

            // A local declaration shadows a global one with the same name.
            if (variableProvider.IsLocalVariableDeclared(variableName))
            {
                variableValue = variableProvider.GetLocalVariable<string>(variableName);
            }
            else if (variableProvider.IsVariableDeclared(variableName))
            {
                variableValue = variableProvider.GetVariable<string>(variableName);
            }
            else
            {
                return values;
            }

            // A declared variable with a null value leaves the dictionary empty, so Initialize
            // falls back to configuration and defaults.
            if (variableValue == null)
            {
                return values;
            }

            return GetKrlValuesFromString(variableValue);
        }

        /// <summary>
        /// Gets the KRL values for the initialize method from a simple string.
        /// </summary>
        private static Dictionary<string, string> GetKrlValuesFromString(string variableValue)
        {
            var values = new Dictionary<string, string>();

            // Everything up to the first colon is dropped, e.g. "{E6POS: X 1,Y 2}" becomes "{X 1,Y
            // 2}" before the braces are stripped.
            if (variableValue.Contains(":"))
            {
                variableValue = variableValue.Substring(variableValue.IndexOf(":", StringComparison.InvariantCulture) + 1).Trim();
            }

            // Only one outer brace is removed at each end; inner braces stay for SplitVariable.
            if (variableValue.StartsWith("{"))
            {
                // remove first letter
                variableValue = variableValue.Substring(1);
            }

            if (variableValue.EndsWith("}"))
            {
                // remove last letter
                variableValue = variableValue.Substring(0, variableValue.Length - 1);
            }

            var propertyValues = SplitVariable(variableValue);

            foreach (var propertyValue in propertyValues)
            {
                var curResult = GetKeyValuePair(propertyValue);

                // Add throws on a repeated key, so text naming one component twice fails the
                // parse.
                values.Add(curResult.Key, curResult.Value);
            }

            return values;
        }

        #endregion

        /// <summary>
        /// Get the <see cref="ValueNamePrefixAttribute"/> of the structure.
        /// </summary>
        /// <returns>The value of the attribute or <code>Null</code> if no attribute was specified.</returns>
        private string GetValueNamePrefix()
        {
            string valueNamePrefix = null;

            if (Attribute.IsDefined(GetType(), typeof(ValueNamePrefixAttribute)))
            {
                valueNamePrefix = GetType().GetAttribute<ValueNamePrefixAttribute>()
                    .Value;
            }

            return valueNamePrefix;
        }

        /// <summary>
        /// Get a custom <see cref="ValueNamePrefixAttribute"/> of a property.
        /// </summary>
        /// <param name="propertyInfo">The property to search for a custom value name prefixes.</param>
        /// <returns>The value of the attribute or <code>Null</code> if no attribute was specified.</returns>
        private string GetValueNamePrefix(PropertyInfo propertyInfo)
        {
            string valueNamePrefix = null;

            // DeclaringType is the type that declares the property, which may be a base of the
            // concrete type.
            if (propertyInfo.DeclaringType != null
                && Attribute.IsDefined(propertyInfo.DeclaringType,
                    typeof(ValueNamePrefixAttribute)))
            {
                valueNamePrefix = propertyInfo.DeclaringType.GetAttribute<ValueNamePrefixAttribute>()
                    .Value;
            }

            return valueNamePrefix;
        }

        /// <summary>
        /// Initialise the properties of this struct from a value dictionary.
        /// </summary>
        /// <param name="values">Dictionary containing KRL names as keys and values as values, that should initialise
        /// matching properties.</param>
        private void Initialize(Dictionary<string, string> values)
        {
            // A missing prefix is allowed here, but then properties not found in the values only
            // get their DefaultValue and are otherwise left alone.
            var valueNamePrefix = GetValueNamePrefix();

            var properties = GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public);

            foreach (var propertyInfo in properties)
            {
                var isKrlEntryAttribute = propertyInfo.GetAttribute<IsKrlEntryAttribute>();
                if (isKrlEntryAttribute == null)
                {
                    continue;
                }

                string krlNameOfProperty = GetKrlName(propertyInfo);

                // see if there are values available to initialize this property
                if (values != null && values.ContainsKey(krlNameOfProperty))
                {
                    if (isKrlEntryAttribute.KrlValueProperty != null)
                    {
                        var valueInfo = GetType().GetProperty(isKrlEntryAttribute.KrlValueProperty);

                        if (valueInfo == null)
                        {
                            throw new InvalidOperationException(
                                $"The KRL value property '{isKrlEntryAttribute.KrlValueProperty}' could not be found on " +
                                $"type '{GetType()}'.");
                        }

                        // The raw text is stored with no conversion, so the value property must be
                        // of type string.
                        valueInfo.SetValue(this, values[krlNameOfProperty], null);
                    }
                    else
                    {
                        object value = values[krlNameOfProperty].ConvertTo(propertyInfo.PropertyType);

                        propertyInfo.SetValue(this, value, null);
                    }

                    // Set as soon as any one property is found in the values; a load that matches
                    // nothing leaves the flag as it was.
                    IsInitialised = true;
                }
                else if (valueNamePrefix != null)
                {
                    // The configuration key uses the C# property name as written, not the
                    // lower-case KRL name used in the other stores.
                    var valueNamePrefixedPropertyName = string.Format("{0}.{1}", valueNamePrefix, propertyInfo.Name);

                    string valueOfInstallationLevel = configurationAccess.GetValue(valueNamePrefixedPropertyName);

                    // property is not given as parameter, thus get it from instalation
                    if (valueOfInstallationLevel != null && propertyInfo.CanWrite)
                    {
                        var installationValueInCorrectType = valueOfInstallationLevel.ConvertTo(propertyInfo.PropertyType);

                        propertyInfo.SetValue(
                            this, installationValueInCorrectType, null);
                    }
                    else if (propertyInfo.IsDecoratedWithAttribute<DefaultValueAttribute>())
                    {
                        SetDefaultValue(propertyInfo);
                    }

                    else
                    {
                        var propertyType = propertyInfo.PropertyType;
                        object valueType = null;

                        // Without a DefaultValue, value types are reset to default(T) and
                        // reference types to null, so values set earlier are overwritten.
                        if (propertyType.IsValueType)
                        {
                            valueType = Activator.CreateInstance(propertyType);
                        }

                        SetDefaultValue(propertyInfo, valueType);
                    }
                }
                else if (propertyInfo.IsDecoratedWithAttribute<DefaultValueAttribute>())
                {
                    SetDefaultValue(propertyInfo);
                }
            }
        }

        private void SetDefaultValue(PropertyInfo propertyInfo)
        {
            // GetAttributeAndThrowIfNotExisting makes a call without a DefaultValue attribute fail
            // instead of assigning null.
            SetDefaultValue(propertyInfo, propertyInfo.GetAttributeAndThrowIfNotExisting<DefaultValueAttribute>().Value);
        }

        private void SetDefaultValue(PropertyInfo propertyInfo, object value)
        {
            // The attribute value is assigned as it is; SetValue throws if its type does not fit
            // the property, e.g. a double default on an int property.
            propertyInfo.SetValue(this, value, null);
        }

        /// <summary>
        /// A KRL type wrapper which skips the evaluation step and just prints the value.
        /// </summary>
        private class ConstantCustom : ConstantGeneric<string>
        {
            public ConstantCustom(string value)
                : base(value)
            {
            }

            /// <summary>
            /// Returns the value as it is, with no quoting or formatting; callers must pass text
            /// that is already valid KRL.
            /// </summary>
            public override string ToKrl(Version version, IndentationCounter indentationCounter)
            {
                return Value;
            }
        }
    }
}
