/*
 * Event data naming a file and its source; the path must not be null, but the source may be.
 */
using System;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.Contracts
{
	public class UpdateEventArgs : EventArgs
	{

		public UpdateEventArgs([NotNull] string filePath, IKrlSource source)
		{
			FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
			Source = source;
		}

		public string FilePath { get; }

		public IKrlSource Source { get; }
	}
}
