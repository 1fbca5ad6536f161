/*
 * Keeps an ordered, read-only view of the comment processors, with Register and Unregister taking
 * a processor argument marked not null.
 */
using System.Collections.Generic;

using BelneVel.Krl2.Annotations;

namespace BelneVel.KrlInterpreter.CommentProcessing
{
	public interface ICommentProcessorManager
	{
		void Register([NotNull] ICommentProcessor processor);

		void Unregister([NotNull] ICommentProcessor processor);

		IReadOnlyList<ICommentProcessor> CommentProcessors { get; }
	}
}
