/*
 * Builds an inline form holding six whole-number percentage values, one per axis, each entered
 * between 1 and 200. It emits a fold that calls SET_TQ_VALUES with the values in axis order. The
 * data flows along one path: stored parameters or migrated legacy keys are read into the Axis
 * properties, and field edits update those properties. GetParameters then writes the properties
 * back out for the fold and for block changes, and the same keys are used to save last-used
 * values. Each axis is handled by the same repeated pattern, so adding or renaming an axis means
 * touching its constant, property, field, handler and every override.
 */
using System;
using System.Globalization;
using BelneVel.BasisTech.InlineForms.Helper;
using BelneVel.Common.Technology;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.Krl;
using BelneVel.Krl;

namespace BelneVel.BasisTech.InlineForms.CollDetect
{
    public class SetLimits : CollDetectBase
    {
        /// <summary>
        /// One key per axis, shared by the form field, the stored parameters, block changes and the
        /// saved last-used values.
        /// </summary>
        const string Axis1ParameterIdentifier = "CollDetect.Axis1";
        const string Axis2ParameterIdentifier = "CollDetect.Axis2";
        const string Axis3ParameterIdentifier = "CollDetect.Axis3";
        const string Axis4ParameterIdentifier = "CollDetect.Axis4";
        const string Axis5ParameterIdentifier = "CollDetect.Axis5";
        const string Axis6ParameterIdentifier = "CollDetect.Axis6";

        /// <summary>
        /// Whole percentages. The fields restrict entry to 1 through 200, and InitializeProperties
        /// passes 50 to the helper for each axis.
        /// </summary>
        public int Axis1 { get; set; }

        public int Axis2 { get; set; }

        public int Axis3 { get; set; }

        public int Axis4 { get; set; }

        public int Axis5 { get; set; }

        public int Axis6 { get; set; }

        protected override void AddElementsAfter()
        {
            // Unlike SaveMax, this method makes no base call first. It sets the command value and
            // adds the six fields in axis order, each wired to its own change handler.
            cdCommandField.Value = "SetLimits";
            var field1 = InlineFormGenerator.AddIntField(Axis1ParameterIdentifier, 1, 200, Axis1, OnAxis1Changed);
            field1.Label = "Axis1:";
            field1.Unit = "%";
            var field2 = InlineFormGenerator.AddIntField(Axis2ParameterIdentifier, 1, 200, Axis2, OnAxis2Changed);
            field2.Label = "Axis2:";
            field2.Unit = "%";
            var field3 = InlineFormGenerator.AddIntField(Axis3ParameterIdentifier, 1, 200, Axis3, OnAxis3Changed);
            field3.Label = "Axis3:";
            field3.Unit = "%";
            var field4 = InlineFormGenerator.AddIntField(Axis4ParameterIdentifier, 1, 200, Axis4, OnAxis4Changed);
            field4.Label = "Axis4:";
            field4.Unit = "%";
            var field5 = InlineFormGenerator.AddIntField(Axis5ParameterIdentifier, 1, 200, Axis5, OnAxis5Changed);
            field5.Label = "Axis5:";
            field5.Unit = "%";
            var field6 = InlineFormGenerator.AddIntField(Axis6ParameterIdentifier, 1, 200, Axis6, OnAxis6Changed);
            field6.Label = "Axis6:";
            field6.Unit = "%";
        }

        /// <summary>
        /// Returns true as soon as any axis key is present. Only when none of the six is found does
        /// the base decide.
        /// </summary>
        protected override bool CanDoBlockChange(InlineFormParameters parameters)
        {
            if (parameters.ContainsKey(Axis1ParameterIdentifier))
                return true;
            if (parameters.ContainsKey(Axis2ParameterIdentifier))
                return true;
            if (parameters.ContainsKey(Axis3ParameterIdentifier))
                return true;
            if (parameters.ContainsKey(Axis4ParameterIdentifier))
                return true;
            if (parameters.ContainsKey(Axis5ParameterIdentifier))
                return true;
            if (parameters.ContainsKey(Axis6ParameterIdentifier))
                return true;

            return base.CanDoBlockChange(parameters);

        }

        protected override string GenerateKrl()
        {
            var stmtList = new StatementList();
            // With all axes at 50 the fold reads COLLDETECT SetLimits Axis1: 50 % Axis2: 50 %
            // through Axis6: 50 % ;%{PE}, where the doubled braces yield literal braces.
            stmtList.Add(new Fold() {
                Value =
                    String.Format(
                        "COLLDETECT SetLimits Axis1: {0} % Axis2: {1} % Axis3: {2} % Axis4: {3} % Axis5: {4} % Axis6: {5} % ;%{{PE}}",
                        Axis1,
                        Axis2,
                        Axis3,
                        Axis4,
                        Axis5,
                        Axis6
                        )});
            // The whole parameter set, including the base entries, is written between the fold
            // parameter markers. The call then passes the six values in axis order, so that order
            // must match what SET_TQ_VALUES expects.
            stmtList.Add(GetParameters(), "FoldParametersStart", "FoldParametersEnd");
            stmtList.AddCall("SET_TQ_VALUES", Axis1, Axis2, Axis3, Axis4, Axis5, Axis6);
            stmtList.Add(new FoldEnd());
            return stmtList.ToKrl();
        }

        protected override InlineFormParameters GetParameters()
        {
            var parameterDictionary = base.GetParameters();
            // The invariant culture keeps the stored text as plain digits regardless of the
            // regional settings, so it parses back the same way.
            parameterDictionary.Add(Axis1ParameterIdentifier, Axis1.ToString(CultureInfo.InvariantCulture));
            parameterDictionary.Add(Axis2ParameterIdentifier, Axis2.ToString(CultureInfo.InvariantCulture));
            parameterDictionary.Add(Axis3ParameterIdentifier, Axis3.ToString(CultureInfo.InvariantCulture));
            parameterDictionary.Add(Axis4ParameterIdentifier, Axis4.ToString(CultureInfo.InvariantCulture));
            parameterDictionary.Add(Axis5ParameterIdentifier, Axis5.ToString(CultureInfo.InvariantCulture));
            parameterDictionary.Add(Axis6ParameterIdentifier, Axis6.ToString(CultureInfo.InvariantCulture));
            return parameterDictionary;
        }

        protected override void InitializeProperties(InlineFormParameters parameters)
        {
            base.InitializeProperties(parameters);
            // Each axis is resolved independently from the given parameters, ModuleParameters and
            // GlobalCache, with 50 passed to the helper. Because of this, a parameter set missing
            // one axis key still yields values for the others.
            Axis1 = ParameterHelper.GetInitialValue(Axis1ParameterIdentifier, parameters, ModuleParameters, GlobalCache, 50);
            Axis2 = ParameterHelper.GetInitialValue(Axis2ParameterIdentifier, parameters, ModuleParameters, GlobalCache, 50);
            Axis3 = ParameterHelper.GetInitialValue(Axis3ParameterIdentifier, parameters, ModuleParameters, GlobalCache, 50);
            Axis4 = ParameterHelper.GetInitialValue(Axis4ParameterIdentifier, parameters, ModuleParameters, GlobalCache, 50);
            Axis5 = ParameterHelper.GetInitialValue(Axis5ParameterIdentifier, parameters, ModuleParameters, GlobalCache, 50);
            Axis6 = ParameterHelper.GetInitialValue(Axis6ParameterIdentifier, parameters, ModuleParameters, GlobalCache, 50);
        }

        protected override void OnBlockChange(InlineFormParameters changedPointParameters, 
            InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
        {
            // Only the axes present in changedParameters are copied onto this block's parameters,
            // added or overwritten. The other axes keep their current values, and the base then
            // handles its own keys.
            if (changedParameters.ContainsKey(Axis1ParameterIdentifier))
                parametersOfMe.AddOrChange(Axis1ParameterIdentifier, changedParameters[Axis1ParameterIdentifier]);
            if (changedParameters.ContainsKey(Axis2ParameterIdentifier))
                parametersOfMe.AddOrChange(Axis2ParameterIdentifier, changedParameters[Axis2ParameterIdentifier]);
            if (changedParameters.ContainsKey(Axis3ParameterIdentifier))
                parametersOfMe.AddOrChange(Axis3ParameterIdentifier, changedParameters[Axis3ParameterIdentifier]);
            if (changedParameters.ContainsKey(Axis4ParameterIdentifier))
                parametersOfMe.AddOrChange(Axis4ParameterIdentifier, changedParameters[Axis4ParameterIdentifier]);
            if (changedParameters.ContainsKey(Axis5ParameterIdentifier))
                parametersOfMe.AddOrChange(Axis5ParameterIdentifier, changedParameters[Axis5ParameterIdentifier]);
            if (changedParameters.ContainsKey(Axis6ParameterIdentifier))
                parametersOfMe.AddOrChange(Axis6ParameterIdentifier, changedParameters[Axis6ParameterIdentifier]);

            base.OnBlockChange(changedPointParameters, parametersOfMe, changedParameters);
        }

        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            var migratedParameters = base.OnMigrateParameters(parameters);
            // Legacy keys 4, 7, 10, 13, 16 and 19 map, three apart, to axes 1 through 6 in that
            // order. Any absent key is simply not carried over.
            if (parameters.ContainsKey("4"))
                migratedParameters.Add(Axis1ParameterIdentifier, parameters["4"]);

            if (parameters.ContainsKey("7"))
                migratedParameters.Add(Axis2ParameterIdentifier, parameters["7"]);

            if (parameters.ContainsKey("10"))
                migratedParameters.Add(Axis3ParameterIdentifier, parameters["10"]);

            if (parameters.ContainsKey("13"))
                migratedParameters.Add(Axis4ParameterIdentifier, parameters["13"]);

            if (parameters.ContainsKey("16"))
                migratedParameters.Add(Axis5ParameterIdentifier, parameters["16"]);

            if (parameters.ContainsKey("19"))
                migratedParameters.Add(Axis6ParameterIdentifier, parameters["19"]);

            return migratedParameters;
        }

        protected override void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
        {
            // The base values are saved first, followed by the six axis values under their own
            // keys, so a later InitializeProperties can find them.
            base.SaveLastUsedValuesToGlobalCacheAndModuleParameters();
            SaveValueToGlobalCacheAndModulParameters(Axis1ParameterIdentifier, Axis1);
            SaveValueToGlobalCacheAndModulParameters(Axis2ParameterIdentifier, Axis2);
            SaveValueToGlobalCacheAndModulParameters(Axis3ParameterIdentifier, Axis3);
            SaveValueToGlobalCacheAndModulParameters(Axis4ParameterIdentifier, Axis4);
            SaveValueToGlobalCacheAndModulParameters(Axis5ParameterIdentifier, Axis5);
            SaveValueToGlobalCacheAndModulParameters(Axis6ParameterIdentifier, Axis6);
        }

        /// <summary>
        /// Each axis handler only stores the new field value in its property. The field and the old
        /// value are not used, and the KRL text is produced later from these properties.
        /// </summary>
        void OnAxis1Changed(ChildBase field, int oldValue, int newValue)
        {
            Axis1 = newValue;
        }

        void OnAxis2Changed(ChildBase field, int oldValue, int newValue)
        {
            Axis2 = newValue;
        }

        void OnAxis3Changed(ChildBase field, int oldValue, int newValue)
        {
            Axis3 = newValue;
        }

        void OnAxis4Changed(ChildBase field, int oldValue, int newValue)
        {
            Axis4 = newValue;
        }

        void OnAxis5Changed(ChildBase field, int oldValue, int newValue)
        {
            Axis5 = newValue;
        }

        void OnAxis6Changed(ChildBase field, int oldValue, int newValue)
        {
            Axis6 = newValue;
        }
    }
}
