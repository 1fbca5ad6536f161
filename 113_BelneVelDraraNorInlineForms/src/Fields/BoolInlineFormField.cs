using System;
using System.Globalization;

using BelneVel.Common.Technology.InlineFormGeneration;

using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Helper;
using BelneVel.DraraNor.InlineForms.Interfaces;

namespace BelneVel.DraraNor.InlineForms.Fields
{
    /// <summary>
    /// Implementation for class <see cref="IInlineFormField"/>
    /// </summary>
    public class BoolInlineFormField:InlineFormField, IInlineFormField<bool>
    {
        /// <summary>
        /// Kept so GetField can read the default, label, unit and visibility after the base
        /// constructor has run.
        /// </summary>
        private readonly FieldBool fieldConfig;
        /// <summary>
        /// The value from the cache or parameters at construction; IsChanged compares against it.
        /// </summary>
        private bool initValue;

        /// <summary>
        /// Konstruktor BoolInlineFormField
        /// </summary>
        /// <param name="parent">Container Class</param>
        /// <param name="key">Identifier for ilf-field</param>
        /// <param name="fieldConfig">Configuraion</param>
        public BoolInlineFormField(Fields parent, string key, FieldBool fieldConfig) : base(parent, key, fieldConfig)
        {
            this.fieldConfig = fieldConfig;
            // Must run in the constructor because Value and Field depend on the field that
            // GetField creates.
            GetField();
        }

        /// <summary>
        /// Wert des Feldes
        /// </summary>
        public bool Value
        {
            // The cast holds because GetField always sets Field to a bool field.
            get => ((InlineFormBoolField)Field).Value;
            set => ((InlineFormBoolField)Field).Value = value;
        }

        /// <summary>
        /// Changed Flag
        /// </summary>
        public override bool IsChanged => !initValue.Equals(Value);

        /// <summary>
        /// Verlinkung Change-Ereignis
        /// </summary>
        public Action<ChildBase, bool, bool> OnChanged { get; set; }

        /// <summary>
        /// Label
        /// </summary>
        public override string Label { get => Field.Label; set => Field.Label = value; }

        /// <summary>
        /// InlineForm String
        /// </summary>
        public override string InlineFormString
        {
            get
            {
                // With no fold pattern the label, value and unit are joined directly, e.g.
                // "Gripper", True, "" gives "GripperTrue".
                var pattern = string.IsNullOrEmpty(FieldConfig.ToFoldPattern) ? "{0}{1}{2}" : FieldConfig.ToFoldPattern;
                return string.Format(pattern, Label, Value, Unit);
            }
        }

        /// <summary>
        /// Parameter-String
        /// </summary>
        public override string ParameterString
        {
            get
            {
                var pattern = FieldConfig.ToParameterPattern;
                // An empty pattern adds nothing to the parameter string, so the field can be kept
                // off the command line.
                return string.IsNullOrEmpty(pattern) ? string.Empty : string.Format(pattern, Label, Value, Unit);
            }
        }

        #region IILFField

        /// <summary>
        /// Wert in die InlineForm-Parameter schreiben
        /// </summary>
        public override void SetInlineFormParameter()
        {
            // Invariant culture keeps the stored text independent of the panel language.
            Parent.IlfParameters.AddOrChange(ParamKey, Value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Wert in den globalen Cache zurückschreiben
        /// </summary>
        public override void SaveParameter()
        {
            Parent.GlobalCache.AddOrChange(ParamKey, Value);
        }

        #endregion

        /// <summary>
        /// Ermittelt aus dem Cache den initialen Wert
        /// </summary>
        private void GetField()
        {
            // The start value comes from the cache, the parameters or the configured default; the
            // helper decides which one wins.
            initValue = Functions.GetInitBoolFieldValue(Parent.GlobalCache, ParamKey, Parent.IlfParameters, fieldConfig.DefaultValue);

            var ilfGrp = Parent.IlfGenerator.AddGroup();
            ilfGrp.Translate = false;

            var ilfBool = ilfGrp.AddBoolField(Key, initValue, OnChangedAction);
            ilfBool.Translate = false;
            ilfBool.Label = string.IsNullOrEmpty(fieldConfig.Label) ? string.Empty : fieldConfig.Label;

            UnitField = ilfGrp.AddLabel(string.IsNullOrEmpty(fieldConfig.Unit) ? string.Empty : fieldConfig.Unit);
            UnitField.Translate = false;

            // LabelField is not created here; the bool field carries its own label, so LabelField
            // is only updated when it exists.
            if (LabelField != null)
            {
                LabelField.IsVisible = fieldConfig.Visible;
                LabelField.IsEnabled = fieldConfig.Enabled;
            }

            ilfBool.IsVisible = fieldConfig.Visible;
            ilfBool.IsEnabled = fieldConfig.Enabled;

            UnitField.IsVisible = fieldConfig.Visible;
            UnitField.IsEnabled = fieldConfig.Enabled;

            Field = ilfBool;
        }

        /// <summary>
        /// On Changed Ereignis
        /// </summary>
        private void OnChangedAction(ChildBase child, bool oldValue, bool newValue)
        {
            // The subscriber is told first, then the container, so the container sees any changes
            // the subscriber makes.
            OnChanged?.Invoke(child, oldValue, newValue);
            Parent.OnChangedValue(child);
        }
    }
}
