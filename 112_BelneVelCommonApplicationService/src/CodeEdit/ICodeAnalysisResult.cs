using BelneVel.Common.Configuration;


namespace BelneVel.Common.ApplicationServices.CodeEdit
{
	/// <summary> 
	/// Provides a message that results from a code analysis.
	/// </summary>
	public interface ICodeAnalysisResult
	{
		/// <summary>
		/// The source file path.
		/// </summary>
		string Path { get; }

		/// <summary>
		/// The line where the message occurs.
		/// </summary>
		LineSpan Position { get; }

		/// <summary>
		/// Identifies the level of the massage.
		/// </summary>
		Severity Severity { get; }

		/// <summary>
		/// The resource identifier of the message.
		/// </summary>
		string ResourceIdentifier { get; }

		/// <summary>
		/// The resource key.
		/// </summary>
		string ResourceKey { get; }

		/// <summary>
		/// The message parameters.
		/// </summary>
		object[] MessageParams { get; }
	}
}
