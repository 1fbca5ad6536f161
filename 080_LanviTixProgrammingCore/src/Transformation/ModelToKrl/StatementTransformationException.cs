namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
	using System;
	using System.Text;
	using TelveVo.Create3D;

	/// <summary>
	/// Represents an exception that can be raised when a statement cannot be transformed to KRL code.
	/// </summary>
	public class StatementTransformationException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="StatementTransformationException"/> class.
		/// </summary>
		/// <param name="statement">The statement.</param>
		/// <param name="innerException">An exception that caused the transformation to fail.</param>
		public StatementTransformationException(IStatement statement, Exception innerException)
			: base(CreatedMessage(statement, innerException?.Message), innerException)
		{
			// The base call has already run with a null message, so this check throws only after
			// construction has started. Passing null innerException is never allowed.
			if (innerException == null)
			{
				throw new ArgumentNullException(nameof(innerException));
			}

			this.Statement = statement ?? throw new ArgumentNullException(nameof(statement));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StatementTransformationException"/> class.
		/// </summary>
		/// <param name="message">The message that describes the transformation error.</param>
		/// <param name="statement">The statement.</param>
		public StatementTransformationException(string message, IStatement statement)
			: base(message)
		{
			this.Statement = statement ?? throw new ArgumentNullException(nameof(statement));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StatementTransformationException"/> class.
		/// </summary>
		/// <param name="message">The message that describes the transformation error.</param>
		/// <param name="statement">The statement.</param>
		/// <param name="innerException">An exception that caused the transformation to fail.</param>
		public StatementTransformationException(
			string message,
			IStatement statement,
			Exception innerException)
			: base(message, innerException)
		{
			if (message == null)
			{
				throw new ArgumentNullException(nameof(message));
			}

			this.Statement = statement ?? throw new ArgumentNullException(nameof(statement));
		}

		/// <summary>
		/// Gets the statement where the transformation failed.
		/// </summary>
		public IStatement Statement { get; }

		/// <summary>
		/// The message lists a heading, the statement's display name or ToString, its type name and
		/// the inner message. Each sits on its own line, with blank lines between the groups.
		/// </summary>
		private static string CreatedMessage(IStatement statement, string message)
		{
			StringBuilder builder = new StringBuilder();

			builder.AppendLine("Error while transforming the statement to krl.");
			builder.AppendLine();
			builder.AppendLine(statement is ICustomDisplayName customDisplayName
				? customDisplayName.DisplayName
				: statement.ToString());

			// The label "Typ: " is part of the message text, so changing it changes every reported
			// error.
			builder.AppendLine("Typ: " + statement.GetType().Name);
			builder.AppendLine();
			builder.AppendLine(message);

			return builder.ToString();
		}
	}
}
