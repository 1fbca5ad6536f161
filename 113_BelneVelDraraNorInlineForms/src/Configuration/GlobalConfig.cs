namespace BelneVel.DraraNor.InlineForms.Configuration
{
    using System.Collections.Generic;
    using System.Reflection;
    using System.Xml.Serialization;
    using System.IO;
    using BelneVel.Common.Technology;
    using BelneVel.DraraNor.InlineForms.Interfaces;
    using Logic;
    using System;

    /// <summary>
    /// Samples for InlineForms and loading configuration "IlfConfig.xml", "VwLogicConfig.xml" and "VwLogicIlfConfig.xml".
    /// It applies the Singleton pattern.
    /// </summary>
    /// <example>
    /// Just using singleton Pattern. global config as follows
    /// GlobalConfigAccess.GlobalConfig.Interpolator
    /// </example>
    public class GlobalConfigAccess
    {
        private static GlobalConfigAccess instance;

        private Dictionary<string, LogicIlfConfigurationLogicInlineForm> logicIlfDictionary;
        private Dictionary<string, LogicListBox> logicListConfig;
        private Dictionary<string, InlineFormConfig> movementIlfDictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalConfigAccess" /> class.
        /// </summary>
        private GlobalConfigAccess()
        {
            this.InitLogicList();
            this.InitLogicConfig();
            this.InitMovementConfig();
        }

        /// <summary>
        /// Gets an instance of the current <see cref="GlobalConfigAccess" />.
        /// </summary>
        public static GlobalConfigAccess GlobalConfig
        {
            get
            {
                return instance ?? (instance = new GlobalConfigAccess());
            }
        }

        /// <summary>
        /// Gets the full movement configuration file contents.
        /// </summary>
        public IlfConfiguration GetFullMovementConfiguration
        {
            get
            {
                return this.ReadMovementIlfConfiguration();
            }
        }

        /// <summary>
        /// Returns an instance of the compiled ListBox with the given key
        /// </summary>
        /// <param name="key">Name of the listbox</param>
        /// <returns>The compiled listbox</returns>
        public LogicListBox GetListBox(string key)
        {
            return this.logicListConfig.ContainsKey(key.ToLower()) ? this.logicListConfig[key.ToLower()] : null;
        }

        /// <summary>
        /// Gets the logic configuration for Ilf with the name given through the logical inlinefrom variant.
        /// </summary>
        /// <param name="key">Name of the logical inlineform variant.</param>
        /// <returns>The logic ilf configuration</returns>
        public LogicIlfConfigurationLogicInlineForm GetLogicIlfConfig(string key)
        {
            return this.logicIlfDictionary.ContainsKey(key.ToLower()) ? this.logicIlfDictionary[key.ToLower()] : null;
        }

        /// <summary>
        /// Gets the desired movement inlineform configuration file based on a given movementTyoes.
        /// </summary>
        /// <param name="movementName">Name of the desired movementtype.</param>
        /// <returns>The inline form configuration</returns>
        public InlineFormConfig GetMovementIlfConfig(MovementTypes movementName)
        {
            return this.GetMovementIlfConfig(movementName.ToString());
        }

        /// <summary>
        /// Gets the desired movement inlineform configuration file based on a given movementTyoes.
        /// </summary>
        /// <param name="movementName">Name of the desired movementtype.</param>
        /// <returns>The inline form configuration</returns>
        public InlineFormConfig GetMovementIlfConfig(string movementName)
        {
            return this.movementIlfDictionary.ContainsKey(movementName.ToLower()) ? this.movementIlfDictionary[movementName.ToLower()] : null;
        }

        /// <summary>
        /// Reading the Logic-Ilf-COnfig
        /// </summary>
        private void InitLogicConfig()
        {
            LogicIlfConfiguration data = this.ReadLogicIlfConfiguration();
            this.logicIlfDictionary = new Dictionary<string, LogicIlfConfigurationLogicInlineForm>();

            foreach (LogicIlfConfigurationLogicInlineForm logicForm in data.LogicInlineForm)
            {
                this.logicIlfDictionary.Add(logicForm.Variant.ToLower(), logicForm);
            }
        }

        /// <summary>
        /// Read the Config-File
        /// </summary>
        private void InitLogicList()
        {
            ListBoxConfigsection data = this.ReadListBoxConfiguration();
            this.logicListConfig = new Dictionary<string, LogicListBox>();

            foreach (ConfigsectionDropdown sectionDropdown in data.Dropdown)
            {
                string name = sectionDropdown.Type.ToLower();
                LogicListBox listbox = new LogicListBox();

                if (sectionDropdown.Element != null)
                {
                    foreach (ConfigsectionDropdownElement element in sectionDropdown.Element)
                    {
                        listbox.Add(
                            element.Value,
                            new LogicListBoxItem(element.Value, element.Min, element.Max, element.Denied, element.MaxReference));
                    }
                }

                this.logicListConfig.Add(name, listbox);
            }
        }

        /// <summary>
        /// Reads the InlineForm config
        /// </summary>
        private void InitMovementConfig()
        {
            IlfConfiguration data = this.ReadMovementIlfConfiguration();
            this.movementIlfDictionary = new Dictionary<string, InlineFormConfig>();
            foreach (InlineForm form in data.InlineForm)
            {
                this.movementIlfDictionary.Add(form.Name.ToLower(), new InlineFormConfig(form));
            }
        }

        /// <summary>
        /// Reads the Config for ListBoxes
        /// </summary>
        /// <returns>The configuration to read</returns>
        private ListBoxConfigsection ReadListBoxConfiguration()
        {
            try
            {
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("BelneVel.VwBasis.InlineForms.Resources.VwLogicConfig.xml"))
                {
                    XmlSerializer xmlSerliazer = new XmlSerializer(typeof(ListBoxConfigsection));
                    return stream == null ? null : (ListBoxConfigsection)xmlSerliazer.Deserialize(stream);
                }
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the InlineForm configuration for Logic-Inline-Forms.
        /// </summary>
        /// <returns>the full config.</returns>
        private LogicIlfConfiguration ReadLogicIlfConfiguration()
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("BelneVel.VwBasis.InlineForms.Resources.VwLogicIlfConfig.xml"))
            {
                XmlSerializer xmlSerliazer = new XmlSerializer(typeof(LogicIlfConfiguration));
                return stream == null ? null : (LogicIlfConfiguration)xmlSerliazer.Deserialize(stream);
            }
        }

        /// <summary>
        /// Reads the InlineForm configuration
        /// </summary>
        /// <returns>the full config</returns>
        private IlfConfiguration ReadMovementIlfConfiguration()
        {
            try
            {
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("BelneVel.VwBasis.InlineForms.Resources.IlfConfig.xml"))
                {
                    XmlSerializer xmlSerliazer = new XmlSerializer(typeof(IlfConfiguration));
                    return stream == null ? null : (IlfConfiguration)xmlSerliazer.Deserialize(stream);
                }
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Class for accessing the configuration data from the BaseStateMachine hosted by the HMI
    /// </summary>
    public class HmiConfigAccess : IAcceleratedConfigAccess
    {
        public HmiConfigAccess(Common.Technology.TechHandler2.ConfigurationAccess configurationAccess)
        {
            this.ReadConfiguration(configurationAccess);
        }

        public Dictionary<string, string> ConfigurationValues { get; private set; }

        /// <summary>
        /// Read a single value from the hmi configuration file by a given name.
        /// </summary>
        /// <typeparam name="T">Value type to convert the value to.</typeparam>
        /// <param name="name">The case insensitive name to use for value look up.</param>
        /// <param name="defaultValue">The default value to return, if the value could not be found</param>
        /// <returns>The configuration value</returns>
        /// <exception cref="InvalidOperationException">Unsupported main config value type.</exception>
        public T GetConfigurationValue<T>(string name, T defaultValue)
        {
            name = name.ToLower();
            if (this.ConfigurationValues == null || !this.ConfigurationValues.ContainsKey(name))
            {
                return defaultValue;
            }

            string value = this.ConfigurationValues[name];
            if (value == null)
            {
                return defaultValue;
            }

            if (typeof(T) == typeof(int))
            {
                return (T)(object)int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (typeof(T) == typeof(double))
            {
                return (T)(object)double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (typeof(T) == typeof(string))
            {
                return (T)(object)value;
            }
            else if (typeof(T) == typeof(bool))
            {
                return (T)(object)bool.Parse(value);
            }

            throw new InvalidOperationException("Type of " + typeof(T) + " not supported.");
        }

        public void ReadConfiguration(Common.Technology.TechHandler2.ConfigurationAccess configurationAccess)
        {
            this.MapConfigurationItems(configurationAccess);
        }

        /// <summary>
        /// Iterates the configuration items and records the hmi main configuration file data into a dictionary
        /// </summary>
        /// <param name="configuration">Configuration object to iterate</param>
        public virtual void MapConfigurationItems(Common.Technology.TechHandler2.ConfigurationAccess configuration)
        {
            List<Syritia.Components.SyritiaComponentConfigurationListItem> configurationItems = null;
            this.ConfigurationValues = new Dictionary<string, string>();
            
            if (configuration != null) 
            {
                System.Reflection.FieldInfo fieldInfo = configuration.GetType().GetField("configurationItems", BindingFlags.NonPublic | BindingFlags.Instance);
                if (fieldInfo != null) 
                {
                    configurationItems = fieldInfo.GetValue(configuration) as List<Syritia.Components.SyritiaComponentConfigurationListItem>;
                }
            }

            if (configurationItems != null)
            {
                foreach (Syritia.Components.SyritiaComponentConfigurationListItem item in configurationItems)
                {
                    Common.Technology.TechHandler2.Entry entry = (Common.Technology.TechHandler2.Entry)item;

                    string key = entry.Key.ToLower();
                    if (!this.ConfigurationValues.ContainsKey(key))
                    {
                        this.ConfigurationValues.Add(key, entry.Value);
                    }
                }
            }
        }
    }

    #region generated main inlineform XML config

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class IlfConfiguration : object, System.ComponentModel.INotifyPropertyChanged
    {
        private InlineForm[] inlineFormField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("InlineForm")]
        public InlineForm[] InlineForm
        {
            get
            {
                return this.inlineFormField;
            }

            set
            {
                this.inlineFormField = value;
                this.RaisePropertyChanged("InlineForm");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class InlineForm : object, System.ComponentModel.INotifyPropertyChanged
    {
        private Field[] fieldField;

        private string nameField;

        private string toStringPatternField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Field")]
        public Field[] Field
        {
            get
            {
                return this.fieldField;
            }

            set
            {
                this.fieldField = value;
                this.RaisePropertyChanged("Field");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }

            set
            {
                this.nameField = value;
                this.RaisePropertyChanged("Name");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ToStringPattern
        {
            get
            {
                return this.toStringPatternField;
            }

            set
            {
                this.toStringPatternField = value;
                this.RaisePropertyChanged("ToStringPattern");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    #endregion generated main inlineform XML config
}
