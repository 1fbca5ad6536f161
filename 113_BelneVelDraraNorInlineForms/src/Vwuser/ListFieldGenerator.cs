/*
 * Builds one list field of an inline form from a ListField model and forwards user selections to a
 * callback. Generate numbers the model's items, adds the list to the group under the field index
 * and copies visibility and the initial selection. OnChangedAction passes the field index and
 * newly selected key to the caller's action, so Generate must run before IlfField is used.
 */
namespace BelneVel.DraraNor.InlineForms.Vwuser
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Common.KfdXml.Model;
    using Common.Technology.InlineFormGeneration;

    internal class ListFieldGenerator : IUserFieldGenerator
    {
        private readonly InlineFormGroup inlineFormGroup;
        private readonly ListField listField;
        private readonly Action<int, string> parameterChangAction;

        public ListFieldGenerator(int fieldIndex, ListField listField, InlineFormGroup inlineFormGroup, Action<int, string> parameterChangAction)
        {
            this.FieldIndex = fieldIndex;
            this.listField = listField;
            this.inlineFormGroup = inlineFormGroup;
            this.parameterChangAction = parameterChangAction;
        }

        public int FieldIndex { get; private set; }

        public InlineFormListField IlfField { get; private set; }

        public void Generate()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();

            // Keys are one-based positions: three items give "1", "2" and "3" mapped to their
            // display strings, and no items give an empty list.
            for (int i = 1; i <= this.listField.Items.Length; i++)
            {
                values.Add(i.ToString(CultureInfo.InvariantCulture), this.listField.Items[i - 1].DisplayString);
            }

            this.IlfField = this.inlineFormGroup.AddListField(this.FieldIndex.ToString(CultureInfo.InvariantCulture), values, this.OnChangedAction);
            // Field and item texts are shown as given, without translation.
            this.IlfField.Translate = false;
            this.IlfField.TranslateValues = false;
            this.IlfField.IsVisible = this.listField.IsVisible;
            this.IlfField.Value = this.listField.InitialSelectedId;
        }

        public void OnChangedAction(ChildBase child, string oldValue, string newValue)
        {
            // Only the field index and the new key are passed on; the old value and child are not
            // used.
            this.parameterChangAction.Invoke(this.FieldIndex, newValue);
        }

        public void SelectField()
        {
        }
    }
}
