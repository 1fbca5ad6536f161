/*
 * Shows a single ON/OFF list field for the "State" parameter and converts older parameter sets
 * into that layout. Before display, EnsureParameters fills in a missing "State" value, taking it
 * from GlobalCache first, then ModuleParameters, and otherwise "OFF". OnFirstUsing registers the
 * softkey bar and its command, and OnDisplayInlineForm later shows that bar by the same name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BelneVel.Common.Technology.TechHandler2;
using System.Windows.Controls;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.Krl;
using Krl = BelneVel.Krl;

namespace BelneVel.BasisTech.InlineForms.Logics
{
    internal class IBUS : InlineFormProviderBase
    {
        /// <summary>
        /// Kept so the list field made during display stays reachable after OnDisplayInlineForm
        /// returns.
        /// </summary>
        private InlineFormListField ibusField;
        private const string SoftKeyBarName = "BelneVel.BasisTech.InlineForms.Logics.IBUS";
        private const string SwitchToWaitCmdKey = "BelneVel.BasisTech.InlineForms.Logics.IBUS.SwitchToWait";
        private const string IbusFieldString = "State";

        protected override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
        {
            // Runs first so that the read of parameters["State"] below always finds a key.
            EnsureParameters(parameters);
           
            ibusField = InlineFormGenerator.AddListField("BelneVel.BasisTech.InlineForms.OutValue", new Dictionary<string, string>(){ {"ON", "ON"}, {"OFF", "OFF"} });
            ibusField.Label = "IBUS";
            ibusField.Value = parameters[IbusFieldString];
            // This depends on the bar having been registered under SoftKeyBarName in OnFirstUsing.
            SoftKeyBars[SoftKeyBarName].Show();
            return InlineFormGenerator.GenerateControl(string.Empty);
        }

        protected override void OnFirstUsing()
        {
            base.OnFirstUsing();
            
            Commands.AddCommand(SwitchToWaitCmdKey,"PULSE",SwitchToWait);

            // The command sits in the second of the five positions after the bar name; the other
            // positions stay empty.
            SoftKeyBars.AddSoftKeyBar(SoftKeyBarName, null, SwitchToWaitCmdKey, null, null, null);
        }

        protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
        {
            var newParams = base.OnMigrateParameters(parameters);
            
            newParams.Add("IlfProvider", this.ProviderName);
            // Trim('#') removes leading and trailing '#' characters, so an old value "#ON" becomes
            // "ON" and matches the ON/OFF list keys.
            newParams.Add(IbusFieldString, parameters["2"].Trim('#'));
        
            return newParams;
        }

        private void SwitchToWait(object[] obj)
        {
        }

        private void EnsureParameters(InlineFormParameters parameters)
        {
            if (!parameters.ContainsKey(IbusFieldString))
            {
                InitDefaultValue(parameters, IbusFieldString, "OFF");
            }
        }

        private void InitDefaultValue(InlineFormParameters parameters, string key, string defaultValue)
        {
            // Order of precedence: GlobalCache, then ModuleParameters, then the default. Values
            // from the caches are formatted with the invariant culture.
            if (GlobalCache.ContainsKey(key))
            {
                parameters.Add(key, Convert.ToString(GlobalCache[key], CultureInfo.InvariantCulture));
            }
            else if (ModuleParameters.ContainsKey(key))
            {
                parameters.Add(key, Convert.ToString(ModuleParameters[key], CultureInfo.InvariantCulture));
            }
            else
            {
                parameters.Add(key, defaultValue);
            }
        }

    }
}
