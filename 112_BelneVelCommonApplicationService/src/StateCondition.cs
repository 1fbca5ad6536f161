using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Syritia.Components;
using BelneVel.Common.ApplicationServices.GlobalState;
using BelneVel.Common.Configuration;

namespace BelneVel.Common.ApplicationServices
{
	/// <summary>
	/// A condition on a global state: the state's value must match the regular expression <see cref="Result"/>.
	/// </summary>
	public class StateCondition : SyritiaComponentConfigurationListItem
	{
		/// <summary>
		/// Gets or sets the name of the global state.
		/// </summary>
		[XmlAttribute("State")]
		[Description("The name of the global state")]
		public string State { get; set; }

		/// <summary>
		/// Gets or sets the regular expression the whole state value must match.
		/// </summary>
		[XmlAttribute("Result")]
		[Description("Regular expression for the expected state value")]
		public string Result { get; set; }

		/// <summary>
		/// Tells whether a state value fulfils the condition.
		/// </summary>
		public bool ResultMatches(string value)
		{
			return value != null && Regex.IsMatch(value, "^(?:" + this.Result + ")$");
		}

		/// <summary>
		/// Throws if the global state named by this condition is not known to the provider.
		/// </summary>
		public void CheckStateKnown(IGlobalStateProvider provider)
		{
			if (provider == null)
			{
				throw new ArgumentNullException("provider");
			}

			if (!provider.IsStateKnown(this.State))
			{
				throw new InvalidConfigFileException(string.Format("The global state \"{0}\" used in a condition is not known.", this.State));
			}
		}

		/// <summary>
		/// Validates the configuration.
		/// </summary>
		public override void Validate()
		{
			base.Validate();

			ConfigurationHelpers.CheckStringProperty(this, "State");
			ConfigurationHelpers.CheckStringProperty(this, "Result");

			this.IsValid = true;
		}

		public override bool Equals(object obj)
		{
			StateCondition other = obj as StateCondition;
			return other != null && other.State == this.State && other.Result == this.Result;
		}

		public override int GetHashCode()
		{
			return (this.State ?? string.Empty).GetHashCode() ^ (this.Result ?? string.Empty).GetHashCode();
		}
	}
}
