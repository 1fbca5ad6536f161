using System;
using System.Collections.Generic;
using BelneVel.Common.Technology;

namespace BelneVel.Common.KfdXml.Model
{
    /// <summary>
    /// The model of a shown inline form: its fields and the focused one.
    /// </summary>
    public class InlineForm
    {
        private int currentFieldIndex = -1;

        public event EventHandler<CurrentFieldIndexChangedEventArgs> CurrentFieldIndexChanged;

        public event EventHandler<FieldValueChangingEventArgs> FieldValueChanging;

        public event EventHandler<RequestParameterListEventArgs> RequestParameterList;

        public List<Field> AllFields { get; } = new List<Field>();

        /// <summary>The fields CurrentFieldIndex counts in (the same list as AllFields).</summary>
        public List<Field> Fields => this.AllFields;

        /// <summary>The fields in the groups the form shows them in (each field in one group).</summary>
        public List<IVisualGroup> Groups { get; } = new List<IVisualGroup>();

        /// <summary>Title of the form.</summary>
        public string Title { get; set; }

        public int DefaultFieldIndex { get; set; }

        public int CurrentFieldIndex
        {
            get
            {
                return this.currentFieldIndex;
            }

            set
            {
                if (value == this.currentFieldIndex)
                {
                    return;
                }

                this.currentFieldIndex = value;
                var newField = value >= 0 && value < this.AllFields.Count ? this.AllFields[value] : null;
                this.CurrentFieldIndexChanged?.Invoke(this, new CurrentFieldIndexChangedEventArgs(newField));
            }
        }

        /// <summary>Called by the view when the user changes a field value.</summary>
        public void OnFieldValueChanging(Field field, string previousValue, string newValue)
        {
            this.FieldValueChanging?.Invoke(this, new FieldValueChangingEventArgs(field, previousValue, newValue));
        }

        /// <summary>Called by the view when the user opens the parameter list of a field.</summary>
        public void OnRequestParameterList(string paramListHandle)
        {
            this.RequestParameterList?.Invoke(this, new RequestParameterListEventArgs(paramListHandle));
        }
    }
}
