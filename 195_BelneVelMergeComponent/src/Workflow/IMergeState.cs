/*
 * A merge workflow state that holds a merge step and links to neighbouring states through Next and
 * Previous, with Forward and Backward transitions attached; moves are checked, then performed
 * asynchronously.
 */
using System.Threading.Tasks;

using BelneVel.MergeComponent.Contracts;
using BelneVel.Merge.Workflow;

namespace BelneVel.MergeComponent.Workflow
{
	public interface IMergeState
	{
		#region Properties

		IStateTransition Backward { get; set; }

		IStateTransition Forward { get; set; }

		IMergeState Next { get; set; }

		IMergeState Previous { get; set; }

		IMergeStep Step { get; }

		#endregion Properties

		#region Methods

		bool CanMoveNext ();

		bool CanMovePrevious ();

		Task<IMergeState> MoveNextAsync ();

		Task<IMergeState> MovePreviousAsync ();

		#endregion Methods
	}
}
