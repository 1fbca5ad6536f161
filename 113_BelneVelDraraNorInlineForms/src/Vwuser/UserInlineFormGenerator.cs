namespace BelneVel.DraraNor.InlineForms.Vwuser
{
    using System.Collections.Generic;
    using Helper;
    using BelneVel.VWCodeGenerator;
    using BelneVel.VWCodeGenerator.IlfFactory;
    using Common.KfdXml.Model;
    using ListField = Common.KfdXml.Model.ListField;
    using Common.Technology.InlineFormGeneration;
    using Common.Technology.TechHandler2;

    /// <summary>
    /// This class generates the fields of the inline form "MELLETOR USER"
    /// </summary>
    public class UserInlineFormGenerator
    {
        private readonly InlineFormGenerator inlineFormGenerator;

        /// <summary>
        /// if the field is already refreshed
        /// if user changes the value of FirstParameter it will invoke a "OnFirstParameterChanged" event and refresh gui.
        /// On this refreshing there will be some interactive revents again, but we want to suppress this
        /// </summary>
        private bool isAlreadyRefreshed;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserInlineFormGenerator" /> class.
        /// </summary>
        /// <param name="krlGenerator">The krl generator.</param>
        /// <param name="inlineFormGenerator">The inline form generator.</param>
        public UserInlineFormGenerator(VWKrlGenerator krlGenerator, InlineFormGenerator inlineFormGenerator)
        {
            this.inlineFormGenerator = inlineFormGenerator;
            this.VwuserInlineForm = new VW_UserInlineForm(krlGenerator);
        }

        /// <summary>
        /// Gets or sets the index of the current field.
        /// </summary>
        /// <value>
        /// The index of the current field.
        /// </value>
        public int CurrentFieldIndex { get; set; }

        /// <summary>
        /// Gets or sets the fields.
        /// </summary>
        /// <value>
        /// The fields.
        /// </value>
        public Dictionary<int, IUserFieldGenerator> Fields { get; set; }

        /// <summary>
        /// Gets the get fold parameters.
        /// </summary>
        /// <value>
        /// The get fold parameters.
        /// </value>
        public string GetFoldParameters
        {
            get
            {
                return this.VwuserInlineForm.GetParamString();
            }
        }

        public VW_UserInlineForm VwuserInlineForm { get; private set; }

        /// <summary>
        /// Changeds the parameter.
        /// </summary>
        /// <param name="parameterString">The parameter string.</param>
        public void ChangeParameter(string parameterString)
        {
            // The field number is always 1 here, unlike in OnParameterChanged, which passes the
            // real field inside the parameter text.
            int changeField = 1;
            this.VwuserInlineForm.ChangedVWUserForm(ref changeField, ref parameterString);
        }

        /// <summary>
        /// Generates the fold.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="globalCache">The global cache.</param>
        /// <param name="globalCacheKey">The global cache key.</param>
        public void GenerateFold(InlineFormParameters parameters, GlobalCache globalCache, string globalCacheKey)
        {
            string parameterString = string.Empty;

            if (globalCache.ContainsKey(globalCacheKey))
            {
                parameterString = globalCache.GetValue<string>(globalCacheKey);
            }

            // Parameters passed to the form override the cached ones; the cache only fills in when
            // none are passed.
            if (parameters != null && parameters.ContainsKey("params"))
            {
                parameterString = parameters["params"];
            }

            // The "%P" prefix is added before handing over; with no stored or passed parameters,
            // the form keeps its defaults.
            if (!string.IsNullOrEmpty(parameterString))
            {
                this.SetParameter("%P" + parameterString);
            }

            this.GenerateFold();
        }

        /// <summary>
        /// Sets the parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public void SetParameter(string parameter)
        {
            this.VwuserInlineForm.SetVWParam(parameter);
        }

        /// <summary>
        /// Called when [Parameter changed].
        /// </summary>
        /// <param name="fieldNo">The field no.</param>
        /// <param name="fieldValue">The field value.</param>
        protected virtual void OnParameterChanged(int fieldNo, string fieldValue)
        {
            if (!this.isAlreadyRefreshed)
            {
                this.inlineFormGenerator.SuspendRefreshInlineForm();

                int changedField = 1;
                // For example, field 3 set to 5 gives "%P 3:5".
                string changedFieldParameterString = string.Format("%P {0}:{1}", fieldNo, fieldValue);

                this.VwuserInlineForm.ChangedVWUserForm(ref changedField, ref changedFieldParameterString);

                // Every field is thrown away and rebuilt, since a change can alter which fields
                // are shown.
                this.inlineFormGenerator.Clear();
                this.GenerateFold();

                // Fields are numbered from 1 while the generator's index starts at 0, so focus
                // returns to the field that was changed.
                this.inlineFormGenerator.SetCurrentFieldIndex(fieldNo - 1);
                this.isAlreadyRefreshed = true;

                this.inlineFormGenerator.ResumeRefreshInlineForm();
            }

            // The flag is reset after every call, so it only blocks events raised during the
            // rebuild above.
            this.isAlreadyRefreshed = false;
        }

        /// <summary>
        /// Generates the specified visual group.
        /// </summary>
        /// <param name="visualGroup">The visual group.</param>
        private void Generate(IVisualGroup visualGroup)
        {
            InlineFormGroup group = this.inlineFormGenerator.AddGroup();

            foreach (Field field in visualGroup.Fields)
            {
                if (field is ListField)
                {
                    // The post-increment numbers fields across all groups consecutively in the
                    // order they appear.
                    ListFieldGenerator listFiledGenerator = new ListFieldGenerator(this.CurrentFieldIndex++, (ListField)field, group, this.OnParameterChanged);
                    listFiledGenerator.Generate();
                    this.Fields.Add(listFiledGenerator.FieldIndex, listFiledGenerator);
                }
                else if (field is NumberField)
                {
                    NumberFieldGenerator numberFieldGenerator = new NumberFieldGenerator(this.CurrentFieldIndex++, (NumberField)field, group, this.OnParameterChanged);
                    numberFieldGenerator.Generate();
                    this.Fields.Add(numberFieldGenerator.FieldIndex, numberFieldGenerator);
                }
                else if (field is StaticField)
                {
                    StaticFieldGenerator staticFiledGenerator = new StaticFieldGenerator(this.CurrentFieldIndex++, (StaticField)field, group);
                    staticFiledGenerator.Generate();
                    this.Fields.Add(staticFiledGenerator.FieldIndex, staticFiledGenerator);
                }
            }
        }

        /// <summary>
        /// Generates the fold.
        /// </summary>
        private void GenerateFold()
        {
            // Numbering restarts at 1 and the field map is replaced, so no entries from the
            // previous build remain.
            this.CurrentFieldIndex = 1;
            this.Fields = new Dictionary<int, IUserFieldGenerator>();

            foreach (IVisualGroup visualGroup in this.VwuserInlineForm.XMLString.DeserializeXmlStringToInlineForm().Groups)
            {
                this.Generate(visualGroup);
            }
        }
    }
}
