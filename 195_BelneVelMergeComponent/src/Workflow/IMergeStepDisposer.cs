/*
 * Disposes of a single merge step handed to it.
 */
using BelneVel.Merge.Workflow;

namespace BelneVel.MergeComponent.Workflow
{
	public interface IMergeStepDisposer
	{
		#region Methods

		void DisposeStep (IMergeStep step);

		#endregion Methods
	}
}
