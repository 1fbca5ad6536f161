using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.Logging;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.Model
{
    /// <summary>
    ///     Base class for objects that access parameter values.  
    /// </summary>
    public abstract class ParameterDataObject : 
        BelneVel.Common.ViewModel.PropertyChangedNotifier,
        IParameterDataObject
    {
        /// <summary>
        ///     Bind property for notification without using property DataContext of
        ///     the view. For information see PropertyChangedNotifier.FirePropertyChanged()
        /// </summary>
        public const string DummyNotifyPropertyName = "DummyNotifyProperty";

        #region Fields

        /// <summary>
        /// Backing field for ParameterAccess. It is stored apart so the setter can tell whether the
        /// reference really changes before it raises a notification.
        /// </summary>
        private IParameterAccess parameterAccess;

        /// <summary>
        ///     The view model.
        /// </summary>
        private readonly ISafetyConfigBaseVM viewModel;

        /// <summary>
        /// list of parameter data properties
        /// It is useless to evaluate these informations again and again.
        /// So base the evaluation on first access to <see cref="UpdateParameterObject"/>
        /// </summary>
        private List<PropertyInfo> typeProperties;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ParameterDataObject"/> class.
        /// </summary>
        /// <param name="viewModel">
        /// The view model
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// No viewModel was passed
        /// </exception>
        [UseAsMockUp]
        internal ParameterDataObject(ISafetyConfigBaseVM viewModel)
            : this(viewModel, null)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ParameterDataObject"/> class.
        /// </summary>
        /// <param name="viewModel">
        /// The view model
        /// </param>
        /// <param name="paramNumberFormat">
        /// The number format to use for conversion between number as string to double and reverse
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// No viewModel was passed
        /// </exception>
        internal ParameterDataObject(ISafetyConfigBaseVM viewModel, [BelneVel.CoreUtil.Attributes.CanBeNull] NumberFormatInfo paramNumberFormat)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }

            this.viewModel = viewModel;
            // When no format is passed, the shared FormatHelpers.ParamNumberFormat is used. Every
            // instance built through the one-argument constructor takes this path.
            this.ParamNumberFormat = paramNumberFormat ?? FormatHelpers.ParamNumberFormat;

            this.IsUpdating = false;
        }

        #endregion
        
        /// <summary>
        ///     Gets or sets the access object for reading and writing Parameter values.
        /// </summary>
        public IParameterAccess ParameterAccess
        {
            get
            {
                return this.parameterAccess;
            }

            [ExcludeFromAutomaticTest]
            internal set
            {
                // This is a reference comparison. Assigning the same access object again raises no
                // PropertyChanged.
                if (value != this.parameterAccess)
                {
                    this.parameterAccess = value;
                    this.FirePropertyChanged("ParameterAccess");
                }
            }
        }

        /// <summary>
        ///     Gets the meta data access object.
        /// </summary>
        public ISafetyConfigData MetadataAccess { get; internal set; }

        /// <summary>
        /// The number format is used to convert number values constrained by this parameter object
        /// </summary>
        public NumberFormatInfo ParamNumberFormat { get; }

        /// <summary>
        ///     Gets the parameter objects which should don't reset to default value
        /// </summary>
        private IList<IValueData> ExcludeParameters { get; set; }

        /// <summary>
        ///     Gets a value indicating whether read only attributes are present in worksheet
        /// </summary>
        /// <returns>true if worksheet has read only attributes otherwise false</returns>
        public virtual bool ValuesReadOnly
        {
            // With no access object assigned yet, the values count as read-only. Views therefore
            // cannot edit before UpdateParameterObject or ResetParameterObjectToDefaults assigns
            // one.
            get { return this.ParameterAccess == null || this.ParameterAccess.ValuesReadOnly; }
        }

        /// <summary>
        ///     Gets the view model.
        /// </summary>
        public ISafetyConfigBaseVM ViewModel
        {
            get
            {
                return viewModel;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is updating.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is updating; otherwise, <c>false</c>.
        /// </value>
        public bool IsUpdating { get; private set; }

        /// <summary>
        /// Occurs when a model changes some values to the default value.
        /// This indicates that these values have incompatibilities.
        /// </summary>
        public event EventHandler<EventArgs<string>> SetToDefaultEvent;

        /// <summary>
        ///     Gets a bind property for notification without using property
        ///     DataContext of the view. For information see FirePropertyChanged()
        /// </summary>
        public bool DummyNotifyProperty
        {
            get
            {
                // The value never matters and is always true. Firing a change for this name makes
                // every binding to it re-evaluate.
                return true;
            }
        }

        /// <summary>
        /// For information on DummyNotifyProperty see DummyNotifyProperty getter
        /// </summary>
        public void FirePropertyChanged()
        {
            // Raises PropertyChanged for DummyNotifyPropertyName so that bindings on
            // DummyNotifyProperty refresh.
            FirePropertyChanged(DummyNotifyPropertyName);
        }

        /// <summary>
        ///     For all properties which are value data objects the properties will be set to
        ///     their default value.
        /// </summary>
        /// <param name="paramAccess">
        ///     Get access to loaded parameter
        /// </param>
        /// <param name="metaDataAccess">
        ///     Meta data access to get the meta data of the loaded Parameter
        /// </param>
        /// <param name="excludeFromResetValues">
        ///     List of value data objectes don't should reset
        /// </param>
        public void ResetParameterObjectToDefaults(IParameterAccess paramAccess, ISafetyConfigData metaDataAccess, IList<IValueData> excludeFromResetValues)
        {
            this.ParameterAccess = paramAccess;
            this.MetadataAccess = metaDataAccess;
            // A null exclusion list becomes an empty list, so the Contains calls in the private
            // overload never see null. Nested objects receive this same list.
            this.ExcludeParameters = excludeFromResetValues ?? new List<IValueData>();

            // reads out with reflection all public properties
            // explaination: - all "real" properties can be readed out with 
            // the propertyinfo.getValue method and can also set with setValue method
            // - indexed values are not attend in the iteration through the properties
            foreach (PropertyInfo propertyInfo in this.GetType().GetProperties())
            {
                // Each call walks all public properties again, unlike UpdateParameterObject, which
                // caches them. The private overload repeats the indexer, attribute and namespace
                // filters itself.
                this.ResetParameterObjectToDefaults(propertyInfo);
            }
        }

        /// <summary>
        ///     Fills the machine data object with parameter values.
        /// </summary>
        /// <param name="paramAccess">
        /// A structure to access the worksheet values.
        /// </param>
        /// <param name="metadataAccess">
        /// A structure to access additional worksheet information.
        /// </param>
        /// <param name="reloadValues">
        /// reload values
        /// </param>
        /// <param name="resetChanges">
        /// reset changed values
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// paramAccess or metaDataAccess were null.
        /// </exception>
        public virtual void UpdateParameterObject(IParameterAccess paramAccess, ISafetyConfigData metadataAccess, bool reloadValues, bool resetChanges)
        {
            if (paramAccess == null)
            {
                throw new ArgumentNullException("paramAccess");
            }

            if (metadataAccess == null)
            {
                throw new ArgumentNullException("metadataAccess");
            }

            try
            {
                // IsUpdating is set before the access objects are assigned. Handlers of the
                // ParameterAccess change therefore already see an update in progress. The finally
                // block clears it even when an update throws.
                IsUpdating = true;
                this.ParameterAccess = paramAccess;
                this.MetadataAccess = metadataAccess;
                if (typeProperties == null)
                {
                    // The filtered property list is built once per instance, on the first update,
                    // and then reused. GetType() gives the runtime type, so properties of derived
                    // classes are included.
                    typeProperties = InitProperties();
                }

                foreach (PropertyInfo propertyInfo in typeProperties)
                {
                    object val = propertyInfo.GetValue(this, null);
                    IInternalValueData paramDataObj = val as IInternalValueData;
                    if (paramDataObj != null)
                    {
                        paramDataObj.UpdateParameters(reloadValues, resetChanges);

                        // Every value data object that is updated, directly or from a collection,
                        // is registered with the view model.
                        this.UpdateAllValueDataDictionary(paramDataObj);
                    }
                    else
                    {
                        IEnumerable innerEnumarable = val as IEnumerable;

                        if (innerEnumarable == null)
                        {
                            continue;
                        }

                        // Collections may mix nested parameter objects and value data. Nested
                        // objects are updated recursively with the same access objects and flags.
                        // Elements of any other type are ignored.
                        foreach (object current in innerEnumarable)
                        {
                            ParameterDataObject currentParameterDataObject = current as ParameterDataObject;
                            if (currentParameterDataObject != null)
                            {
                                // The nested object sets and clears its own IsUpdating. This
                                // object's flag stays true during the call.
                                currentParameterDataObject.UpdateParameterObject(paramAccess, metadataAccess, reloadValues, resetChanges);
                            }
                            else
                            {
                                paramDataObj = current as IInternalValueData;
                                if (paramDataObj != null)
                                {
                                    paramDataObj.UpdateParameters(reloadValues, resetChanges);

                                    this.UpdateAllValueDataDictionary(paramDataObj);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                IsUpdating = false;
            }
        }

        private void UpdateAllValueDataDictionary(IInternalValueData valueData)
        {
            this.viewModel?.AddValueData(valueData);
        }

        /// <summary>
        /// Keeps non-indexed properties whose type namespace starts with BelneVel or
        /// System.Collections and that are not tagged ExcludeFromDataReflection. Types without a
        /// namespace are dropped. This filter must stay in step with the checks in the private
        /// ResetParameterObjectToDefaults.
        /// </summary>
        private List<PropertyInfo> InitProperties()
        {
            PropertyInfo[] types = this.GetType().GetProperties();

            List<PropertyInfo> result = new List<PropertyInfo>(types.Length);

            foreach (PropertyInfo propertyInfo in types)
            {
                // Indexers need index arguments, and GetValue(this, null) would throw for them.
                if (propertyInfo.GetIndexParameters().Length != 0)
                {
                    continue;
                }

                string propertyNamespace = propertyInfo.PropertyType.Namespace;
                if (propertyNamespace == null || (!propertyNamespace.StartsWith("BelneVel") && !propertyNamespace.StartsWith("System.Collections")))
                {
                    continue;
                }

                //Ignore all parameter which are tagged with ExcludeFromDataReflection
                if (propertyInfo.GetCustomAttributes(typeof(ExcludeFromDataReflection), true).Length > 0)
                {
                    continue;
                }

                result.Add(propertyInfo);
            }

            return result;
        }

        /// <summary>
        ///     For all properties which are value data objects the properties will be set to
        ///     their default value.
        /// </summary>
        /// <param name="propertyInfo">
        ///     The property info
        /// </param>
        private void ResetParameterObjectToDefaults(PropertyInfo propertyInfo)
        {
            //ignore indexed properties
            if (propertyInfo.GetIndexParameters().Length != 0)
            {
                return;
            }

            //Ignore all parameter which are tagged with ExcludeFromDataReflection
            if (propertyInfo.GetCustomAttributes(typeof(ExcludeFromDataReflection), true).Length > 0)
            {
                return;
            }

            object objValue = null;
            IValueData valueDataObj = null;
            if (propertyInfo.PropertyType.Namespace != null)
            {
                // This is the same namespace filter as in InitProperties. When it rejects a type,
                // objValue stays null and the property is skipped further down.
                if (propertyInfo.PropertyType.Namespace.StartsWith("BelneVel") ||
                    propertyInfo.PropertyType.Namespace.StartsWith("System.Collections"))
                {
                    objValue = propertyInfo.GetValue(this, null);
                    valueDataObj = objValue as IValueData;
                }
            }

            if (valueDataObj != null)
            {
                // the property is an IValueData
                if (this.ExcludeParameters.Contains(valueDataObj))
                {
                    return;
                }

                // The comparison must come before ToDefault, because afterwards current and
                // default agree. The event is raised only for values that really changed.
                // ToDefault still runs for values that already match.
                bool needsChangeValue = !valueDataObj.CurrentValue.Equals(valueDataObj.DefaultValueString);

                valueDataObj.ToDefault();
                if (needsChangeValue)
                {
                    // Listeners receive the label of the value that was changed. They use it to
                    // report the incompatibility.
                    this.SetToDefaultEvent?.Invoke(this, new EventArgs<string>(valueDataObj.Label));
                }

                return;
            }

            // the property is not IValueData chech if it is an ParameterDataObject of IEnumerable
            IEnumerable innerEnumerable = objValue as IEnumerable;
            if (innerEnumerable == null)
            {
                return;
            }

            foreach (object current in innerEnumerable)
            {
                ParameterDataObject currentParameterDataObject = current as ParameterDataObject;
                if (currentParameterDataObject != null)
                {
                    // Nested objects are reset with this object's access objects and exclusion
                    // list. They raise their own SetToDefaultEvent, not this object's, so
                    // listeners on this object do not hear about nested changes.
                    currentParameterDataObject.ResetParameterObjectToDefaults(this.ParameterAccess, this.MetadataAccess, this.ExcludeParameters);
                    continue;
                }

                // the property is not ParameterDataObject check it for IValueData
                valueDataObj = current as IValueData;
                // Elements that are neither nested objects nor value data are skipped, and so are
                // excluded ones.
                if (valueDataObj == null || this.ExcludeParameters.Contains(valueDataObj))
                {
                    continue;
                }

                bool needsChangeValue = !valueDataObj.CurrentValue.Equals(valueDataObj.DefaultValueString);

                valueDataObj.ToDefault();
                if (needsChangeValue)
                {
                    this.SetToDefaultEvent?.Invoke(this, new EventArgs<string>(valueDataObj.Label));
                }
            }
        }
    }

    /// <summary>
    /// A localized message: a resource key plus the arguments formatted into it.
    /// </summary>
    public class ParameterUpdateData : ILocalizedMessage
    {
        public ParameterUpdateData([JetBrains.Annotations.NotNull]string updateRecourceKey, [JetBrains.Annotations.NotNull]params string[] resourceKeyArguments)
        {
            if (updateRecourceKey == null)
            {
                throw new ArgumentNullException(nameof(updateRecourceKey));
            }

            // An empty key is rejected as well as a null one. The argument list may be empty but
            // not null, which only an explicit null array can cause.
            if (updateRecourceKey == string.Empty)
            {
                throw new ArgumentException(nameof(updateRecourceKey));
            }

            if (resourceKeyArguments == null)
            {
                throw new ArgumentNullException(nameof(resourceKeyArguments));
            }

            this.MessageResourceKey = updateRecourceKey;
            // The array reference is stored as given. Later changes by the caller to that array
            // show up in MessageParams.
            this.MessageParams = resourceKeyArguments;
        }

        public string MessageResourceKey { get; }

        public string[] MessageParams { get; }
    }
}
