/*
 * A custom behavior that keeps its mapping data in named properties of its own property container,
 * not in fields. On construction it creates whichever of eight properties are missing, with
 * defaults and without triggering component rebuilds, and subscribes to each one's change event.
 * Every such change is re-raised as TechPacketPropertyChanged, and Dispose removes those
 * subscriptions. The typed accessors read and write the stored values by name, and GetProperties
 * exposes six of them as read-only entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LanviTix.FieldBus.Implementation;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.FieldBus.Behavior
{
    public class SignalBehavior : CustomBehaviorBase, ISignalBehavior, IPropertyProvider
    {
        /// <summary>
        /// The properties ensured in Construct, kept so Dispose can detach the same handlers
        /// EnsureProperties attached.
        /// </summary>
        private readonly IList<IProperty> properties = new List<IProperty>();

        public event EventHandler TechPacketPropertyChanged;

        /// <summary>
        /// Only six properties are exposed: the two key properties are left out, and the two value
        /// properties appear under display names without the Value suffix.
        /// </summary>
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            yield return new SimPropertyDescriptor(GetProperty("OptionPackageName")).SetReadOnly();
            yield return new SimPropertyDescriptor(GetProperty("KrcIoStartNumber")).SetReadOnly();
            yield return new SimPropertyDescriptor(GetProperty("KrcSignalTypeName")).SetReadOnly();
            yield return new SimPropertyDescriptor(GetProperty("KrcDirection")).SetReadOnly();
            yield return new SimPropertyDescriptor(GetProperty("KrcSignalNameValue")).WithDisplayName("KrcSignalName").SetReadOnly();
            yield return new SimPropertyDescriptor(GetProperty("FdtSignalNameValue")).WithDisplayName("FdtSignalName").SetReadOnly();
        }

        public string FdtSignalNameKey
        {
            get => this.GetPropertyValue<string>("FdtSignalNameKey");
            set => this.SetPropertyValue("FdtSignalNameKey", value);
        }

        public string FdtSignalNameValue
        {
            get => this.GetPropertyValue<string>("FdtSignalNameValue");
            set => this.SetPropertyValue("FdtSignalNameValue", value);
        }

        public int KrcIoStartNumber
        {
            get => this.GetPropertyValue<int>("KrcIoStartNumber");
            set => this.SetPropertyValue("KrcIoStartNumber", value);
        }

        public string KrcSignalNameKey
        {
            get => this.GetPropertyValue<string>("KrcSignalNameKey");
            set => this.SetPropertyValue("KrcSignalNameKey", value);
        }

        public string KrcSignalNameValue
        {
            get => this.GetPropertyValue<string>("KrcSignalNameValue");
            set => this.SetPropertyValue("KrcSignalNameValue", value);
        }

        public string KrcSignalTypeName
        {
            get => this.GetPropertyValue<string>("KrcSignalTypeName");
            set => this.SetPropertyValue("KrcSignalTypeName", value);
        }

        public SignalMapDirection KrcDirection
        {
            get
            {
                // The direction is stored as the enum member's name; a null or unparseable name
                // reads as In, although the default written at creation is Out.
                if(!System.Enum.TryParse(this.GetPropertyValue<string>("KrcDirection"), out SignalMapDirection value))
                {
                    value = SignalMapDirection.In;
                }

                return value;
            }
            set => this.SetPropertyValue("KrcDirection", value);
        }

        public string OptionPackageName
        {
            get => this.GetPropertyValue<string>("OptionPackageName");
            set => this.SetPropertyValue("OptionPackageName", value);
        }

        /// <summary>
        /// Only the name pairs and start number are reset; OptionPackageName, KrcSignalTypeName and
        /// KrcDirection keep their values. Names become null rather than the empty strings used as
        /// creation defaults.
        /// </summary>
        public void ClearBehavior()
        {
            KrcSignalNameKey = null;
            KrcSignalNameValue = null;
            FdtSignalNameKey = null;
            FdtSignalNameValue = null;
            KrcIoStartNumber = 0;
        }

        protected override void Construct()
        {
            base.Construct();
            EnsureProperties();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Detaches the handler from every tracked property, so later changes no longer raise
            // TechPacketPropertyChanged.
            properties.ForEach(x => x.PropertyChanged -= OnTechPacketPropertyChanged);
        }

        /// <summary>
        /// An existing property is returned at once, so its value, allowed values, flags, order and
        /// visibility are left as they are. Otherwise one of three kinds is created: an enum type
        /// becomes a string choice list of its member names, KrcSignalTypeName becomes a string
        /// choice list of data types, and anything else becomes a free value of type T.
        /// </summary>
        private static IProperty EnsureProperty<T>(IPropertyContainer executor, string name, T defaultValue, bool isVisible = true)
        {
            var property = executor.GetProperty(name);

            if (property != null)
            {
                return property;
            }

            if (typeof(T).IsEnum)
            {
                property = executor.CreateProperty(typeof(string), PropertyConstraintType.OneOfList, name);
                foreach (var value in System.Enum.GetValues(typeof(T)))
                {
                    // Each member name serves as value, text and description; for
                    // SignalMapDirection the default Out is stored as the string "Out".
                    property.AllowedValues.Add(new PropertyAllowedValue(value.ToString(), value.ToString(), value.ToString()));
                }

                property.Value = defaultValue.ToString();
            }
            else if(name == "KrcSignalTypeName")
            {
                property = executor.CreateProperty(typeof(string), PropertyConstraintType.OneOfList, name);
                foreach (var value in DataType.GetAllTypes())
                {
                    // The description appends the bit length, e.g. a type with display text X and
                    // 16 bits reads "X (16)".
                    property.AllowedValues.Add(new PropertyAllowedValue(value.DisplayText, value.DisplayText, string.Format("{0} ({1})", value.DisplayText, value.BitLength)));
                }

                property.Value = defaultValue.ToString();
            }
            else
            {
                property = executor.CreateProperty(typeof(T), PropertyConstraintType.ValueIsFree, name);
                property.Value = defaultValue;
            }

            // New properties are set not to rebuild, reconfigure or update the simulation of the
            // component when they change.
            if (property is IComponentProperty componentProperty)
            {
                componentProperty.RebuildsComponentWhenChanged = false;
                componentProperty.UpdatesSimulationWhenChanged = false;
                componentProperty.ConfiguresComponentWhenChanged = false;
            }

            property.Order = -1;
            property.IsVisible = isVisible;

            return property;
        }

        /// <summary>
        /// Creates or reuses the eight properties in this order, then subscribes to the change
        /// event of each.
        /// </summary>
        private void EnsureProperties()
        {
            properties.Add(EnsureProperty(this, "OptionPackageName", string.Empty));
            properties.Add(EnsureProperty(this, "KrcIoStartNumber", 0));
            // GetType returns null when no type is named BOOL in any case, and this line then
            // throws NullReferenceException.
            properties.Add(EnsureProperty(this, "KrcSignalTypeName", DataTypeFactory.GetType("BOOL").DisplayText));
            properties.Add(EnsureProperty(this, "KrcDirection", SignalMapDirection.Out));
            properties.Add(EnsureProperty(this, "FdtSignalNameKey", string.Empty));
            properties.Add(EnsureProperty(this, "FdtSignalNameValue", string.Empty));
            properties.Add(EnsureProperty(this, "KrcSignalNameKey", string.Empty));
            properties.Add(EnsureProperty(this, "KrcSignalNameValue", string.Empty));

            foreach(var property in properties)
            {
                property.PropertyChanged += OnTechPacketPropertyChanged;
            }
        }

        /// <summary>
        /// Passes the original event arguments on, with this behavior as sender.
        /// </summary>
        private void OnTechPacketPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TechPacketPropertyChanged?.Invoke(this, e);
        }
    }
}
