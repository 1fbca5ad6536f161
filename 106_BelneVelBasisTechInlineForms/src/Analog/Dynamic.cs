/*
 * Implements an inline form for an analog output statement that either switches a channel off or
 * drives it with a factor times a chosen control variable, plus an offset and a delay.
 * OnDisplayInlineForm fills the properties from the given parameters, the module parameters, the
 * global cache or built-in defaults, then builds the fields, and each field's change handler
 * copies its value into a property. On accept, OnCloseInlineForm renders the properties into a
 * fold through GenerateKrl, places it with WriteKrl and stores the values as last used.
 * OnBlockChange merges changed keys into this block's parameters and regenerates the fold in
 * place. OnMigrateParameters maps numbered positional parameters onto the named keys.
 */
namespace BelneVel.BasisTech.InlineForms.Analog
{
	using BelneVel.Common.Technology.InlineFormGeneration;
	using BelneVel.Common.Technology.Krl;
	using BelneVel.Common.Technology.TechHandler2;
	using BelneVel.Krl;

	using System;
	using System.Collections.Generic;
	using System.Globalization;

	using Helper;

	/// <summary>
	/// Inlineform for analog outputs
	/// </summary>
	public class Dynamic : InlineFormProviderBase
	{
		/// <summary>
		/// Each key names one value in the fold's parameter block, the module parameters and the
		/// global cache; ValueKey carries the Factor. The channel and value key strings are the
		/// same ones Static.cs uses.
		/// </summary>
		private const string ChannelKey = "Landalia.Analog.Channel";
		private const string ControlKey = "Landalia.Analog.Control";
		private const string DelayKey = "Landalia.Analog.Delay";
		private const string OffsetKey = "Landalia.Analog.Offset";
		private const string OnOffKey = "Landalia.Analog.OnOff";
		private const string ValueKey = "Landalia.Analog.Value";

		/// <summary>
		/// Kept as fields so SetVisibility can reach them later, which means SetVisibility only
		/// works after OnDisplayInlineForm has created them.
		/// </summary>
		private InlineFormListField controlVariablesField;
		private InlineFormRealField delayField;
		private InlineFormLabel equalsLabelField;
		private InlineFormRealField factorField;
		private InlineFormLabel factorLabelField;
		private InlineFormGroup group;
		private InlineFormListField listField;
		private InlineFormRealField offsetField;
		private InlineFormListField onOffField;

		/// <summary>
		/// Gets or sets the channel
		/// </summary>
		/// <value>The channel</value>
		public string Channel { get; set; }

		/// <summary>
		/// Gets or sets the control variable
		/// </summary>
		/// <value>The control variable</value>
		public string Control { get; set; }

		/// <summary>
		/// Gets or sets the delay
		/// </summary>
		/// <value>The delay</value>
		public double Delay { get; set; }

		/// <summary>
		/// Gets or sets the factor for the control variable
		/// </summary>
		/// <value>The factor</value>
		public double Factor { get; set; }

		/// <summary>
		/// Gets or sets the offset
		/// </summary>
		/// <value>The offset</value>
		public double Offset { get; set; }

		/// <summary>
		/// Determine value of OnOff variable
		/// </summary>
		/// <value>The on off state</value>
		public string OnOff { get; set; }

		/// <inheritdoc />
		protected override bool CanCloseInlineForm()
		{
			// Pending inputs are committed before validation, so the check and the later
			// GenerateKrl both see what is currently entered.
			this.InlineFormGenerator.UpdatePendingInputs();
			// Returning false keeps the form open, and the check writes its error text into
			// Messages.
			if (!this.InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(this.Messages))
			{
				return false;
			}
			return true;
		}

		/// <inheritdoc />
		protected override bool CanDoBlockChange(InlineFormParameters parameters)
		{
			// The block change is accepted as soon as any one of the six keys is present; the base
			// class decides only when none of them is.
			if (parameters.ContainsKey(ChannelKey))
			{
				return true;
			}
			if (parameters.ContainsKey(ValueKey))
			{
				return true;
			}
			if (parameters.ContainsKey(OnOffKey))
			{
				return true;
			}
			if (parameters.ContainsKey(ControlKey))
			{
				return true;
			}
			if (parameters.ContainsKey(OffsetKey))
			{
				return true;
			}
			if (parameters.ContainsKey(DelayKey))
			{
				return true;
			}
			return base.CanDoBlockChange(parameters);
		}

		/// <inheritdoc />
		protected override InlineFormParameters GetChangedValues()
		{
			return this.InlineFormGenerator.GetChangedValues();
		}

		/// <inheritdoc />
		protected override void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
		{
			// Only keys present in changedParameters are copied, so this block keeps its own
			// values for the rest before the properties are read back from the merged set.
			if (changedParameters.ContainsKey(ChannelKey))
			{
				parametersOfMe.AddOrChange(ChannelKey, changedParameters[ChannelKey]);
			}
			if (changedParameters.ContainsKey(ValueKey))
			{
				parametersOfMe.AddOrChange(ValueKey, changedParameters[ValueKey]);
			}
			if (changedParameters.ContainsKey(OnOffKey))
			{
				parametersOfMe.AddOrChange(OnOffKey, changedParameters[OnOffKey]);
			}
			if (changedParameters.ContainsKey(ControlKey))
			{
				parametersOfMe.AddOrChange(ControlKey, changedParameters[ControlKey]);
			}
			if (changedParameters.ContainsKey(OffsetKey))
			{
				parametersOfMe.AddOrChange(OffsetKey, changedParameters[OffsetKey]);
			}
			if (changedParameters.ContainsKey(DelayKey))
			{
				parametersOfMe.AddOrChange(DelayKey, changedParameters[DelayKey]);
			}
			this.InitialiseProperties(parametersOfMe);
			string krlOut = this.GenerateKrl();
			// This call replaces the current fold, while WriteKrl uses ReplaceCurrentTopLevelFold
			// when a block is being modified.
			this.Module.ReplaceCurrentFold(krlOut);
		}

		/// <inheritdoc />
		protected override void OnCloseInlineForm(bool accept)
		{
			// On cancel nothing is written and no last used values are stored.
			base.OnCloseInlineForm(accept);
			if (accept)
			{
				string krlOut = this.GenerateKrl();
				this.WriteKrl(krlOut);
				// Values are stored only on accept, so the next form that finds no value in its
				// parameters can fall back to these.
				this.SaveLastUsedValuesToGlobalCacheAndModuleParameters();
			}
		}

		/// <inheritdoc />
		protected override System.Windows.Controls.Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
		{
			this.InitialiseProperties(parameters);
			// The list offers exactly ON and OFF, with keys equal to labels; the visibility checks
			// compare against "ON", so any other value hides the equation fields.
			this.onOffField = this.InlineFormGenerator.AddListField(OnOffKey, new Dictionary<string, string> { { "ON", "ON" }, { "OFF", "OFF" } }, this.OnOnOffChanged);
			this.onOffField.Value = this.OnOff;

			// Channel keys run from "1" to "32", matching the form that OnMigrateParameters
			// produces after it strips "CHANNEL_".
			Dictionary<string, string> channels = GetChannels();
			this.listField = this.InlineFormGenerator.AddListField(ChannelKey, channels, this.OnChannelChanged);
			this.listField.Value = this.Channel;

			this.equalsLabelField = this.InlineFormGenerator.AddLabel("=");

			// The factor, the "*" label and the control list sit in one group, and SetVisibility
			// hides the group along with each member.
			this.group = this.InlineFormGenerator.AddGroup();
			// The factor is bounded to 0.0 to 10.0 and stored under ValueKey, not under a separate
			// factor key.
			this.factorField = this.group.AddRealField(ValueKey, 0.0, 10.0, this.Factor, this.OnFactorChanged);
			this.factorLabelField = this.group.AddLabel("*");

			Dictionary<string, string> controlVariables = GetControlVariables();
			this.controlVariablesField = this.group.AddListField(ControlKey, controlVariables, this.OnControlChanged);
			this.controlVariablesField.Value = this.Control;

			// The offset is bounded to -1.0 to 1.0, and the delay below is bounded to -0.2 to 0.5
			// seconds.
			this.offsetField = this.InlineFormGenerator.AddRealField(OffsetKey, -1.0, 1.0, this.Offset, this.OnOffsetChanged);
			this.offsetField.Label = "Offset";

			this.delayField = this.InlineFormGenerator.AddRealField(DelayKey, -0.2, 0.5, this.Delay, this.OnDelayChanged);
			this.delayField.Label = "Delay";
			this.delayField.Unit = "sec";

			// Runs only after every field exists; for example, a loaded OnOff of "OFF" leaves only
			// the on/off and channel lists visible.
			this.SetVisibility(this.OnOff == "ON");

			this.SoftKeyBars["Default"].Show();
			return this.InlineFormGenerator.GenerateControl(this.Resources.GetString("Anout"));
		}

		/// <inheritdoc />
		protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
		{
			// parameter migration support
			InlineFormParameters migratedParameters = base.OnMigrateParameters(parameters);
			// Reads positional keys "2", "3", "5", "7", "9" and "12"; "CHANNEL_3" becomes "3", and
			// Substring(1) drops the first character of the control, while GenerateKrl writes a
			// "$" before Control.
			migratedParameters.Add("IlfProvider", this.ProviderName);
			migratedParameters.Add(OnOffKey, parameters["2"]); // OnOff
			migratedParameters.Add(ChannelKey, parameters["3"].Replace("CHANNEL_", string.Empty));
			migratedParameters.Add(ValueKey, parameters["5"]); // Factor
			migratedParameters.Add(ControlKey, parameters["7"].Substring(1)); // Control
			migratedParameters.Add(OffsetKey, parameters["9"]); // Offset
			migratedParameters.Add(DelayKey, parameters["12"]); // Delay
			return migratedParameters;
		}

		private static Dictionary<string, string> GetChannels()
		{
			Dictionary<string, string> channels = new Dictionary<string, string>();
			// Runs for i = 1 through 32, giving 32 entries.
			for (int i = 1; i < 33; i++)
			{
				string value = i.ToString(CultureInfo.InvariantCulture);
				channels.Add(value, $"Channel {value}");
			}
			return channels;
		}

		private static Dictionary<string, string> GetControlVariables()
		{
			Dictionary<string, string> controlVariables = new Dictionary<string, string>();
			controlVariables.Add("VEL_ACT", "VEL_ACT");
			// Adds TECHVAL[1] through TECHVAL[6] after VEL_ACT, seven entries in all.
			for (int techval = 1; techval < 7; techval++)
			{
				string value = $"TECHVAL[{techval.ToString(CultureInfo.InvariantCulture)}]";
				controlVariables.Add(value, value);
			}
			return controlVariables;
		}

		private string GenerateKrl()
		{
			// With ON, channel 3 and control VEL_ACT, the fold line reads "ANOUT ON Channel_3=<f>
			// * VEL_ACT Offset=<o> Delay=<d> [sec] ;%{PE}", where the doubled braces produce
			// "{PE}". With OFF it reads "ANOUT OFF Channel_3 ;%{PE}".
			string inComment = $"={KrlConvert.ToString(this.Factor)} * {this.Control} Offset={KrlConvert.ToString(this.Offset)} Delay={KrlConvert.ToString(this.Delay)} [sec]";
			StatementList list = new StatementList();
			list.Add(new Fold { Value = $"ANOUT {this.OnOff} Channel_{this.Channel}{(this.OnOff == "ON" ? inComment : string.Empty)} ;%{{PE}}" });
			// The parameter block from GetParameters is placed inside the fold between the two
			// named markers.
			list.Add(this.GetParameters(), "FoldParametersStart", "FoldParametersEnd");

			// A negative offset keeps its own minus sign and anything else gets a "+" prefix, so
			// the ON statement reads "ANOUT ON CHANNEL_3=<f>*$VEL_ACT+<o> DELAY=<d>", and OFF
			// yields just "ANOUT OFF CHANNEL_3".
			string offsetSign = this.Offset < 0.0 ? KrlConvert.ToString(this.Offset) : "+" + KrlConvert.ToString(this.Offset);
			string equation = this.OnOff == "ON" ? $"={KrlConvert.ToString(this.Factor)}*${this.Control}{offsetSign} DELAY={KrlConvert.ToString(this.Delay)}" : string.Empty;
			list.Add(new StatementGeneral { Stuff = $"ANOUT {this.OnOff} CHANNEL_{this.Channel}{equation}" });
			list.Add(new FoldEnd());
			return list.ToKrl();
		}

		/// <summary>
		/// The numbers here use KrlConvert.ToString, the same formatter as the statement, whereas
		/// SaveValueToGlobalCacheAndModulParameters uses Convert.ToString with the invariant
		/// culture.
		/// </summary>
		private InlineFormParameters GetParameters()
		{
			InlineFormParameters parameters = new InlineFormParameters();
			parameters.Add("IlfProvider", this.ProviderName);
			parameters.Add(OnOffKey, this.OnOff);
			parameters.Add(ChannelKey, this.Channel);
			parameters.Add(ValueKey, KrlConvert.ToString(this.Factor));
			parameters.Add(ControlKey, this.Control);
			parameters.Add(OffsetKey, KrlConvert.ToString(this.Offset));
			parameters.Add(DelayKey, KrlConvert.ToString(this.Delay));
			return parameters;
		}

		private void InitialiseProperties(InlineFormParameters parameters)
		{
			// The last argument is each key's fallback: channel "1", "ON", "VEL_ACT", factor 1.0,
			// and offset and delay 0.0.
			this.Channel = ParameterHelper.GetInitialValue(ChannelKey, parameters, this.ModuleParameters, this.GlobalCache, "1");
			this.OnOff = ParameterHelper.GetInitialValue(OnOffKey, parameters, this.ModuleParameters, this.GlobalCache, "ON");
			this.Control = ParameterHelper.GetInitialValue(ControlKey, parameters, this.ModuleParameters, this.GlobalCache, "VEL_ACT");
			this.Factor = ParameterHelper.GetInitialValue(ValueKey, parameters, this.ModuleParameters, this.GlobalCache, 1.0);
			this.Offset = ParameterHelper.GetInitialValue(OffsetKey, parameters, this.ModuleParameters, this.GlobalCache, 0.0);
			this.Delay = ParameterHelper.GetInitialValue(DelayKey, parameters, this.ModuleParameters, this.GlobalCache, 0.0);
		}

		/// <summary>
		/// Like the other handlers, this only mirrors the field into its property; no statement is
		/// generated until the form closes.
		/// </summary>
		private void OnChannelChanged(ChildBase field, string oldValue, string newValue)
		{
			this.Channel = newValue;
		}

		private void OnControlChanged(ChildBase field, string oldValue, string newValue)
		{
			this.Control = newValue;
		}

		private void OnDelayChanged(ChildBase field, double oldValue, double newValue)
		{
			this.Delay = newValue;
		}

		private void OnFactorChanged(ChildBase field, double oldValue, double newValue)
		{
			this.Factor = newValue;
		}

		private void OnOffsetChanged(ChildBase field, double oldValue, double newValue)
		{
			this.Offset = newValue;
		}

		private void OnOnOffChanged(ChildBase childBase, string oldValue, string newValue)
		{
			this.OnOff = newValue;
			// Only the exact string "ON" shows the equation fields.
			bool visible = newValue == "ON";
			this.SetVisibility(visible);
		}

		/// <summary>
		/// Factor, Offset and Delay are passed as boxed doubles, so the cache receives the object
		/// and the module parameters receive its invariant string.
		/// </summary>
		private void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
		{
			this.SaveValueToGlobalCacheAndModulParameters(ChannelKey, this.Channel);
			this.SaveValueToGlobalCacheAndModulParameters(OnOffKey, this.OnOff);
			this.SaveValueToGlobalCacheAndModulParameters(ControlKey, this.Control);
			this.SaveValueToGlobalCacheAndModulParameters(ValueKey, this.Factor);
			this.SaveValueToGlobalCacheAndModulParameters(OffsetKey, this.Offset);
			this.SaveValueToGlobalCacheAndModulParameters(DelayKey, this.Delay);
		}

		private void SaveValueToGlobalCacheAndModulParameters(string parameterIdentifier, object value)
		{
			this.GlobalCache.AddOrChange(parameterIdentifier, value);
			// The invariant culture keeps a value such as 0.5 as "0.5" even when the current
			// culture uses a decimal comma.
			this.ModuleParameters.AddOrChangeWithEncode(parameterIdentifier, Convert.ToString(value, CultureInfo.InvariantCulture));
		}

		private void SetVisibility(bool visible)
		{
			try
			{
				// Resume sits in finally, so refresh is restored even if a visibility setter
				// throws partway through the seven changes.
				this.InlineFormGenerator.SuspendRefreshInlineForm();
				this.factorField.IsVisible = visible;
				this.controlVariablesField.IsVisible = visible;
				this.factorLabelField.IsVisible = visible;
				this.equalsLabelField.IsVisible = visible;
				this.group.IsVisible = visible;
				this.offsetField.IsVisible = visible;
				this.delayField.IsVisible = visible;
			}
			finally
			{
				this.InlineFormGenerator.ResumeRefreshInlineForm();
			}
		}

		private void WriteKrl(string krl)
		{
			// When a block is being modified, its top-level fold is replaced; otherwise the new
			// lines are inserted relative to where the cursor was when the form opened.
			if (this.OpenReason.OpenAction == OpenActions.ModifyBlock)
			{
				this.Module.ReplaceCurrentTopLevelFold(krl);
			}
			else if (this.Module.CursorWasOnClosedFoldOnOpening)
			{
				// The returned count plus one becomes the cursor line.
				int lines = this.Module.InsertLinesAfterCurrentFold(krl);
				this.Module.LineCursorIsOn = lines + 1;
			}
			else
			{
				// The cursor then moves to one line below the insertion line.
				this.Module.InsertLines(this.Module.LineCursorWasOnOpening, krl);
				this.Module.LineCursorIsOn = this.Module.LineCursorWasOnOpening + 1;
			}
		}
	}
}
