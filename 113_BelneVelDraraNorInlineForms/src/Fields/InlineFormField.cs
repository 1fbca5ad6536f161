using System;
using System.Linq;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Helper;
using BelneVel.DraraNor.InlineForms.Interfaces;

namespace BelneVel.DraraNor.InlineForms.Fields
{
    /// <summary>
    /// Base Class of Infield forms field
    /// </summary>
    public abstract class InlineFormField : IInlineFormFieldBase
    {
        /// <summary>
        /// Create parameter string of current/stored values
        /// </summary>
        /// <returns>Parameter string</returns>
        public abstract string ParameterString { get; }

        /// <summary>
        /// Create inlineFormstring of current values
        /// </summary>
        /// <returns>InlineFormstring</returns>
        public abstract string InlineFormString { get; }

        /// <summary>
        /// Create ILF string and store current values in the global cache
        /// </summary>
        public abstract void SaveParameter();

        /// <summary>
        /// Sets the current value on the inline parameters
        /// </summary>
        public abstract void SetInlineFormParameter();

        /// <summary>
        /// Get a identifier for the element
        /// </summary>
        /// <param name="parent">Links the local check to the root where the element was created</param>
        /// <param name="key">String Key. Will be in resources.de/en if not predefined in configuration</param>
        /// <param name="fieldConfig">Configuration of the element</param>
        protected InlineFormField(Fields parent, string key, FiledBase fieldConfig)
        {
            // Parent must be set before anything reads ParamKey or GlobalCache. Derived
            // constructors call GetField only after this base constructor has run.
            this.Parent = parent;
            this.FieldConfig = fieldConfig;
            this.Key = key;
        }

        /// <summary>
        /// Key string of the child in lower case
        /// </summary>
        public virtual string ParamKey
        {
            // A ParamKey set in the configuration overrides the translation key as the storage
            // key. Either way it is lowercased, e.g. "VBPath" becomes "vbpath". Two fields that
            // differ only by case therefore share one cache entry.
            get
            {
                // You can define a different parameterstring.
                string childKey = string.IsNullOrEmpty(FieldConfig.ParamKey) ? Key : FieldConfig.ParamKey;
                return childKey.ToLower();
            }
        }

        /// <summary>
        /// Set/Get the KEY/Text of the help of the disabled field
        /// </summary>
        public virtual string DisabledHelpTextKey
        {
            get;
            set;
        }

        /// <summary>
        /// Change the visibility of the element
        /// </summary>
        /// <param name="visible">yes or no, that's the question</param>
        public virtual void ChangeVisibility(bool visible)
        {
            // All three parts must already be created, which happens in GetField of the derived
            // class.
            LabelField.IsVisible = visible;
            Field.IsVisible = visible;
            UnitField.IsVisible = visible;
        }

        /// <summary>
        /// Behaviour of child has changed, when changing this property.
        /// </summary>
        public virtual bool IsEnabled
        {
            get
            {
                // Only the input control is affected. Label and unit keep their own enabled state
                // from the configuration.
                return Field.IsEnabled;
            }
            set
            {
                Field.IsEnabled = value;
            }
        }

        /// <summary>
        /// Get or set units
        /// </summary>
        public string Unit
        {
            get
            {
                return UnitField.Text;
            }
            set
            {
                UnitField.Text = value;
            }
        }

        /// <summary>
        /// Inlineformchild having the UI informatione and behaviour.
        /// </summary>
        public ChildBase Field { get; protected set; }

        /// <summary>
        /// Configurations for the form
        /// </summary>
        public FiledBase FieldConfig { get; private set; }

        /// <summary>
        /// Key which should be in the translation key file
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// Get or set the label
        /// </summary>
        public virtual string Label
        {
            get
            {
                return LabelField.Text;
            }
            set
            {
                LabelField.Text = value;
            }
        }

        /// <summary>
        /// Link to the root
        /// </summary>
        public Fields Parent { get; private set; }

        // X - Label
        /// <summary>
        /// Label above/before child
        /// </summary>
        protected InlineFormLabel LabelField { get; set; }

        // Y - unit
        /// <summary>
        /// Unit beyond child
        /// </summary>
        protected InlineFormLabel UnitField { get; set; }

        /// <summary>
        /// Returns if the current parameterlist has other values as the origin default ones
        /// </summary>
        public abstract bool IsChanged { get; }
    }

    /// <summary>
    /// Configurable integer field
    /// </summary>
    public class IntInlineFormField : InlineFormField, IInlineFormField<int>
    {
        /// <summary>
        /// Typed copy of the configuration, so Min, Max, Step and DefaultValue can be read without
        /// casting FieldConfig.
        /// </summary>
        private readonly FieldInt fieldConfig;

        /// <summary>
        /// Storage of the initial value
        /// </summary>
        private int initValue=0;
        /// <summary>
        /// Same object as Field once GetField has run. It is kept typed for DisabledHelpTextKey.
        /// </summary>
        private InlineFormIntField ilfField;


        /// <summary>
        /// Get a identifier for the element
        /// </summary>
        /// <param name="parent">Links the local check to the root where the element was created</param>
        /// <param name="key">String Key. Will be in resources.de/en if not predefined in configuration</param>
        /// <param name="fieldConfig">Configuration of the element</param>
        public IntInlineFormField(Fields parent, string key, FieldInt fieldConfig)
            : base(parent, key, fieldConfig)
        {
            // Must be assigned before GetField, which reads it.
            this.fieldConfig = fieldConfig;
            GetField();
        }

        /// <summary>
        /// Value of the element
        /// </summary>
        public int Value
        {
            get
            {
                // The cast holds because GetField assigns an InlineFormIntField to Field.
                return ((InlineFormIntField)this.Field).Value;
            }
            set
            {
                ((InlineFormIntField)this.Field).Value = value;
            }
        }

        /// <summary>
        /// Returns if the current parameterlist has other values as the origin default ones
        /// </summary>
        public override bool IsChanged
        {
            get
            {
                // Compared with the value loaded at construction, which may come from cache or
                // parameters rather than from the configured default.
                return !(initValue == Value);
            }
        }

        /// <summary>
        /// Access for events
        /// </summary>
        public Action<ChildBase, int, int> OnChanged
        {
            get; set;
        }

        /// <summary>
        /// What should be in the ILF
        /// </summary>
        public override string InlineFormString
        {
            get
            {
                // The format receives {0} label, {1} value, {2} unit. With no pattern they are
                // joined without separators, e.g. "VB=" 33 "mm/s" becomes "VB=33mm/s".
                string text = FieldConfig.ToFoldPattern;

                // {mm/s} -- 33 -- {%}
                if (string.IsNullOrEmpty(text))
                {
                    text = "{0}{1}{2}";
                }

                return string.Format(text, Label, Value, Unit);
            }
        }

        /// <summary>
        /// What should be in the ILF
        /// </summary>
        public override string ParameterString
        {
            get
            {
                // An empty pattern leaves this field out of the parameter string entirely.
                string text = FieldConfig.ToParameterPattern;

                if (string.IsNullOrEmpty(text))
                {
                    return string.Empty; // Not required in parameter string.
                }

                return string.Format(text, Label, Value, Unit);
            }
        }

        /// <summary>
        /// Save current value into global cache
        /// </summary>
        public override void SaveParameter()
        {
            // Stores the integer itself. The ILF parameters get an invariant-culture string
            // instead.
            Parent.GlobalCache.AddOrChange(ParamKey, Value);
        }

        /// <summary>
        /// Gets or sets the Key text for the help entry if field is disabled
        /// </summary>
        public override string DisabledHelpTextKey
        {
            get
            {
                // Delegates to the UI field instead of using the base auto-property, so the value
                // reaches the control.
                return ilfField.DisabledHelpTextKey;
            }
            set
            {
                ilfField.DisabledHelpTextKey = value;
            }
        }  

        /// <summary>
        /// Sets the current value on the inline parameters
        /// </summary>
        public override void SetInlineFormParameter()
        {
            // Invariant culture keeps the stored text independent of the operator panel's regional
            // settings.
            this.Parent.IlfParameters.AddOrChange(this.ParamKey, this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        
        /// <summary>
        /// Creates the field elements and get or write values into the GlobalCache
        /// </summary>
        private void GetField()
        {
            // Inits value either of a stored parameter or the config one
            this.initValue = Functions.GetInitIntegerFieldValue(this.Parent.GlobalCache,
                                                                this.ParamKey,
                                                                this.Parent.IlfParameters,
                                                                fieldConfig.DefaultValue);

            // Layout - UI
            InlineFormGroup label = Parent.IlfGenerator.AddGroup();
            // The group keeps label, input and unit together as one visual unit.
            label.Translate = false;
            // A null label from the configuration is replaced with an empty label so the layout
            // stays at three parts.
            this.LabelField = label.AddLabel(
                string.IsNullOrEmpty(fieldConfig.Label) ? string.Empty : fieldConfig.Label);
            this.LabelField.Translate = false;

            // The lambda defers to OnChangedAction, so an OnChanged handler attached after
            // construction is still called.
            this.ilfField = label.AddIntField( // Key = risk on spelling issues
                this.Key,
                fieldConfig.Min,
                fieldConfig.Max,
                this.initValue,
                (child, oldValue, newValue) => { this.OnChangedAction(child, oldValue, newValue); });

            this.ilfField.Translate = false;
            this.ilfField.Step = fieldConfig.Step;
            // A null unit also gets an empty label to keep the layout.
            this.UnitField = label.AddLabel(
                string.IsNullOrEmpty(fieldConfig.Unit) ? string.Empty : fieldConfig.Unit);
            this.UnitField.Translate = false;

            // Config access - Behaviour
            this.LabelField.IsVisible = fieldConfig.Visible;
            this.LabelField.IsEnabled = fieldConfig.Enabled;

            this.ilfField.IsVisible = fieldConfig.Visible;
            this.ilfField.IsEnabled = fieldConfig.Enabled;

            this.UnitField.IsVisible = fieldConfig.Visible;
            this.UnitField.IsEnabled = fieldConfig.Enabled;

            // Assign Fields 
            Field = ilfField;
        }

        /// <summary>
        /// Event hook for OnChanged
        /// </summary>
        /// <param name="child">Cell</param>
        /// <param name="oldValue">Previous value</param>
        /// <param name="newValue">New Value</param>
        private void OnChangedAction(ChildBase child, int oldValue, int newValue)
        {
            // OnChanged is optional. The parent is always notified afterwards.
            if (OnChanged != null)
            {
                OnChanged(child, oldValue, newValue);
            }

            Parent.OnChangedValue(child);
        }
    }

    /// <summary>
    /// Configurable Readonly Label
    /// </summary>
    public class LabelInlineFormField : InlineFormField, IInlineFormField<string>
    {
        /// <summary>
        /// Typed copy of the label configuration, for DefaultValue, Label and Unit.
        /// </summary>
        private readonly FieldLabel fieldConfig;

        /// <summary>
        /// storage of the origin init value
        /// </summary>
        private string initValue;

        /// <summary>
        /// Get a identifier for the element
        /// </summary>
        /// <param name="parent">Links the local check to the root where the element was created</param>
        /// <param name="key">String Key. Will be in resources.de/en if not predefined in configuration</param>
        /// <param name="fieldConfig">Configuration of the element</param>
        public LabelInlineFormField(Fields parent, string key, FieldLabel fieldConfig)
            : base(parent, key, fieldConfig)
        {
            this.fieldConfig = fieldConfig;
            GetField();
        }

        /// <summary>
        /// Text of text field / inlineformText field
        /// </summary>
        public string Value
        {
            get
            {
                // Field is an InlineFormLabel here, so the value is its display text.
                return ((InlineFormLabel)this.Field).Text;
            }
            set
            {
                ((InlineFormLabel)this.Field).Text = value;
            }
        }

        /// <summary>
        /// Returns if the current parameterlist has other values as the origin default ones
        /// </summary>
        public override bool IsChanged
        {
            get
            {
                // Ordinal string comparison; null and empty string count as different.
                return initValue != Value;
            }
        }

        /// <summary>
        /// Mus return null, because a readonly label has no events
        /// </summary>
        public Action<ChildBase, string, string> OnChanged
        {
            get
            {
                // Always null: a read-only label raises no change events.
                return null;
            }
        }

        /// <summary>
        /// What should be in the ILF
        /// </summary>
        public override string InlineFormString
        {
            get
            {
                string text = FieldConfig.ToFoldPattern;

                // {mm/s} -- 33 -- {%}
                if (string.IsNullOrEmpty(text))
                {
                    text = "{0}{1}{2}";
                }

                // Same pattern rules as the other fields: {0} label, {1} text, {2} unit.
                return string.Format(text, Label, Value, Unit);
            }
        }

        /// <summary>
        /// What should be in the ILF
        /// </summary>
        public override string ParameterString
        {
            get
            {
                string text = FieldConfig.ToParameterPattern;

                if (string.IsNullOrEmpty(text))
                {
                    return string.Empty; // Not required in parameter string.
                }

                return string.Format(text, Label, Value, Unit);
            }
        }        

        /// <summary>
        /// Save current value into global cache
        /// </summary>
        public override void SaveParameter()
        {
            // Stored in the global cache like editable fields, so a set text is restored next
            // time.
            Parent.GlobalCache.AddOrChange(ParamKey, Value);
        }

        /// <summary>
        /// Sets the current value on the inline parameters
        /// </summary>
        public override void SetInlineFormParameter()
        {
            // A null Value throws here, because ToString is called on it.
            this.Parent.IlfParameters.AddOrChange(this.ParamKey, this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Creates the field elements and get or write values into the GlobalCache
        /// </summary>
        private void GetField()
        {
            // Inits value either of a stored parameter or the config one
            this.initValue = Functions.GetInitTextFieldValue(this.Parent.GlobalCache,
                                                             this.ParamKey,
                                                             this.Parent.IlfParameters,
                                                             fieldConfig.DefaultValue);

            // Layout - UI
            InlineFormGroup label = Parent.IlfGenerator.AddGroup();
            label.Translate = false;
            this.LabelField = label.AddLabel(
                string.IsNullOrEmpty(fieldConfig.Label) ? string.Empty : fieldConfig.Label);
            this.LabelField.Translate = false;

            // The value is shown as a second label, so it cannot be edited.
            this.Field = label.AddLabel(this.initValue);
            this.Field.Translate = false;

            this.UnitField = label.AddLabel(
                string.IsNullOrEmpty(fieldConfig.Unit) ? string.Empty : fieldConfig.Unit);
            this.UnitField.Translate = false;

            // Config access - Behaviour
            this.LabelField.IsVisible = fieldConfig.Visible;
            this.LabelField.IsEnabled = fieldConfig.Enabled;

            this.Field.IsVisible = fieldConfig.Visible;
            this.Field.IsEnabled = fieldConfig.Enabled;

            this.UnitField.IsVisible = fieldConfig.Visible;
            this.UnitField.IsEnabled = fieldConfig.Enabled;
        }
    }

    /// <summary>
    /// Configurable textfield
    /// </summary>
    public class TextInlineFormField : InlineFormField, IInlineFormField<string>
    {
        /// <summary>
        /// Typed copy of the text configuration, for MaxLength, DefaultValue, Label and Unit.
        /// </summary>
        private readonly FieldText fieldConfig;

        /// <summary>
        /// storage of the origin init value
        /// </summary>
        private string initValue;    

        /// <summary>
        /// Get a identifier for the element
        /// </summary>
        /// <param name="parent">Links the local check to the root where the element was created</param>
        /// <param name="key">String Key. Will be in resources.de/en if not predefined in configuration</param>
        /// <param name="fieldConfig">Configuration of the element</param>
        public TextInlineFormField(Fields parent, string key, FieldText fieldConfig)
            : base(parent, key, fieldConfig)
        {
            this.fieldConfig = fieldConfig;
            GetField();
        }

        /// <summary>
        /// Text of text field / inlineformText field
        /// </summary>
        public string Value
        {
            get
            {
                // The cast holds because GetField assigns an InlineFormTextField.
                return ((InlineFormTextField)this.Field).Value;
            }
            set
            {
                ((InlineFormTextField)this.Field).Value = value;
            }
        }

        /// <summary>
        /// Returns if the current parameterlist has other values as the origin default ones
        /// </summary>
        public override bool IsChanged
        {
            get
            {
                // Compared with the loaded start text, not with the configured default.
                return initValue != Value;
            }
        }

        /// <summary>
        /// Access for events
        /// </summary>
        public Action<ChildBase, string, string> OnChanged
        {
            get; set;
        }

        /// <summary>
        /// What should be in the ILF
        /// </summary>
        public override string InlineFormString
        {
            get
            {
                // Same pattern rules as the int field: {0} label, {1} text, {2} unit.
                string text = FieldConfig.ToFoldPattern;

                // {mm/s} -- 33 -- {%}
                if (string.IsNullOrEmpty(text))
                {
                    text = "{0}{1}{2}";
                }

                return string.Format(text, Label, Value, Unit);
            }
        }

        /// <summary>
        /// What should be in the ILF
        /// </summary>
        public override string ParameterString
        {
            get
            {
                string text = FieldConfig.ToParameterPattern;

                if (string.IsNullOrEmpty(text))
                {
                    return string.Empty; // Not required in parameterstring.
                }

                return string.Format(text, Label, Value, Unit);
            }
        }

        /// <summary>
        /// Sets the current value on the inline parameters
        /// </summary>
        public override void SetInlineFormParameter()
        {
            // Throws if the text is null.
            this.Parent.IlfParameters.AddOrChange(this.ParamKey, this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Save current value into global cache
        /// </summary>
        public override void SaveParameter()
        {
            // Stores the raw text in the global cache under the lowercased ParamKey.
            Parent.GlobalCache.AddOrChange(ParamKey, Value);
        }

        /// <summary>
        /// Creates the field elements and get or write values into the GlobalCache
        /// </summary>
        private void GetField()
        {
            // Inits value either of a stored parameter or the config one
            this.initValue = Functions.GetInitTextFieldValue(this.Parent.GlobalCache,
                                                             this.ParamKey,
                                                             this.Parent.IlfParameters,
                                                             fieldConfig.DefaultValue);

            // Layout - UI
            InlineFormGroup label = Parent.IlfGenerator.AddGroup();
            // As in the int and label fields, Visible and Enabled from the configuration are
            // applied once all three parts exist.
            label.Translate = false;
            this.LabelField = label.AddLabel(
                string.IsNullOrEmpty(fieldConfig.Label) ? string.Empty : fieldConfig.Label);
            this.LabelField.Translate = false;

            // The lambda defers to OnChangedAction, so a handler set later is still used.
            InlineFormTextField tf = label.AddTextField(
                this.Key,
                this.initValue,
                (child, oldValue, newValue) => { this.OnChangedAction(child, oldValue, newValue); }); // Key = risk on spelling issues


            tf.Translate = false;
            // Limits the input length from the configuration.
            tf.MaxLength = fieldConfig.MaxLength;
            this.UnitField = label.AddLabel(
                string.IsNullOrEmpty(fieldConfig.Unit) ? string.Empty : fieldConfig.Unit);
            this.UnitField.Translate = false;

            // Config access - Behaviour
            this.LabelField.IsVisible = fieldConfig.Visible;
            this.LabelField.IsEnabled = fieldConfig.Enabled;

            tf.IsVisible = fieldConfig.Visible;
            tf.IsEnabled = fieldConfig.Enabled;

            this.UnitField.IsVisible = fieldConfig.Visible;
            this.UnitField.IsEnabled = fieldConfig.Enabled;

            // Assign Fields 
            Field = tf;
        }

        /// <summary>
        /// Event hook for OnChanged
        /// </summary>
        /// <param name="child">Cell</param>
        /// <param name="oldValue">Previous value</param>
        /// <param name="newValue">New Value</param>
        private void OnChangedAction(ChildBase child, string oldValue, string newValue)
        {
            // Optional user handler runs first, then the parent is notified.
            if (OnChanged != null)
            {
                OnChanged(child, oldValue, newValue);
            }

            Parent.OnChangedValue(child);
        }
    }
}
