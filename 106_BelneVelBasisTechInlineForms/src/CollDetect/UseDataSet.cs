/*
 * Provides the inline form that selects a collision-detection data set by number and emits a fold
 * that calls USE_CD_PARAMS with that number. The selectable entries come from
 * CollisionDetectHelper display names keyed by their list index as a string. The chosen key is
 * parsed back into DataSetNumber, which is stored, migrated from legacy key 4 and saved under one
 * parameter key. SaveMax derives from this class and extends each of these steps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.BasisTech.InlineForms.Helper;
using BelneVel.Common.Technology;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Krl;

namespace BelneVel.BasisTech.InlineForms.CollDetect
{
    public class UseDataSet : CollDetectBase
    {
        public const string DataSetNrParamIdentifier = "CollDetect.DataSetNr";

        /// <summary>
        /// Reassigned on every read of CDSetsValues, so it holds only the most recently built
        /// mapping.
        /// </summary>
        Dictionary<string, string> cdSets;

        public Dictionary<string, string> CDSetsValues
        {
            get
            {
                // A new dictionary is built on each get and index 0 of the names is skipped. With
                // four names, the keys are 1, 2 and 3, mapped to the second through fourth names.
                // A list of one or no names yields an empty dictionary.
                cdSets = new Dictionary<string, string>();
                var list = new CollisionDetectHelper(Variables).GetCDSetDisplayNames().ToList();
                for (int i = 1; i < list.Count; i++)
                {
                    cdSets.Add(
                        i.ToString(CultureInfo.InvariantCulture), list[i]);
                }

                return cdSets;
            }
        }

        public int DataSetNumber { get; set; }

        protected override void AddElementsAfter()
        {
            cdCommandField.Value = "UseDataSet";
            var field = InlineFormGenerator.AddListField(DataSetNrParamIdentifier, CDSetsValues, OnDataSetChanged);
            field.Label = "DataSet=";
            // The preselected value is the data-set number as an invariant-culture string,
            // matching the keys built by CDSetsValues. Translate is turned off so the display
            // names appear exactly as returned.
            field.Value = DataSetNumber.ToString(CultureInfo.InvariantCulture);
            field.Translate = false;
        }

        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            if (parameters.ContainsKey(DataSetNrParamIdentifier))
                return true;
            return base.CanDoBlockChange(parameters);

        }

        protected override string GenerateKrl()
        {
            var stmtList = new StatementList();
            // With DataSetNumber 3 the fold text is COLLDETECT UseDataSet DataSet[3] ;%{PE}.
            stmtList.Add(new Fold() { Value = String.Format("COLLDETECT UseDataSet DataSet[{0}] ;%{{PE}}", DataSetNumber)});
            stmtList.Add(GetParameters(), "FoldParametersStart", "FoldParametersEnd");
            stmtList.AddCall("USE_CD_PARAMS", DataSetNumber);
            stmtList.Add(new FoldEnd());
            return stmtList.ToKrl();
        }

        protected override InlineFormParameters GetParameters()
        {
            var parameterDictionary = base.GetParameters();
            parameterDictionary.Add(DataSetNrParamIdentifier, DataSetNumber.ToString(CultureInfo.InvariantCulture));
            return parameterDictionary;
        }

        protected override void InitializeProperties(InlineFormParameters parameters)
        {
            base.InitializeProperties(parameters);
            // Passes 1 to the helper, which is also the lowest key the list offers.
            DataSetNumber = ParameterHelper.GetInitialValue(DataSetNrParamIdentifier, parameters, ModuleParameters, GlobalCache, 1);
        }

        protected override void OnBlockChange(InlineFormParameters changedPointParameters,
            InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            if (changedParameters.ContainsKey(DataSetNrParamIdentifier))
                parametersOfMe.AddOrChange(DataSetNrParamIdentifier, changedParameters[DataSetNrParamIdentifier]);

            base.OnBlockChange(changedPointParameters, parametersOfMe, changedParameters);
        }

        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            var migratedParameters = base.OnMigrateParameters(parameters);
            if (parameters.ContainsKey("4"))
                migratedParameters.Add(DataSetNrParamIdentifier, parameters["4"]);
            return migratedParameters;
        }

        protected override void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
        {
            base.SaveLastUsedValuesToGlobalCacheAndModuleParameters();
            SaveValueToGlobalCacheAndModulParameters(DataSetNrParamIdentifier, DataSetNumber);
        }

        void OnDataSetChanged(ChildBase field, string oldValue, string newValue)
        {
            // Int32.Parse throws on text that is not an integer. The keys built by CDSetsValues
            // are integer strings.
            DataSetNumber = Int32.Parse(newValue);
        }
    }
}
