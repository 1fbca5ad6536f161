namespace LanviTix.ProgrammingCore.Transformation.KrlToModel
{
	using System;

	/// <summary>
	/// Represents an exception that can be raised when a specified KRL statement cannot be translated into a statement.
	/// </summary>
	public class ImpossibleTransformationException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImpossibleTransformationException"/> class.
		/// </summary>
		/// <param name="message">The message that describes the transformation error.</param>
		public ImpossibleTransformationException(string message)
			: base(message)
		{
		}
	}
}
