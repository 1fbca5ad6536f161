/*
 * Guarded asynchronous move from a given merge state, producing the resulting state.
 */
using System.Threading.Tasks;

using BelneVel.MergeComponent.Workflow;

namespace BelneVel.MergeComponent.Contracts
{
	public interface IStateTransition
	{
		bool CanExecute (IMergeState state);

		Task<IMergeState> Execute (IMergeState state);
	}
}
