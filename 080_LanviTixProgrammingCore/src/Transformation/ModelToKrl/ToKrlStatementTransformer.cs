namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
	using System;
	using LanviTix.ProgrammingCore.Statements;
	using TelveVo.Create3D;

	/// <summary>
	/// Transforms the specified statement to krl.
	/// </summary>
	/// <typeparam name="T">The type of the statement.</typeparam>
	public abstract class ToKrlStatementTransformer<T> : ILanviTixStatementToKrlTransformer
		where T : IStatement
	{
		/// <summary>
		/// Gets the processing priority of this transformer.
		/// </summary>
		/// <remarks>
		/// Default implementation returns 0.
		/// </remarks>
		public virtual int Priority => 0;

		/// <summary>
		/// Checks whether this transformer can be applied to the specified statement.
		/// </summary>
		/// <param name="statement">The statement to be checked whether the transformer can process it.</param>
		/// <returns>Returns true if this transformer can be applied to the specified statement, otherwise false.</returns>
		public bool CanHandle(IStatement statement)
		{
			// The type must match exactly, so subclasses of T are not handled by this transformer.
			return statement.GetType() == typeof(T);
		}

		/// <summary>
		/// Transforms this instance into Krl representation.
		/// </summary>
		/// <param name="context">The context of the transformation.</param>
		/// <exception cref="ArgumentNullException">The context is null.</exception>
		public virtual void Transform(ILanviTixStatementTransformationContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			// The cast is unchecked beyond CanHandle. Calling Transform without CanHandle can
			// throw InvalidCastException.
			this.Transform((T)context.Statement, context);
		}

		/// <summary>
		/// Transforms this instance into Krl representation.
		/// </summary>
		/// <param name="statement">The statement.</param>
		/// <param name="context">The context of the transformation.</param>
		public abstract void Transform(T statement, ILanviTixStatementTransformationContext context);

		/// <summary>
		/// Gets the comment of the statement and formatting it as KRL compatible code.
		/// </summary>
		/// <param name="statement">The statement.</param>
		/// <param name="context">The context of the transformation.</param>
		/// <param name="commentName">Name the of comment as specified in the properties of the statement, <c>"Comment"</c> by default.</param>
		/// <returns>
		/// <c>string.Empty</c> if the <paramref name="statement"/> does not have a comment,
		/// otherwise the comment.
		/// </returns>
		protected virtual string GetComment(
			IStatement statement,
			ILanviTixStatementTransformationContext context,
			string commentName)
		{
			// A null or empty comment gives string.Empty instead of a lone ";". A returned comment
			// is prefixed with the configured indent and the KRL comment marker ";".
			string comment = statement.GetComment(commentName);
			if (!string.IsNullOrEmpty(comment))
			{
				return context.Settings.GetPreCommentIndent() + ";" + comment;
			}

			return string.Empty;
		}

		/// <summary>
		/// Gets the comment of the statement.
		/// </summary>
		/// <param name="statement">The statement.</param>
		/// <param name="context">The context of the transformation.</param>
		/// <returns>
		/// <c>string.Empty</c> if the <paramref name="statement"/> does not have a comment,
		/// otherwise the comment of the statement with the <c>"Comment"</c> property.
		/// </returns>
		protected virtual string GetComment(
			IStatement statement,
			ILanviTixStatementTransformationContext context)
		{
			return this.GetComment(statement, context, "Comment");
		}
	}
}
