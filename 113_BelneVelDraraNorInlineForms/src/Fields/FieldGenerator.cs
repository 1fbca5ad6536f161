using System;
using System.Collections.Generic;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Helper;
using BelneVel.DraraNor.InlineForms.Interfaces;

namespace BelneVel.DraraNor.InlineForms.Fields
{
    /// <summary>
    /// Generation methods for frequently used fields
    /// </summary>
    public class FieldGenerator
    {
        /// <summary>
        /// Add the movementlist to the form.
        /// </summary>
        /// <param name="ilfGenerator"> Methods used for inline forms </param>
        /// <param name="onChangedAction"> Method for OnChangedAction on field </param>
        /// <param name="selectedType"> Which item should be selected?</param>
        /// <returns></returns>
        internal static InlineFormListField GetDefaultMovementList(InlineFormGenerator ilfGenerator,
                                                           MovementTypes selectedType,
                                                           Action<ChildBase, string, string> onChangedAction)
        {
            // Keys and display texts are identical, so the selected value can be set straight from
            // the enum name. A MovementTypes value not among these keys gives a value that matches
            // no entry.
            var typeDictionary = new Dictionary<string, string>()
            {
                {"PTP", "PTP"},
                {"LIN", "LIN"},
                {"CIR", "CIR"},
                {"KLIN", "KLIN"},
                {"KCIR", "KCIR"},
                {"KPTP", "KPTP"},
                {"SPTP", "SPTP"},
                {"SLIN", "SLIN"},
                {"SCIR", "SCIR"}
            };

            // Shares the list set-up with the servo gun list; only the offered motion types
            // differ.
            return GetMovementTypeListField(ilfGenerator, selectedType, onChangedAction, typeDictionary);
        }

        /// <summary>
        /// Add the movementlist to the form.
        /// </summary>
        /// <param name="ilfGenerator"> Methods used for inline forms </param>
        /// <param name="onChangedAction"> Method for OnChangedAction on field </param>
        /// <param name="selectedType"> Which item should be selected?</param>
        /// <returns></returns>
        internal static InlineFormListField GetServoGunMovementList(InlineFormGenerator ilfGenerator,
                                                            MovementTypes selectedType,
                                                            Action<ChildBase, string, string> onChangedAction)
        {
            // A servo gun offers only PTP and LIN. Any other selected type yields a value that
            // matches no entry.
            var typeDictionary = new Dictionary<string, string>()
            {
                {"PTP", "PTP"},
                {"LIN", "LIN"}
            };

            return GetMovementTypeListField(ilfGenerator, selectedType, onChangedAction, typeDictionary);
        }

        /// <summary>
        /// Get the fields for the spline movement type
        /// </summary>
        /// <param name="ilfGenerator">Methods used for inline forms</param>
        /// <param name="onChangedAction">Method for OnChangedAction on field</param>
        /// <param name="selectedType">Which item should be selected?</param>
        /// <param name="label">Set label if required</param>
        /// <returns></returns>
        internal static InlineFormListField GetSplineMovementList(InlineFormGenerator ilfGenerator,
                                                          MovementTypes selectedType,
                                                          Action<ChildBase, string, string> onChangedAction,
                                                          string label = null)
        {
            // SPL exists only in this list, and SLIN and SCIR appear here as well as in the
            // default list.
            var typeDictionary = new Dictionary<string, string>()
            {
                {"SPL", "SPL"},
                { "SLIN", "SLIN"},
                { "SCIR", "SCIR"}
            };

            // Built inline rather than through GetMovementTypeListField because of the optional
            // label. Same key "Vwbasis.Move" as the other movement lists.
            InlineFormListField cs = ilfGenerator.AddListField("Vwbasis.Move", typeDictionary, onChangedAction);
            // Motion type names are robot keywords and are shown untranslated, both as label and
            // as values.
            cs.TranslateValues = false;
            cs.Translate = false;

            // A null or empty label keeps whatever label AddListField gave the field.
            if (!string.IsNullOrEmpty(label))
            {
                cs.Label = label;
            }
            
            // The enum name must match a dictionary key exactly, case included, e.g. MovementTypes
            // SLIN gives "SLIN".
            cs.Value = selectedType.ToString();

            return cs;
        }

        /// <summary>
        /// Get the Vb on linear
        /// </summary>
        /// <param name="ilfGenerator">Methods used for inline forms</param>
        /// <param name="configAccess">Access to configuration</param>
        /// <param name="value">Current value</param>
        /// <param name="onChangedAction">Event hook</param>
        /// <returns></returns>
        internal static InlineFormIntField GetPathVelocity(InlineFormGenerator ilfGenerator,
                                                          IAcceleratedConfigAccess configAccess,
                                                          int value,
                                                          Action<ChildBase, int, int> onChangedAction)
        {
            // The group keeps label, number field and unit together in one cell of the inline
            // form.
            InlineFormGroup vb = ilfGenerator.AddGroup();
            vb.Translate = false;
            // Limits come from configuration with fallbacks of 1 to 2000 mm/s. The path velocity
            // is absolute, unlike the percentage fields.
            InlineFormIntField vbfield = vb.AddIntField("Vwbasis.VBPath",
                                                        configAccess.GetConfigurationValue("VBpath.Min", 1),
                                                        configAccess.GetConfigurationValue("VBpath.Max", 2000),
                                                        value,
                                                        onChangedAction);
            // The step also comes from configuration and falls back to 1.
            vbfield.Step = configAccess.GetConfigurationValue<int>("VBpath.Step", 1);
            vbfield.Translate = false;
            vbfield.Label = "VB=";
            // The unit label is fixed at mm/s, so configured limits are read in mm/s.
            vb.AddLabel("mm/s").Translate = false;

            return vbfield;
        }

        /// <summary>
        /// Get the Vb on PTP
        /// </summary>
        /// <param name="ilfGenerator">Methods used for inline forms</param>
        /// <param name="configAccess">Access to configuration</param>
        /// <param name="value">Current value</param>
        /// <param name="onChangedAction">Event hook</param>
        /// <returns></returns>
        internal static InlineFormIntField GetPtpVelocity(InlineFormGenerator ilfGenerator,
                                                          IAcceleratedConfigAccess configAccess,
                                                          int value,
                                                          Action<ChildBase, int, int> onChangedAction)
        {
            // Same layout as GetPathVelocity, but with PTP limits as a percentage.
            InlineFormGroup vb = ilfGenerator.AddGroup();
            vb.Translate = false;
            // The field key is "Vwbasis.VBPath" here as well, so PTP and path velocity share one
            // key. Only the configuration keys differ (VBptp.*, fallback 1 to 100).
            InlineFormIntField vbfield = vb.AddIntField("Vwbasis.VBPath",
                                                        configAccess.GetConfigurationValue("VBptp.Min", 1),
                                                        configAccess.GetConfigurationValue("VBptp.Max", 100),
                                                        value,
                                                        onChangedAction);
            vbfield.Step = configAccess.GetConfigurationValue<int>("VBptp.Step", 1);
            vbfield.Translate = false;
            vbfield.Label = "VB=";
            vb.AddLabel("%").Translate = false;

            return vbfield;
        }

        /// <summary>
        /// Get the Ve
        /// </summary>
        /// <param name="ilfGenerator">Methods used for inline forms</param>
        /// <param name="configAccess">Access to configuration</param>
        /// <param name="value">Current value</param>
        /// <param name="onChangedAction">Event hook</param>
        /// <returns></returns>
        internal static InlineFormIntField GetEndVelocity(InlineFormGenerator ilfGenerator,
                                                          IAcceleratedConfigAccess configAccess,
                                                          int value,
                                                          Action<ChildBase, int, int> onChangedAction)
        {
            // End velocity group in percent.
            InlineFormGroup ve = ilfGenerator.AddGroup();
            ve.Translate = false;
            // The fallback minimum is 0, not 1, so an end velocity of zero can be entered.
            InlineFormIntField vefield = ve.AddIntField("Vwbasis.VE",
                                                        configAccess.GetConfigurationValue("VEnd.Min", 0),
                                                        configAccess.GetConfigurationValue("VEnd.Max", 100),
                                                        value,
                                                        onChangedAction);
            vefield.Step = configAccess.GetConfigurationValue<int>("VEnd.Step", 1);
            vefield.Translate = false;
            vefield.Label = "VE=";
            ve.AddLabel("%").Translate = false;

            return vefield;
        }

        /// <summary>
        /// Get the Acceleration
        /// </summary>
        /// <param name="ilfGenerator">Methods used for inline forms</param>
        /// <param name="configAccess">Access to configuration</param>
        /// <param name="value">Current value</param>
        /// <param name="onChangedAction">Event hook</param>
        /// <returns></returns>
        internal static InlineFormIntField GetAcceleration(InlineFormGenerator ilfGenerator,
                                                           IAcceleratedConfigAccess configAccess,
                                                           int value,
                                                           Action<ChildBase, int, int> onChangedAction)
        {
            // Acceleration group in percent, with fallback limits of 1 to 100 and a step of 1.
            InlineFormGroup acc = ilfGenerator.AddGroup();
            acc.Translate = false;
            InlineFormIntField accField = acc.AddIntField("Vwbasis.ACC",
                                               configAccess.GetConfigurationValue("ACC.Min", 1),
                                               configAccess.GetConfigurationValue("ACC.Max", 100),
                                               value,
                                                onChangedAction);
            accField.Translate = false;
            accField.Step = configAccess.GetConfigurationValue<int>("ACC.Step", 1);
            accField.Label = "ACC=";
            acc.AddLabel("%").Translate = false;

            return accField;
        }

        /// <summary>
        /// Get the list for the movementtypes
        /// </summary>
        /// <param name="ilfGenerator">Crreates the InlineFormForm</param>
        /// <param name="selectedType">Which Item should be selected</param>
        /// <param name="onChangedAction">What to trigger if something changed</param>
        /// <param name="typeDictionary">Which elements should be in list</param>
        /// <returns></returns>
        private static InlineFormListField GetMovementTypeListField(InlineFormGenerator ilfGenerator,
                                                            MovementTypes selectedType,
                                                            Action<ChildBase, string, string> onChangedAction,
                                                            Dictionary<string, string> typeDictionary)
        {
            // Single place where the fixed movement lists are built; callers decide only which
            // types are offered.
            InlineFormListField cs = ilfGenerator.AddListField("Vwbasis.Move", typeDictionary, onChangedAction);
            cs.TranslateValues = false;
            cs.Translate = false;
            // Set after the field exists, so the chosen entry shows up when the form opens.
            cs.Value = selectedType.ToString();

            return cs;
        }
    }
}
