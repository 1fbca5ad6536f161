namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// Maps a parameter to a named robot-language argument; Order places it among arguments, and
	/// null leaves it unordered.
	/// </summary>
	public interface IKrlParameter : IParameterAttribute
	{
		string ParameterName { get; }

		/// <summary>
		/// Gets the krl converted value.
		/// </summary>
		/// <returns>The krl converted value.</returns>
		string GetKrlParameterValue();

		int? Order { get; }

		bool IsEnabled { get; }

		IKrlParameterLogic ParameterLogic { get; set; }

		string ParameterValue { get; }

		/// <summary>
		/// Reverse of GetKrlParameterValue, used when importing code.
		/// </summary>
		void ImportValue(string krlParameterValue);
    }
}
