/*
 * Adds the exception that made an update fail to the update event data; both the path and the
 * exception are required.
 */
using System;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.Contracts
{
	public class UpdateFailedEventArgs : UpdateEventArgs
	{
		public UpdateFailedEventArgs([NotNull] string filePath, IKrlSource source, [NotNull] Exception exception) : base(filePath, source)
		{
			Exception = exception ?? throw new ArgumentNullException(nameof(exception));
		}

		public Exception Exception { get; }
	}
}
