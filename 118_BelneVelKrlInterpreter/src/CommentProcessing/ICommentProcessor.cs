/*
 * A switchable handler: Process takes a comment string with a context and returns a bool.
 */
namespace BelneVel.KrlInterpreter.CommentProcessing
{
	public interface ICommentProcessor
	{
		bool IsEnabled { get; set; }

		bool Process(string comment, ICommentProcessorContext context);
	}
}
