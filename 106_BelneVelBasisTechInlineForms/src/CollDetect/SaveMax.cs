/*
 * Extends the data-set inline form with an integer offset field limited to 0 through 100, and
 * emits a fold that calls SAVE_CM_MAX_SETTING with the data-set number and the offset. Every
 * override first calls the UseDataSet version and then handles the offset key. The base therefore
 * still loads, saves, migrates and block-changes the data-set number, while this class carries one
 * extra parameter alongside it.
 */
using System;
using System.Globalization;
using BelneVel.BasisTech.InlineForms.Helper;
using BelneVel.Common.Technology;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Krl;

namespace BelneVel.BasisTech.InlineForms.CollDetect
{
    public class SaveMax : UseDataSet
    {
        /// <summary>
        /// Key under which the offset is read from and written to the form parameters, module
        /// parameters and global cache. Renaming it changes the key that stored values are looked
        /// up by.
        /// </summary>
        public const string OffsetParamIdentifier = "CollDetect.Offset";

        public int Offset { get; set; }

    

        protected override void AddElementsAfter()
        {
            // The base call adds the data-set list and sets the command to UseDataSet. The
            // assignment that follows must come after it so that the command shown reads SaveMax.
            base.AddElementsAfter();
            cdCommandField.Value = "SaveMax";
            var field = InlineFormGenerator.AddIntField(OffsetParamIdentifier, 0, 100, Offset, OnOffsetChanged);
            field.Label = "Offset=";
        }

        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            if (parameters.ContainsKey(OffsetParamIdentifier))
                return true;
            return base.CanDoBlockChange(parameters);

        }

        protected override string GenerateKrl()
        {
            var stmtList = new StatementList();
            // With DataSetNumber 2 and Offset 15 the fold text is COLLDETECT SaveMax DataSet[2]
            // Offset=15 ;%{PE}. The doubled braces in the format string produce literal braces.
            stmtList.Add(new Fold() { Value = String.Format("COLLDETECT SaveMax DataSet[{0}] Offset={1} ;%{{PE}}", DataSetNumber, Offset)});
            stmtList.Add(GetParameters(), "FoldParametersStart", "FoldParametersEnd");
            stmtList.AddCall("SAVE_CM_MAX_SETTING", DataSetNumber, Offset);
            stmtList.Add(new FoldEnd());
            return stmtList.ToKrl();
        }

        protected override InlineFormParameters GetParameters()
        {
            var parameterDictionary = base.GetParameters();
            parameterDictionary.Add(OffsetParamIdentifier, Offset.ToString(CultureInfo.InvariantCulture));
            return parameterDictionary;
        }

        protected override void InitializeProperties(InlineFormParameters parameters)
        {
            base.InitializeProperties(parameters);
            Offset = ParameterHelper.GetInitialValue(OffsetParamIdentifier, parameters, ModuleParameters, GlobalCache, 0);
        }

        protected override void OnBlockChange(InlineFormParameters changedPointParameters,
            InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            if (changedParameters.ContainsKey(OffsetParamIdentifier))
                parametersOfMe.AddOrChange(OffsetParamIdentifier, changedParameters[OffsetParamIdentifier]);

            base.OnBlockChange(changedPointParameters, parametersOfMe, changedParameters);
        }

        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            var migratedParameters = base.OnMigrateParameters(parameters);
            // Legacy key 6 becomes the offset, while the base maps legacy key 4 to the data-set
            // number. An absent key is skipped and leaves no offset entry.
            if (parameters.ContainsKey("6"))
                migratedParameters.Add(OffsetParamIdentifier, parameters["6"]);
            return migratedParameters;
        }

        protected override void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
        {
            base.SaveLastUsedValuesToGlobalCacheAndModuleParameters();
            SaveValueToGlobalCacheAndModulParameters(OffsetParamIdentifier, Offset);
        }

        void OnOffsetChanged(ChildBase field, int oldValue, int newValue)
        {
            Offset = newValue;
        }
    }
}
