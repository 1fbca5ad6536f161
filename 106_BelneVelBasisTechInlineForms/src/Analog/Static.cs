/*
 * Implements an inline form that sets one analog output channel to a fixed value.
 * OnDisplayInlineForm fills Channel and Value from parameters, module parameters, the global cache
 * or defaults, and builds a channel list and a value field whose handlers update the properties.
 * On accept, GenerateKrl builds a fold with a parameter block and an assignment to $ANOUT of the
 * channel, WriteKrl places it, and the values are stored as last used. OnBlockChange merges
 * changed keys and regenerates the fold in place, and OnMigrateParameters maps positional keys "2"
 * and "4".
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
	public class Static : InlineFormProviderBase
	{
		/// <summary>
		/// These are the same key strings that Dynamic.cs uses for its channel and factor.
		/// </summary>
		private const string ChannelString = "Landalia.Analog.Channel";
		private const string ValueString = "Landalia.Analog.Value";

		private InlineFormListField listField;
		private InlineFormRealField valueField;

		/// <summary>
		/// Gets or sets the channel
		/// </summary>
		/// <value>The channel</value>
		public string Channel { get; set; }

		/// <summary>
		/// Gets or sets the value
		/// </summary>
		/// <value>The value</value>
		public double Value { get; set; }

		/// <inheritdoc />
		protected override bool CanCloseInlineForm()
		{
			// Inputs are committed before the check; a failed check keeps the form open with its
			// messages written.
			this.InlineFormGenerator.UpdatePendingInputs();
			if (!this.InlineFormGenerator.CheckInlineformForErrorsAndWriteMessage(this.Messages))
			{
				return false;
			}
			return true;
		}

		/// <inheritdoc />
		protected override bool CanDoBlockChange(InlineFormParameters parameters)
		{
			// Either key alone is enough to accept the change; otherwise the base class decides.
			if (parameters.ContainsKey(ChannelString))
			{
				return true;
			}
			if (parameters.ContainsKey(ValueString))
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
			// Only the changed keys overwrite this block's values, and then the properties and the
			// fold are rebuilt from the merged set.
			if (changedParameters.ContainsKey(ChannelString))
			{
				parametersOfMe.AddOrChange(ChannelString, changedParameters[ChannelString]);
			}
			if (changedParameters.ContainsKey(ValueString))
			{
				parametersOfMe.AddOrChange(ValueString, changedParameters[ValueString]);
			}
			this.InitialiseProperties(parametersOfMe);
			string krlOut = this.GenerateKrl();
			this.Module.ReplaceCurrentFold(krlOut);
		}

		/// <inheritdoc />
		protected override void OnCloseInlineForm(bool accept)
		{
			// On cancel nothing is written or saved.
			base.OnCloseInlineForm(accept);
			if (accept)
			{
				string krlOut = this.GenerateKrl();
				this.WriteKrl(krlOut);
				this.SaveLastUsedValuesToGlobalCacheAndModuleParameters();
			}
		}

		/// <inheritdoc />
		protected override System.Windows.Controls.Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
		{
			this.InitialiseProperties(parameters);

			Dictionary<string, string> channels = GetChannels();
			this.listField = this.InlineFormGenerator.AddListField(ChannelString, channels, this.OnChannelChanged);
			this.listField.Value = this.Channel;

			// The "=" label is not kept in a field because this form never hides anything.
			this.InlineFormGenerator.AddLabel("=");
			// The value field accepts -1.0 to 1.0; loaded values are not clamped here.
			this.valueField = this.InlineFormGenerator.AddRealField(ValueString, -1.0, 1.0, this.Value, this.OnValueChanged);

			this.SoftKeyBars["Default"].Show();
			return this.InlineFormGenerator.GenerateControl(this.Resources.GetString("Anout"));
		}

		/// <inheritdoc />
		protected override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
		{
			// parameter migration support
			InlineFormParameters migratedParameters = base.OnMigrateParameters(parameters);
			migratedParameters.Add("IlfProvider", this.ProviderName);
			// "CHANNEL_2" becomes "2", matching the keys of the channel list.
			migratedParameters.Add(ChannelString, parameters["2"].Replace("CHANNEL_", string.Empty));
			migratedParameters.Add(ValueString, parameters["4"]);
			return migratedParameters;
		}

		private static Dictionary<string, string> GetChannels()
		{
			Dictionary<string, string> channels = new Dictionary<string, string>();
			// Runs for i = 1 through 32.
			for (int i = 1; i < 33; i++)
			{
				string value = i.ToString(CultureInfo.InvariantCulture);
				channels.Add(value, $"Channel {value}");
			}
			return channels;
		}

		private string GenerateKrl()
		{
			StatementList list = new StatementList();
			// The value is formatted with double.ToString in the invariant culture, not
			// KrlConvert; for channel "2" and value 0.25 the fold reads "ANOUT Channel_2=0.25
			// ;%{PE}".
			list.Add(new Fold { Value = $"ANOUT Channel_{this.Channel}={this.Value.ToString(CultureInfo.InvariantCulture)} ;%{{PE}}" });
			list.Add(this.GetParameters(), "FoldParametersStart", "FoldParametersEnd");
			// For channel "2" the assignment target is "$ANOUT[2]", and its value is set to the
			// same invariant string.
			string control = $"$ANOUT[{this.Channel}]";
			Assignment ass = new Assignment(control);
			ass.SetId(control, this.Value.ToString(CultureInfo.InvariantCulture));
			list.Add(ass);
			list.Add(new FoldEnd());
			return list.ToKrl();
		}

		private InlineFormParameters GetParameters()
		{
			InlineFormParameters parameters = new InlineFormParameters();
			parameters.Add("IlfProvider", this.ProviderName);
			parameters.Add(ChannelString, this.Channel);
			// The invariant format lets the stored text read back the same way under any culture.
			parameters.Add(ValueString, this.Value.ToString(CultureInfo.InvariantCulture));
			return parameters;
		}

		private void InitialiseProperties(InlineFormParameters parameters)
		{
			this.Channel = ParameterHelper.GetInitialValue(ChannelString, parameters, this.ModuleParameters, this.GlobalCache, "1");
			// Falls back to channel "1" and value 0.0.
			this.Value = ParameterHelper.GetInitialValue(ValueString, parameters, this.ModuleParameters, this.GlobalCache, 0.0);
		}

		private void OnChannelChanged(ChildBase field, string oldValue, string newValue)
		{
			this.Channel = newValue;
		}

		private void OnValueChanged(ChildBase field, double oldValue, double newValue)
		{
			this.Value = newValue;
		}

		private void SaveLastUsedValuesToGlobalCacheAndModuleParameters()
		{
			this.SaveValueToGlobalCacheAndModulParameters(ChannelString, this.Channel);
			// Value is passed as a boxed double and stored in the module parameters as an
			// invariant string.
			this.SaveValueToGlobalCacheAndModulParameters(ValueString, this.Value);
		}

		private void SaveValueToGlobalCacheAndModulParameters(string parameterIdentifier, object value)
		{
			this.GlobalCache.AddOrChange(parameterIdentifier, value);
			this.ModuleParameters.AddOrChangeWithEncode(parameterIdentifier, Convert.ToString(value, CultureInfo.InvariantCulture));
		}

		private void WriteKrl(string krl)
		{
			// When a block is being modified, its top-level fold is replaced; otherwise the lines
			// go after the closed fold under the cursor, or at the line where the cursor was when
			// the form opened.
			if (this.OpenReason.OpenAction == OpenActions.ModifyBlock)
			{
				this.Module.ReplaceCurrentTopLevelFold(krl);
			}
			else if (this.Module.CursorWasOnClosedFoldOnOpening)
			{
				int lines = this.Module.InsertLinesAfterCurrentFold(krl);
				this.Module.LineCursorIsOn = lines + 1;
			}
			else
			{
				this.Module.InsertLines(this.Module.LineCursorWasOnOpening, krl);
				this.Module.LineCursorIsOn = this.Module.LineCursorWasOnOpening + 1;
			}
		}
	}
}
