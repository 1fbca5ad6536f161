/*
 * Wraps one configured real-number entry as a group of InlineForm controls (label, real field,
 * unit label) and moves its value between the global cache, the InlineForm parameters and the fold
 * and parameter strings. The constructor stores the configuration and calls GetField, which reads
 * the start value and builds the controls. Every later read of Value goes through the real field
 * that GetField assigns last. Edits in the real field reach OnChangedAction, which notifies the
 * optional OnChanged subscriber before the parent container.
 */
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
    public class DoubleInlineFormField : InlineFormField, IInlineFormField<double>
    {
        private readonly FieldReal fieldConfig;
        /// <summary>
        /// Start value, captured once in GetField. IsChanged compares against it with a tolerance
        /// of 1e-9, so a start of 1.0 and a current 1.0000000005 count as unchanged.
        /// </summary>
        private double initValue;

        /// <summary>
        /// Konstruktor DoubleInlineFormField
        /// </summary>
        /// <param name="parent">Container Class</param>
        /// <param name="key">Identifier for ilf-field</param>
        /// <param name="fieldConfig">Configuraion</param>
        public DoubleInlineFormField(Fields parent, string key, FieldReal fieldConfig) : base(parent, key, fieldConfig)
        {
            this.fieldConfig = fieldConfig;
            GetField();
        }

        /// <summary>
        /// Wert des Feldes
        /// </summary>
        public double Value
        {
            get => ((InlineFormRealField)Field).Value;
            set => ((InlineFormRealField)Field).Value = value;
        }

        /// <summary>
        /// Changed Flag
        /// </summary>
        public override bool IsChanged => Math.Abs(initValue - Value) > 0.000000001;

        /// <summary>
        /// Verlinkung Change-Ereignis
        /// </summary>
        public Action<ChildBase, double, double> OnChanged { get; set; }

        /// <summary>
        /// InlineForm String
        /// </summary>
        public override string InlineFormString
        {
            get
            {
                // Without a configured fold pattern the three parts are joined directly, e.g.
                // label Feed, value 2.5 and unit mm give Feed2.5mm. string.Format uses the current
                // culture here, so the decimal separator may differ from the invariant one written
                // by SetInlineFormParameter.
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
                // An empty or missing parameter pattern makes this field contribute an empty
                // string.
                return string.IsNullOrEmpty(pattern) ? string.Empty : string.Format(pattern, Label, Value, Unit);
            }
        }

        #region IILFField

        /// <summary>
        /// Wert in die InlineForm-Parameter schreiben
        /// </summary>
        public override void SetInlineFormParameter()
        {
            // Invariant culture keeps the decimal separator as a point whatever the user's
            // culture, so 2.5 is written as 2.5.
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
            initValue = Functions.GetInitDoubleFieldValue(Parent.GlobalCache, ParamKey, Parent.IlfParameters, fieldConfig.DefaultValue);

            var ilfGrp = Parent.IlfGenerator.AddGroup();
            ilfGrp.Translate = false;

            LabelField = ilfGrp.AddLabel(string.IsNullOrEmpty(fieldConfig.Label) ? string.Empty : fieldConfig.Label);
            LabelField.Translate = false;

            // Min, Max and the start value from the configuration bound the real field, and Step
            // sets its increment.
            var ilfReal = ilfGrp.AddRealField(Key, fieldConfig.Min, fieldConfig.Max, initValue, OnChangedAction);
            ilfReal.Translate = false;
            ilfReal.Step = fieldConfig.Step;

            UnitField = ilfGrp.AddLabel(string.IsNullOrEmpty(fieldConfig.Unit) ? string.Empty : fieldConfig.Unit);
            UnitField.Translate = false;

            // Label, value and unit controls all take the same Visible and Enabled flags from the
            // configuration.
            LabelField.IsVisible = fieldConfig.Visible;
            LabelField.IsEnabled = fieldConfig.Enabled;

            ilfReal.IsVisible = fieldConfig.Visible;
            ilfReal.IsEnabled = fieldConfig.Enabled;

            UnitField.IsVisible = fieldConfig.Visible;
            UnitField.IsEnabled = fieldConfig.Enabled;

            // Assigned last, so once construction completes the base Field, and through it Value,
            // refers to the real control.
            Field = ilfReal;
        }

        /// <summary>
        /// On Changed Ereignis
        /// </summary>
        private void OnChangedAction(ChildBase child, double oldValue, double newValue)
        {
            // The field's own subscriber runs before the container is told that a child changed.
            OnChanged?.Invoke(child, oldValue, newValue);
            Parent.OnChangedValue(child);
        }
    }
}
