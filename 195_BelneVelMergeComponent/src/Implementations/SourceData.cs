/*
 * Pairs a source file with the strategy that picks a controller for each cell; both are required
 * at construction and cannot be reassigned from outside the class.
 */
using System;
using System.IO;

using JetBrains.Annotations;

namespace BelneVel.MergeComponent.Implementations
{
	internal class SourceData
	{
		public SourceData ([NotNull] FileInfo fileInfo, [NotNull] IControllerSelectionStrategy selectionStrategy)
		{
			// The NotNull annotations are not enforced at run time, so null is checked here.
			if (fileInfo == null)
			{
				throw new ArgumentNullException ("fileInfo");
			}

			if (selectionStrategy == null)
			{
				throw new ArgumentNullException ("selectionStrategy");
			}

			FileInfo = fileInfo;
			SelectionStrategy = selectionStrategy;
		}

		public FileInfo FileInfo { get; private set; }

		public IControllerSelectionStrategy SelectionStrategy { get; private set; }
	}
}
