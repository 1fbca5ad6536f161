using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Interfaces;

namespace BelneVel.DraraNor.InlineForms.Fields
{
    /// <summary>
    /// Container class for everything IF (Fields and helper methods) (all Childrens used inside Dialog).
    /// </summary>
    public class Fields : Dictionary<string, IInlineFormFieldBase>
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="ilfGenerator">Ilf generator to create InlineForms from.</param>
        /// <param name="parameters">Ilf parameters.</param>
        /// <param name="globalCache">The global cache</param>
        public Fields(InlineFormGenerator ilfGenerator, InlineFormParameters parameters, GlobalCache globalCache)
        {
            IlfGenerator = ilfGenerator;
            IlfParameters = parameters;
            GlobalCache = globalCache;
        }

        /// <summary>
        /// Identifier for field depictment.
        /// </summary>
        public string GetFoldString
        {
            get
            {
                var stb = new StringBuilder();
                foreach (var field in Values)
                {
                    // Hidden fields are left out of the fold text; each shown field is followed by
                    // a space, trailing one included.
                    if (field.Field.IsVisible)
                    {
                        stb.Append(field.InlineFormString);
                        stb.Append(" ");
                    }
                }
                return stb.ToString();
            }
        }

        /// <summary>
        /// Parameter string of all fields.
        /// </summary>
        public string GetParamsString
        {
            get
            {
                var stb = new StringBuilder();
                foreach (var field in Values)
                {
                    // Every field adds its text and a space, even when the text is empty.
                    stb.Append(field.ParameterString);
                    stb.Append(" ");
                }
                return stb.ToString();
            }
        }

        /// <summary>
        /// The global cache.
        /// </summary>
        public GlobalCache GlobalCache { get; private set; }

        /// <summary>
        /// Ilf generator to create InlineForms from.
        /// </summary>
        public InlineFormGenerator IlfGenerator { get; private set; }

        /// <summary>
        /// Ilf parameters.
        /// </summary>
        public InlineFormParameters IlfParameters { get; private set; }

        /// <summary>
        /// Adds all Inline form parameter defined for the movement OR mov as substitute, if no Inline form parameter are configured.
        /// </summary>
        /// <param name="variant">Variant of inline form parameters.</param>
        public void AddConfiguredFields(string variant)
        {
            var ilfConfig = GlobalConfigAccess.GlobalConfig.GetMovementIlfConfig(variant);

            // An unknown variant adds no fields and leaves the container empty.
            if (ilfConfig == null)
            {
                return;
            }

            GetIlfFields(ilfConfig);
        }

        /// <summary>
        /// Adds all Inline form parameter defined for the movement OR mov as substitute, if no Inline form parameter are configured.
        /// </summary>
        /// <param name="variant">Variant of inline form parameters.</param>
        public void AddConfiguredFields(MovementTypes variant)
        {
            var ilfConfig = GlobalConfigAccess.GlobalConfig.GetMovementIlfConfig(variant);

            if (ilfConfig == null)
            {
                return;
            }

            GetIlfFields(ilfConfig);
        }

        /// <summary>
        /// Save parameters to Global cache.
        /// </summary>
        public void SaveParameter()
        {
            // Enumeration order follows the dictionary, so fields must not depend on each other's
            // save order.
            foreach (var ilfField in Values)
            {
                ilfField.SaveParameter();
            }
        }

        /// <summary>
        /// Set inline form parameter to ilf parameter.
        /// </summary>
        public void SetInlineFormParameter()
        {
            foreach (var ilfField in Values)
            {
                ilfField.SetInlineFormParameter();
            }
        }

        /// <summary>
        /// Virtual method for on Changed value of Child.
        /// </summary>
        /// <param name="childBase">Child changed.</param>
        internal virtual void OnChangedValue(ChildBase childBase)
        {
        }

        /// <summary>
        /// Build all fields from configuration.
        /// </summary>
        /// <param name="ilf">Configured Ilf.</param>
        private void GetIlfFields(InlineFormConfig ilf)
        {
            foreach (var item in ilf)
            {
                // The order of these checks matters if a configuration type inherits from another
                // one listed here.
                if (item.Value is FieldInt)
                {
                    // Add throws on a duplicate key, but the configuration keys come from one
                    // dictionary and are unique.
                    Add(item.Key, new IntInlineFormField(this, item.Key, item.Value as FieldInt));
                }
                else if (item.Value is FieldText)
                {
                    Add(item.Key, new TextInlineFormField(this, item.Key, item.Value as FieldText));
                }
                else if (item.Value is FieldLabel)
                {
                    Add(item.Key, new LabelInlineFormField(this, item.Key, item.Value as FieldLabel));
                }
                else if (item.Value is FieldReal)
                {
                    Add(item.Key, new DoubleInlineFormField(this, item.Key, item.Value as FieldReal));
                }
                else if (item.Value is FieldBool)
                {
                    Add(item.Key, new BoolInlineFormField(this, item.Key, item.Value as FieldBool));
                }
                else if (item.Value is FieldList)
                {
                    Add(item.Key, new ListInlineFormField(this, item.Key, item.Value as FieldList));
                }
                else
                {
                    // An unknown field type stops building the form; a null value also ends up
                    // here.
                    throw new Exception($"Type:{item.Value?.GetType()} not found");
                }
            }
        }
    }
}
